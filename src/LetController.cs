/*
 * Drives an obstacle inside a rectangle bounded by a tagged Corner object and its mirror through
 * the origin. When the level's motion type is RandomMove, the first player entering the trigger
 * pushes the obstacle toward that player. When the last player leaves, or the obstacle leaves the
 * rectangle while a player is near, it jumps onto an edge and is pushed toward a return point,
 * stopping within pointRadius. Player food hitting it halves the mass of the owning part or player
 * down to the default, or makes a player with no partOfMe divide.
 */
using UnityEngine;

public class LetController : MonoBehaviour
{
    [System.Serializable]
    public class ReturningOptions
    {
        public Transform point;
        /// <summary>
        /// Raised in Init to minRadius (0.1) if set smaller.
        /// </summary>
        public float pointRadius = 0.1f;
    }

    public float power = 1;
    public float rotateSpeed = 1;
    public bool rotate = true;

    public ReturningOptions returningOptions;

    [Space(10)]
    public GameObject[] skins;

    [Space(10)]
    public bool isTutorial;

    [Space(15)]
    public bool isDebug;

    private Rigidbody2D rb;
    private Transform leftTopCorner;
    /// <summary>
    /// Counts Player-tagged colliders inside the trigger. Rotation and the bounds check in Update
    /// run only while it is above zero.
    /// </summary>
    private int playersInRadiusCount;
    /// <summary>
    /// Set by GoToPoint and cleared only when a first player enters. CheckPoint runs every frame
    /// while it is set.
    /// </summary>
    private bool isReturning;

    /// <summary>
    /// Filled in Init: a corner at (-8, 4.5) gives left -8, right 8, top 4.5 and bottom -4.5.
    /// </summary>
    private float left;
    private float right;
    private float top;
    private float bottom;
    private float x;
    private float y;

    private const float minRadius = 0.1f;
    private GameManager gameManager;

    #region System Methods
    void Start()
    {
        Init(); 
        // OnEnable may run before the GameManager has loaded the level, so the skin is set again.
        UpdateSkin();
    }

    private void Init()
    {
        rb = GetComponent<Rigidbody2D>();
        leftTopCorner = GameObject.FindGameObjectWithTag("Corner").transform;

        left = leftTopCorner.position.x;
        right = -left;
        top = leftTopCorner.position.y;
        bottom = -top;

        if (returningOptions.pointRadius < minRadius) returningOptions.pointRadius = minRadius;

        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        // OnEnable can run before Start, so Init is called here while gameManager is still unset.
        if (!gameManager) {
            Init();
        }
        UpdateSkin();
    }

    private void Update()
    {
        if (isReturning) CheckPoint();
        if (playersInRadiusCount > 0)
        {
            if (rotate) Rotate();
            CheckPosition();
        }
    }
    #endregion

    #region Collider Methods
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            int level = gameManager.level;
            // Maps the level into 1..5 for levelOptions: level 7 gives 2, and level 10 gives 5.
            if (level % 5 == 0) {
                level = 5;
            } else {
                level %= 5;
            }

            if (gameManager.levelOptions[level - 1].letMotionType == LetMotionType.RandomMove)
            {
                Log("Player " + collision.transform.name + " was detected");

                // Only the first player to enter pushes the obstacle. A pending return is
                // cancelled and its motion zeroed before the impulse toward that player.
                if (playersInRadiusCount == 0)
                {
                    if (isReturning)
                    {
                        isReturning = false;
                        rb.velocity = Vector2.zero;
                        rb.angularVelocity = 0;
                    }

                    rb.AddForce((collision.transform.position - transform.position).normalized * power, ForceMode2D.Impulse);
                }
            }

            // Counted for every Player entry whatever the motion type, matching the decrement in
            // OnTriggerExit2D.
            playersInRadiusCount++;
        }

        if (collision.transform.tag == "PlayerFood")
        {
            if (isTutorial) {
                GameObject.Find("[TUTORIAL]").GetComponent<TutorialManager>().LessonComplete(true);
            }
            
            Transform target = collision.transform.parent;

            // The food's parent decides the effect: a MyPart subpart, or a Bot or Player.
            if (target.tag == "MyPart")
            {
                PlayerSubpartController part = target.GetComponent<PlayerSubpartController>();

                // Mass above twice the default is halved, otherwise it is reset to the default.
                // With default 1, mass 5 becomes 2.5 and mass 1.8 becomes 1.
                if (part.mass > part.defaultMass * 2)
                {
                    part.mass *= 0.5f;
                }
                else
                {
                    part.mass = part.defaultMass;
                }
            }
            else if (target.tag == "Bot" || target.tag == "Player")
            {
                PlayerControl player = target.GetComponent<PlayerControl>();

                // Players that have partOfMe follow the same mass rule, and those without it are
                // split by Divide instead.
                if (player.partOfMe != null)
                {
                    if (player.mass > player.defaultMass * 2)
                    {
                        player.mass *= 0.5f;
                    }
                    else
                    {
                        player.mass = player.defaultMass;
                    }
                }
                else {
                    target.GetComponent<PlayerControl>().Divide();
                }
            }

            GetComponent<SoundEvent_OtherSource>().PlaySound(0);

            Log("Let hit the player");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            int level = gameManager.level;
            if (level % 5 == 0) {
                level = 5;
            } else {
                level %= 5;
            }

            // Decremented before the motion type is checked. The return starts only for
            // RandomMove, once the count reaches zero.
            playersInRadiusCount--;
            if (gameManager.levelOptions[level - 1].letMotionType == LetMotionType.RandomMove) {
                Log("Player " + collision.transform.name + " exit");

                if (playersInRadiusCount == 0)
                {
                    GoToPoint();
                }
            }
        }
    }

    private void GoToPoint()
    {
        isReturning = true;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;

        // Picks the quadrant from the signs of x and y, then teleports onto the top/bottom or side
        // edge. With bounds ±8 and ±4.5, position (7, 1) has 1 < 3.5 and moves to (4, 4.5), while
        // (2, 4) has 6 ≥ 0.5 and moves to (8, 2.25).
        if (transform.position.x >= 0)
        {
            if (transform.position.y >= 0)
            {
                if (right - transform.position.x < top - transform.position.y)
                {
                    x = right / 2;
                    y = top;
                }
                else
                {
                    y = top / 2;
                    x = right;
                }
            }
            else
            {
                if (right - transform.position.x < transform.position.y - bottom)
                {
                    x = right / 2;
                    y = bottom;
                }
                else
                {
                    y = bottom / 2;
                    x = right;
                }
            }
        }
        else
        {
            if (transform.position.y >= 0)
            {
                if (transform.position.x - left < top - transform.position.y)
                {
                    x = left / 2;
                    y = top;
                }
                else
                {
                    y = top / 2;
                    x = left;
                }
            }
            else
            {
                if (transform.position.x - left < transform.position.y - bottom)
                {
                    x = left / 2;
                    y = bottom;
                }
                else
                {
                    y = bottom / 2;
                    x = left;
                }
            }
        }

        transform.position = new Vector3(x, y);

        // Velocity was zeroed first, so the impulse alone sets the new heading toward the return
        // point.
        rb.AddForce((returningOptions.point.position - transform.position).normalized * power, ForceMode2D.Impulse);
    }

    private void CheckPoint()
    {
        // Within pointRadius the body is stopped. isReturning stays set, so this check keeps
        // running every frame.
        if (Vector3.Distance(transform.position, returningOptions.point.position) <= returningOptions.pointRadius)
        {
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
        }
    }

    private void CheckPosition()
    {
        // Leaving the rectangle while a player is in range triggers the same teleport and return
        // as the last player leaving.
        if (transform.position.x < left || transform.position.x > right || transform.position.y > top || transform.position.y < bottom)
        {
            GoToPoint();
        }
    }
    #endregion

    #region Help Methods
    private void Rotate()
    {
        // Rigidbody2D.rotation is in degrees, so rotateSpeed is in degrees per second.
        rb.rotation += Time.deltaTime * rotateSpeed;
    }

    public void UpdateSkin()
    {
        // Event skins take precedence, with SE_LetSkins checked first and then Soccer_LetSkin.
        // During the soccer event, a missing Soccer_LetSkin leaves the skins unchanged.
        if (SkeletonEvenManager.instance != null)
        {
            SE_LetSkins seSkin = GetComponent<SE_LetSkins>();
            if (seSkin != null)
            {
                seSkin.CreateSkin();
                return;
            }
        }

        if (Soccer_EventManager.isInitialized)
        {
            Soccer_LetSkin soccerSkin = GetComponent<Soccer_LetSkin>();
            if (soccerSkin == null) { return; }

            soccerSkin.CreateSkin();
            return;
        }

        // Otherwise all skins are hidden and the one for the cycled level 1..5 is shown, so skins
        // needs five entries.
        TurnOffAllSkins();

        int level = gameManager.level;

        if (level % 5 == 0) {
            level = 5;
        } else {
            level %= 5;
        }

        skins[level - 1].SetActive(true);
    }

    private void TurnOffAllSkins()
    {
        foreach (var item in skins)
        {
            item.SetActive(false);
        }
    }

    private void Log(string line)
    {
        if (isDebug) Debug.Log(line);
    }
    #endregion
}
