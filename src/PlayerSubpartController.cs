/*
 * Drives the split-off piece spawned by PlayerControl.Divide, keeping it near its creator. Setup
 * copies the creator's tuning, current mass, border corner and skin, and must run before movement,
 * because CheckBorder needs the corner. Each frame its mass decays linearly to defaultMass, its
 * scale follows mass, and it lerps back toward the creator once it drifts beyond the creator's
 * width.
 */
using UnityEngine;

public class PlayerSubpartController : MonoBehaviour
{
    [HideInInspector] public Transform creator;

    public float mass = 10f;
    /// <summary>
    /// Lerp rate used by Follow; higher values close the gap faster.
    /// </summary>
    public float smoothing = 1f;
    
    [HideInInspector] public float defaultMass = 10f;
    float defaultSize = 1f;
    float defaultSpeed = 1f;

    float speedStep = 1f;
    float sizeStep = 0.01f;
    float decreaseMassStep = 0.01f;

    float size = 1f;
    float speed;
    float x, y, distance;
    Rigidbody2D rb;
    Vector3 moveDirection;
    Vector3 newPos;

    Transform leftTopCorner;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        DecreaseMass();
        ChangeSize();
        Follow();
    }

    /// <summary>
    /// Takes the creator's move decay as this part's per-frame decay, so it always shrinks at the
    /// moving rate.
    /// </summary>
    public void Setup(PlayerControl _creatorControl)
    {
        defaultMass = _creatorControl.defaultMass;
        defaultSize = _creatorControl.defaultSize;
        sizeStep = _creatorControl.sizeStep;
        decreaseMassStep = _creatorControl.decreaseMassMove;
        defaultSpeed = _creatorControl.defaultSpeed;
        speedStep = _creatorControl.speedStep;
        leftTopCorner = _creatorControl.leftTopCorner;
        mass = _creatorControl.mass;
        creator = _creatorControl.transform;

        // The skin type is taken from the creator's SkinController if present, otherwise from its
        // SE_Skin.
        SkinController skinController = GetComponent<SkinController>();
        if (skinController != null)
        {
            SkinController controller = creator.GetComponent<SkinController>();
            if (controller != null)
            {
                skinController.GenerateSkin(controller.type);
            }
            else
            {
                SE_Skin se_skin = creator.GetComponent<SE_Skin>();
                if (se_skin != null)
                {
                    skinController.GenerateSkin(se_skin.GetSkinType());
                }
            }
        }        
    }

    /// <summary>
    /// Tries a step at 1.02 times its own mass-based speed and accepts it only if it lands within
    /// the creator's x scale of the creator. Otherwise it steps at the caller's speed. The isBot
    /// flag chooses whether the direction is local or already world space.
    /// </summary>
    public void Control(Vector3 _localDirection, float _speed, bool isBot )
    {
        if (!isBot)
        {
            moveDirection = transform.TransformVector(_localDirection).normalized;
        }
        else
        {
            moveDirection = _localDirection.normalized;
        }       
        
        CalculateSpeed();
        newPos = transform.position + moveDirection * speed * 1.02f;
        if (Vector3.Distance(newPos, creator.position) <= creator.localScale.x)
        {
            rb.MovePosition(newPos);
        }
        else
        {
            rb.MovePosition(transform.position + moveDirection * _speed);
        }
        CheckBorder();
    }

    void Follow()
    {
        if (creator != null)
        {
            distance = Vector3.Distance(transform.position, creator.position);
            // Pulls back only when farther than the creator's width, so a nearby part is left free
            // to move.
            if (distance > creator.localScale.x)
            {
                transform.position = Vector3.Lerp(transform.position, creator.position, Time.deltaTime * smoothing);
            }
        }        
    }

    public void ChangeSize()
    {
        if (mass == defaultMass)
        {
            size = defaultSize;
        }
        else
        {
            size = defaultSize + mass * sizeStep / defaultMass;
        }        
        transform.localScale = new Vector3(size, size, size);
    }

    /// <summary>
    /// Decays by a fixed step per frame and snaps to defaultMass once below it.
    /// </summary>
    void DecreaseMass()
    {
        if (mass == defaultMass)
            return;
        if (mass < defaultMass)
        {
            mass = defaultMass;
        }
        else
        {
            mass -= decreaseMassStep;
        }
    }

    void CalculateSpeed()
    {
        if (mass == defaultMass)
        {
            speed = defaultSpeed;
        }
        else
        {
            speed = defaultSpeed - mass * speedStep / defaultMass;
        }
    }

    void CheckBorder()
    {
        x = Mathf.Clamp(transform.position.x, leftTopCorner.position.x, -leftTopCorner.position.x);
        y = Mathf.Clamp(transform.position.y, -leftTopCorner.position.y, leftTopCorner.position.y);
        transform.position = new Vector3(x, y, 0f);
    }
}
