/*
 * Keeps a trigger box around the camera view and recycles bots. A bot that leaves the box is
 * teleported to a random point just outside the view, inside the map bounds taken from the Corner
 * object, and given a new random mass. FixedUpdate resizes the box to the current view each
 * physics step. CalculateNewPosition is also used to place newly spawned bots.
 */
using System;
using UnityEngine;

public class BotSquare : MonoBehaviour
{
    [Tooltip("Минимальное расстояние от камеры, на котором может появиться бот.")]
    public float minDistance = 1;
    [Tooltip("Максимальное расстояние от камеры, на котором может появиться бот.")]
    public float maxDistance = 2;
    [Tooltip("Минимальная масса, при перемещении бота.")]
    public float minMass = 200;
    [Tooltip("Максимальная масса при перемещении бота.")]
    public float maxMass = 3000;
    [Tooltip("Размер коллайдера, ограничивающего площадь действия ботов.")]
    public Vector2 colliderSize = new Vector2(1, 1);

    [Space (15)]
    public bool isDebug;

    private BoxCollider2D col;
    private Vector3 colScale;
    private Transform corner;
    private Camera cam;

    private float leftNew;
    private float rightNew;
    private float topNew;
    private float bottomNew;

    private float leftCam;
    private float rightCam;
    private float topCam;
    private float bottomCam;

    private float left;
    private float right;
    private float top;
    private float bottom;

    private float height;
    private float width;

    /// <summary>
    /// Shared by CalculateNewPosition, ClampValues and CalculateRandomMass. ClampValues reads the
    /// side chosen just before it, so nothing may overwrite index in between.
    /// </summary>
    private int index;
    private float x;
    private float y;

    private void Awake()
    {
        cam = Camera.main;
    }

    private void Start()
    {
        Initialize();
        SetupCollider2D();
    }

    private void Initialize()
    {
        corner = GameObject.FindGameObjectWithTag("Corner").transform;

        // The map is taken as centred on the origin: a Corner at (-50, 50) gives left -50, right
        // 50, top 50 and bottom -50.
        left = corner.position.x;
        right = -left;
        top = corner.position.y;
        bottom = -top;
    }

    private void SetupCollider2D()
    {
        col = GetComponent<BoxCollider2D>();

        if ( col == null )
        {
            col = gameObject.AddComponent<BoxCollider2D>();
        }

        col.size = colliderSize;
        col.isTrigger = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "Bot")
        {
            PlayerControl bot = collision.gameObject.GetComponent<PlayerControl>();
            Vector3 newPosition = CalculateNewPosition();
            // The float Random.Range includes both bounds, so mass lies in [minMass, maxMass].
            float mass = UnityEngine.Random.Range(minMass, maxMass);

            bot.TeleportToPointWithMass(newPosition, mass);

            Log("Бот " + collision.transform.name + " вышел из триггера.");
        }
    }

    public Vector2 CalculateNewPosition()
    {
        // Side 0 is left, 1 top, 2 right and 3 bottom. The spawn band on the chosen side lies
        // between minDistance and maxDistance beyond that edge of the view.
        index = UnityEngine.Random.Range(0, 4);

        leftCam = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane)).x;
        rightCam = cam.ViewportToWorldPoint(new Vector3(1f, 0f, cam.nearClipPlane)).x;
        topCam = cam.ViewportToWorldPoint(new Vector3(0f, 1f, cam.nearClipPlane)).y;
        bottomCam = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane)).y;

        leftNew = leftCam - minDistance;
        rightNew = rightCam + minDistance;
        topNew = topCam + minDistance;
        bottomNew = bottomCam - minDistance;

        switch (index)
        {
            case 0:
                {
                    // With the view spanning x -10 to 10, minDistance 1 and maxDistance 2, x falls
                    // in [-12, -11], while y spans the view height widened by 2 on each side.
                    x = UnityEngine.Random.Range(leftCam - maxDistance, leftNew);
                    y = UnityEngine.Random.Range(bottomCam - maxDistance, topCam + maxDistance);
                    break;
                }
            case 1:
                {
                    x = UnityEngine.Random.Range(leftCam - maxDistance, rightCam + maxDistance);
                    y = UnityEngine.Random.Range(topNew, topCam + maxDistance);
                    break;
                }
            case 2:
                {
                    x = UnityEngine.Random.Range(rightNew, rightCam + maxDistance);
                    y = UnityEngine.Random.Range(topCam + maxDistance, bottomCam - maxDistance);
                    break;
                }
            case 3:
                {
                    x = UnityEngine.Random.Range(leftCam - maxDistance, rightCam + maxDistance);
                    y = UnityEngine.Random.Range(bottomCam - maxDistance, bottomNew);
                    break;
                }
        }

        ClampValues();

        return new Vector3(x, y, 0);
    }

    private void ClampValues()
    {
        //Проблемные места гарантирующие выход
        if (leftNew < left)
        {
            // When the left band reaches past the map edge, a left-side pick moves to the right
            // band and the other sides clamp x into the map. For example, left -50, view left
            // -49.5 and minDistance 1 give leftNew -50.5, so side 0 draws from the right band.
            if (index == 0)
            {
                x = UnityEngine.Random.Range(rightNew, rightCam + maxDistance);
            }
            else
            {
                x = Mathf.Clamp(x, left, right);
            }
        }
        else if (rightNew > right)
        {
            // This is checked only when the left band fits, so if both sides overflow only the
            // left case applies.
            if (index == 2)
            {
                x = UnityEngine.Random.Range(leftCam - maxDistance, leftNew);
            }
            else
            {
                x = Mathf.Clamp(x, left, right);
            }
        }

        // The vertical check mirrors the horizontal one: an overflowing top pick moves to the
        // bottom band, and an overflowing bottom pick moves to the top band.
        if (topNew > top)
        {
            if (index == 1)
            {
                y = UnityEngine.Random.Range(bottomCam - maxDistance, bottomNew);
            }
            else
            {
                y = Mathf.Clamp(y, bottom, top);
            }
        }
        else if (bottomNew < bottom)
        {
            if (index == 3)
            {
                y = UnityEngine.Random.Range(topNew, topCam + maxDistance);
            }
            else
            {
                y = Mathf.Clamp(y, bottom, top);
            }
        }
    }

    public float CalculateRandomMass()
    {
        // The integer Random.Range excludes its upper bound, so this rolls 1 to 100, and each
        // bucket's mass likewise stops one below its upper figure.
        index = UnityEngine.Random.Range(1, 100 + 1);

        float mass = 0;

        // The odds are 5% for 4000–4999, 5% for 3000–3999, 10% for 2000–2999, 20% for 1000–1999
        // and 60% for 10–999. A roll of 37 lands in 1000–1999.
        if (index <= 5)
        {
            mass = UnityEngine.Random.Range(4000, 5000);
        }
        else if (index > 5 && index <= 10)
        {
            mass = UnityEngine.Random.Range(3000, 4000);
        }
        else if (index > 10 && index <= 20)
        {
            mass = UnityEngine.Random.Range(2000, 3000);
        }
        else if (index > 20 && index <= 40)
        {
            mass = UnityEngine.Random.Range(1000, 2000);
        }
        else if (index > 40 && index <= 100)
        {
            mass = UnityEngine.Random.Range(10, 1000);
        }

        return mass;
    }

    /// <summary>
    /// True when min &lt; value &lt;= max: IsInRange(5, 0, 5) is true, and IsInRange(0, 0, 5) is false.
    /// </summary>
    bool IsInRange(int value, int min, int max)
    {
        if (value > min && value <= max)
        {
            return true;
        }

        return false;
    }

    private void FixedUpdate()
    {
        // For an orthographic camera these distances are the view's world width and height.
        width = Vector3.Distance(cam.ViewportToWorldPoint(new Vector3(0, 0)), cam.ViewportToWorldPoint(new Vector3(1, 0)));
        height = Vector3.Distance(cam.ViewportToWorldPoint(new Vector3(0, 0)), cam.ViewportToWorldPoint(new Vector3(0, 1)));

        // Each axis grows by orthographicSize times colliderSize, so the box reaches past the view
        // by an amount that scales with zoom.
        colScale = new Vector3(width + cam.orthographicSize * colliderSize.x, height + cam.orthographicSize * colliderSize.y, 1);
        transform.localScale = colScale;
    }

    void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }
}
