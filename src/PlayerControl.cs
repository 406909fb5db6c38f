/*
 * Drives one blob-like actor that can be the player, a bot or a split-off sub-part, chosen by the
 * isBot and isSubPart flags. Start runs Init to reset tuning values and find scene objects, then
 * Appearance to pick a starting mass and position. Each frame Update decays mass, rescales the
 * body from mass and, for the player only, eases the camera size. Movement arrives from outside
 * through Control, BotControl or, for sub-parts, SubPartControl, and each of them clamps the
 * result inside the field. Reaching nextLevelMass ends the level for the player and respawns a
 * bot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Holds the object and text whose colour is handled.
    /// </summary>
    public ColorOptions colorOptions;
    /// <summary>
    /// Prefab spawned by Divide as the split-off part.
    /// </summary>
    public GameObject partOfMePref;

    public bool isTutorial;
    /// <summary>
    /// Set once the tutorial's eating lesson has been reported, so DecreaseMass reports it only
    /// once.
    /// </summary>
    [HideInInspector] public bool eatLesson = false;
    [Space(10)]
    public bool isBot;
    public bool isSubPart;
    [Space(10)]
    public bool isDebug;

    [Space(10)]
    [Tooltip("Стандартная скорость игрока.")]
    public float defaultSpeed = 0.05f;
    [Tooltip("Стандартная масса игрока.")]
    public float defaultMass = 10f;
    [Tooltip("Масса перехода на следующий уровень.")]
    public float nextLevelMass = 10000f;
    [Tooltip("Стандартный размер игрока.")]
    public float defaultSize = 1f;
    [Tooltip("Стандартный размер камеры.")]
    public float defaultCamSize = 2f;

    [Space(10)]
    [Tooltip("Коэффициент увеличения скорости в зависимости от массы. (макс. масса 10000).")]
    public float speedStep = 0.000045f;
    [Tooltip("Коэффициент увеличения размера в зависимости от массы. (макс. масса 10000).")]
    public float sizeStep = 0.014f;
    [Tooltip("Коэффициент увеличения размера камеры в зависимости от массы. (макс. масса 10000).")]
    public float camSizeStep = 0.006f;
    [Tooltip("Коэффициент ускорения уменьшения массы в положении \"на месте\" в зависимости от массы (макс. масса 10000).")]
    public float decreaseMassStayStep = 0.00045f;
    [Tooltip("Коэффициент уменьшения массы в положении \"на месте\".")]
    public float decreaseMassStay = 0.0001f;
    [Tooltip("Коэффициент уменьшения массы в движении.")]
    public float decreaseMassMove = 0.000001f;

    [Space(10)]
    public float immortalCooldown = 5f;

    public float mass;
    public float speed;
    [HideInInspector] public float size;
    [HideInInspector] public float camSize;
    [HideInInspector] public Vector3 moveDirection;

    /// <summary>
    /// Transform a sub-part steers toward in SubPartControl; it must be set before Update runs on a
    /// sub-part.
    /// </summary>
    [HideInInspector] public Transform creator;

    /// <summary>
    /// Found by tag in Init; CheckBorder and TeleportToRandomPoint treat the field as symmetric
    /// around the origin, mirroring this corner.
    /// </summary>
    [HideInInspector] public Transform leftTopCorner;
    [HideInInspector] public bool immortal;
    [HideInInspector] public bool isInitialised = false;
    [HideInInspector] public GameObject partOfMe;
    /// <summary>
    /// When false, Init and Appearance keep the mass already assigned instead of resetting it.
    /// </summary>
    [HideInInspector] public bool defMassAppearance = true;
    [HideInInspector] public bool startInRandomPos = true;

    /// <summary>
    /// Set by Control on any non-zero input and cleared only by StopControl; DecreaseMass uses it
    /// to pick the slow moving decay.
    /// </summary>
    bool isMoving;
    float x, y;

    GameManager gameManager;
    Rigidbody2D rb;
    PlayerSubpartController partOfMeController;
    Slider progressSlider;
    Text progressValue;
    SkinController skinController;
    SE_Skin seSkin;

    /// <summary>
    /// Multiplier on player movement; for example a GameManager.speedBoost of 3 gives 1 + 3 * 0.1 =
    /// 1.3.
    /// </summary>
    float speedBoost;
    List<ParallaxEffect> parallaxes = new List<ParallaxEffect>();

    void Start()
    {
        // Init must run before Appearance, which reads gameManager and leftTopCorner.
        Init();
        if (!isSubPart)
        {
            Appearance();
        }
        // Fetched after Init, so the sorting-order update in DecreaseMass only starts once these
        // are found.
        skinController = GetComponent<SkinController>();
        seSkin = GetComponent<SE_Skin>();
    }

    /// <summary>
    /// Resets speed, size and camera size to their defaults for non-sub-parts, finds the corner,
    /// GameManager and background objects by tag, and wires the progress bar only for a real,
    /// non-tutorial player. Everyone else gets a speed boost of 1.
    /// </summary>
    public void Init()
    {
        if (!isSubPart)
        {
            speed = defaultSpeed;
            size = defaultSize;
            camSize = defaultCamSize;
            if (defMassAppearance)
            {
                mass = defaultMass;
            }
        }

        leftTopCorner = GameObject.FindGameObjectWithTag("Corner").transform;
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        rb = GetComponent<Rigidbody2D>();
        GetParallaxObjs();

        if (!isBot && !isSubPart && !isTutorial)
        {
            progressSlider = GameObject.FindGameObjectWithTag("ProgressBar").GetComponent<Slider>();
            // Expects the value label to be the third child of the progress slider.
            progressValue = progressSlider.transform.GetChild(2).GetComponent<Text>();
            ShowProgress();
            speedBoost = 1 + GameManager.speedBoost * 0.1f;
        }
        else
        {
            speedBoost = 1;
        }
        isInitialised = true;
    }

    /// <summary>
    /// Maps the level onto a cycle of five option sets: level 7 gives 7 % 5 = 2 and index 1, while
    /// level 10 gives 0, which is turned into 5 and index 4. Either event overrides this with the
    /// options at index 5. The speed coefficient is applied only on levels 1 to 5, and it
    /// multiplies defaultSpeed, so each further call compounds it.
    /// </summary>
    public void BotInit(SkinType skinType)
    {
        if (gameManager == null)
            return;
        int lvl = gameManager.level;
        if (lvl % 5 == 0)
            lvl = 5;
        else
            lvl = lvl % 5;
        BotOptions options = gameManager.levelOptions[lvl - 1].GetBotOptions(skinType);
        if (SkeletonEvenManager.instance != null)
        {
            options = gameManager.levelOptions[5].GetBotOptions(skinType);
        }
        if (Soccer_EventManager.isInitialized)
        {
            options = gameManager.levelOptions[5].GetBotOptions(skinType);
        }
        if (options != null)
        {
            if (gameManager.level <= 5)
                defaultSpeed *= options.defSpeedCoef;
        }
        else
        {
            Debug.LogError("Не смог найти опцию для бота типа " + skinType + " на уровне " + gameManager.level);
        }
    }

    /// <summary>
    /// Rebuilds the list of ParallaxEffect components from objects tagged Background, skipping
    /// tagged objects without one.
    /// </summary>
    public void GetParallaxObjs()
    {
        parallaxes.Clear();
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Background");
        foreach (var obj in objects)
        {
            ParallaxEffect parallax = obj.GetComponent<ParallaxEffect>();
            if (parallax != null)
            {
                parallaxes.Add(obj.GetComponent<ParallaxEffect>());
            }
        }
    }

    void Update()
    {
        DecreaseMass();
        ChangeSize();
        if (!isBot && !isSubPart)
        {
            ChangeCameraSize();
        }
        if (isSubPart)
        {
            SubPartControl();
        }
    }

    /// <summary>
    /// Player movement: the input is in local space, turned into a world direction, normalised and
    /// applied as one step of speed * speedBoost. Bots return at once and move through BotControl
    /// instead.
    /// </summary>
    public void Control(Vector3 _localDirection)
    {
        if (isBot)
        {
            return;
        }

        CalculateSpeed();
        moveDirection = transform.TransformVector(_localDirection).normalized;
        rb.MovePosition(transform.position + moveDirection * speed * speedBoost);
        CheckBorder();
        if (_localDirection != Vector3.zero)
        {
            isMoving = true;
        }

        // Backgrounds receive the raw local input, and inactive ones are skipped.
        foreach (var item in parallaxes)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.MoveBackground(_localDirection);
            }
        }
    }

    /// <summary>
    /// Same step as Control but the direction is already in world space and no speed boost applies.
    /// </summary>
    public void BotControl(Vector3 _direction)
    {
        CalculateSpeed();
        moveDirection = _direction.normalized;
        rb.MovePosition(transform.position + moveDirection * speed);
        CheckBorder();
    }

    void SubPartControl()
    {
        CalculateSpeed();
        // Heads straight toward the creator at the mass-based speed.
        moveDirection = (creator.position - transform.position).normalized;
        rb.MovePosition(transform.position + moveDirection * speed);
        CheckBorder();
    }

    /// <summary>
    /// Speed falls linearly with mass: with the defaults, mass 1000 gives 0.05 - 1000 * 0.000045 /
    /// 10 = 0.0455, and mass 10000 gives 0.005.
    /// </summary>
    void CalculateSpeed()
    {
        if(mass == defaultMass)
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
        // x is bounded between the corner's x and its negation, and y between the negated corner y
        // and the corner y.
        x = Mathf.Clamp(transform.position.x, leftTopCorner.position.x, -leftTopCorner.position.x);
        y = Mathf.Clamp(transform.position.y, -leftTopCorner.position.y, leftTopCorner.position.y);
        // Writes the transform directly after MovePosition, which also flattens z to 0.
        transform.position = new Vector3(x, y, 0f);
    }

    public void StopControl()
    {
        isMoving = false;
    }

    /// <summary>
    /// Per-frame mass upkeep. It is skipped while time is frozen and floors mass at defaultMass,
    /// returning early there. For the player it updates the progress bar and triggers level or
    /// event completion at nextLevelMass. It respawns an over-full bot and caps an over-full
    /// sub-part, then applies decay and sets the draw order from mass.
    /// </summary>
    void DecreaseMass()
    {
        if (Time.timeScale == 0)
            return;
        // The tutorial eating lesson counts as done at mass 650.
        if (isTutorial && !eatLesson && mass >= 650)
        {
            GameObject.Find("[TUTORIAL]").GetComponent<TutorialManager>().EatLessonComplete();
            eatLesson = true;
        }
        if (mass <= defaultMass)
        {
            mass = defaultMass;
            return;
        }
        

        if (!isBot && !isSubPart)
        {
            if (!gameManager.levelTransite)
            {
                ShowProgress();
            }
            // The two events take precedence over the normal level transition and return before
            // any decay this frame.
            if (mass >= nextLevelMass)
            {
                if (SkeletonEvenManager.instance != null)
                {
                    SkeletonEvenManager.instance.EventComplete();
                    return;
                }
                if (Soccer_EventManager.isInitialized)
                {
                    Soccer_EventManager.instance.CompleteStage();
                    return;
                }
                gameManager.MaxMassReached();
                Log("Игрока раздуло, нужно переходить на следующий уровень.");
            }
            
        }
        if (mass >= nextLevelMass)
        {
            if (isBot)
            {
                Log("Бота с ником " + transform.name + " раздуло и он появляется заного с начальным значением массы в случайном месте.");
                Appearance(true);
            }
            else if (isSubPart)
            {
                mass = nextLevelMass;
            }
        }
        // Decay per frame: moving loses a flat decreaseMassMove; an idle bot loses a random amount
        // between half and one and a half times that; an idle player loses decreaseMassStay plus a
        // share of mass, so mass 1000 loses 0.0001 + 0.45 = 0.4501.
        if (!gameManager.paused && !gameManager.levelTransite)
        {
            if (isMoving)
            {
                mass -= decreaseMassMove;
            }
            else if (isBot)
            {
                mass -= UnityEngine.Random.Range(decreaseMassMove / 2, decreaseMassMove + decreaseMassMove / 2);
            }
            else
            {
                mass = mass - (decreaseMassStay + (decreaseMassStayStep * mass));
            }
        }
        // Heavier bodies draw on top; mass 1234 rounds to sorting order 123.
        if (skinController != null)
        {
            skinController.sort.sortingOrder = Mathf.RoundToInt(mass / 10);
        }
        else if (seSkin != null)
        {
            seSkin.sort.sortingOrder = Mathf.RoundToInt(mass / 10);
        }
    }

    /// <summary>
    /// Also caps mass at nextLevelMass; mass 2500 out of 10000 shows 0.25 on the slider and the
    /// text 2500 / 10000.
    /// </summary>
    void ShowProgress()
    {
        if (isTutorial)
            return;
        if (mass > nextLevelMass)
            mass = nextLevelMass;
        progressSlider.value = mass / nextLevelMass;
        progressValue.text = ((int)mass).ToString() + " / " + nextLevelMass.ToString();
    }

    public void ChangeSize()
    {
        if (mass == defaultMass)
        {
            size = defaultSize;
        }
        else
        {
            // With the defaults, mass 1000 gives 1 + 1000 * 0.014 / 10 = 2.4.
            size = defaultSize + mass * sizeStep / defaultMass;
        }
        transform.localScale = new Vector3(size, size, size);
    }

    void ChangeCameraSize()
    {
        if (mass == defaultMass)
        {
            camSize = defaultCamSize;
        }
        else
        {
            camSize = defaultCamSize + mass * camSizeStep / defaultMass;
        }
        // Moves halfway from the current size to the target each frame, so the gap halves every
        // frame instead of snapping.
        Camera.main.orthographicSize = (camSize + Camera.main.orthographicSize) / 2;
    }

    /// <summary>
    /// Chooses the starting mass and place. With _defMass a bot restarts at defaultMass; otherwise
    /// it gets a random integer mass from 10 to 1999. The player starts at 2000 when a big start is
    /// available, except in the soccer scene, and at the saved mass otherwise. Bots are then placed
    /// by BotSquare, which also replaces the mass.
    /// </summary>
    public void Appearance(bool _defMass = false)
    {
        // Initialises the GameManager on demand if its colour controller is not ready yet.
        if (gameManager.managers.colorController == null)
        {
            gameManager.Init();
        }        
        if (isBot)
        {            
            if (_defMass)
            {
                mass = defaultMass;
            }
            else
            {
                mass = UnityEngine.Random.Range(10, 2000);
                if (Soccer_EventManager.isInitialized)
                {
                    mass = UnityEngine.Random.Range(10, 10);
                    nextLevelMass = GameManager.instance.GetMassToEvoluate();
                }
                Debug.Log("Mass: " + mass);
            }
        }
        else if (!isSubPart && defMassAppearance)
        {
            if (gameManager.startBig > 0 || GameManager.alwaysBig)
            {
                mass = 2000;
                if (SceneManager.GetActiveScene().name == "SoccerEvent")
                {
                    mass = defaultMass;
                }
                else if (!GameManager.alwaysBig)
                {
                    // A bought big start is used up by the run that starts big.
                    gameManager.startBig--;
                    PlayerPrefs.SetInt("StartBig", gameManager.startBig);
                }
            }
            else
            {
                mass = gameManager.savedMass;
            }
            Debug.Log("Player mass: " + mass);
        }
        if (startInRandomPos && !isTutorial)
        {
            if (!isBot)
            {
                TeleportToRandomPoint();
            }
            if (isBot)
            {
                BotSquare botSquare = GameObject.FindGameObjectWithTag("BotSquare").GetComponent<BotSquare>();
                if (botSquare)
                {
                    Vector3 newPos = botSquare.CalculateNewPosition();
                    mass = botSquare.CalculateRandomMass();
                    TeleportToPointWithMass(newPos, mass);
                }
            }
        }
    }

    /// <summary>
    /// Places the body at a random point in a box derived from the corner, inset by the current
    /// scale, and then starts the spawn-protection window.
    /// </summary>
    public void TeleportToRandomPoint(bool onlyLeft = false)
    {
        float rightBorder = leftTopCorner.position.x + transform.localScale.x;
        float leftBorder = -rightBorder;
        float topBorder = leftTopCorner.position.y - transform.localScale.y;
        float bottomBorder = -topBorder;
        if (onlyLeft)
        {
            leftBorder = 0f;
            rightBorder = -17;
        }
        float randX = UnityEngine.Random.Range(rightBorder, leftBorder);
        float randY = UnityEngine.Random.Range(topBorder, bottomBorder);
        transform.position = new Vector3(randX, randY, 0);

        // The coroutine is started by its name string, so renaming the method breaks this call
        // without a compile error.
        StartCoroutine("ImmortalCooldown_Proc");
    }

    /// <summary>
    /// Used for bot respawns: sets position and mass and clears any rotation, with no immortality
    /// window.
    /// </summary>
    public void TeleportToPointWithMass(Vector3 _point, float _mass)
    {
        transform.position = _point;
        mass = _mass;
        transform.rotation =  Quaternion.identity;
    }

    /// <summary>
    /// Keeps the body immortal for immortalCooldown seconds, 5 by default, after a random teleport.
    /// </summary>
    IEnumerator ImmortalCooldown_Proc()
    {
        immortal = true;
        yield return new WaitForSeconds(immortalCooldown);
        immortal = false;
    }

    Color GetRandomColor()
    {
        float r = UnityEngine.Random.Range(0.6f, 0.95f);
        float g = UnityEngine.Random.Range(0.6f, 0.95f);
        float b = UnityEngine.Random.Range(0.6f, 0.95f);
        return new Color(r, g, b);
    }

    /// <summary>
    /// Splits only when no part exists yet. The mass is halved and the size refreshed before
    /// spawning, so Setup copies the halved mass: 800 becomes 400 here and 400 in the part. The
    /// part appears one local unit opposite the move direction, and the active event's skin type is
    /// copied onto it.
    /// </summary>
    public void Divide()
    {
        if (partOfMe == null)
        {
            mass = mass * 0.5f;
            ChangeSize();
            Vector3 startPoint = transform.TransformPoint(-moveDirection.normalized);
            partOfMe = Instantiate(partOfMePref, startPoint, Quaternion.identity);
            partOfMeController = partOfMe.GetComponent<PlayerSubpartController>();
            partOfMeController.Setup(this);
            if (SkeletonEvenManager.instance != null)
            {
                partOfMe.GetComponent<SE_Skin>().GenerateSkin(GetComponent<SE_Skin>().GetSkinType());
            }
            if (Soccer_EventManager.isInitialized)
            {
                partOfMe.GetComponent<Soccer_Skin>().GenerateSkin(GetComponent<Soccer_Skin>().GetSkinType());
            }
            
        }
    }

    IEnumerator CameraLerpCooldown_Proc()
    {
        Camera.main.GetComponent<CameraController>().lerp = true;
        yield return new WaitForSeconds(1);
        Camera.main.GetComponent<CameraController>().lerp = false;
    }

    /// <summary>
    /// A dead bot reappears with a fresh random mass and position.
    /// </summary>
    public void BotDeath()
    {
        Appearance();
    }

    void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }

    [Serializable]
    public class ColorOptions
    {
        [Tooltip("Объект с материалом, цвет которого должен обрабатываться.")]
        public GameObject obj;
        [Tooltip("Текстовое поле, цвет которого должен обрабатываться.")]
        public Text name;
    }
}
