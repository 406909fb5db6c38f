/*
 * Drives a bot that steers its parent's PlayerControl. A trigger circle added at Start collects
 * food, player and bot transforms that come within viewRadius into foodTargets and otherPlayers.
 * Every 0.4 seconds Update_Proc moves the nearest player and food to index 0, rates each player as
 * a threat or as prey, and sets priority. Every frame Update runs the action for that priority,
 * which passes a steering vector to BotControl and sets actionType. A separate coroutine fires
 * skills at random intervals based on actionType. Unity runs OnEnable before Start, so OnEnable
 * fetches the PlayerControl and GameManager that Init needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a transform seen by the bot with whether the bot should flee from it.
/// </summary>
[System.Serializable]
public class OtherPlayer {
    public Transform target;
    /// <summary>
    /// Starts as true, so an entry counts as a threat until CheckOtherPlayer rates it.
    /// CheckOtherPlayer leaves the flag unchanged while the target is null.
    /// </summary>
    public bool iAftaid = true;
}

public class BotController : MonoBehaviour {

    [Tooltip ("Радиус \"видимости\" бота.")]
    public float viewRadius = 10f;                                              //Радиус "видимости" бота.
    [Tooltip ("Еда, попадающая в радиус действия бота.")]
    public List<Transform> foodTargets = new List<Transform>();                 //Еда, попадающая в радиус действия бота.
    [Tooltip ("Игроки, попадающие в радиус действия бота.")]
    public List<OtherPlayer> otherPlayers = new List<OtherPlayer>();            //Игроки, попадающие в радиус действия бота.

    [Space (10)]
    [Tooltip ("Угол \"по пути\". Максимальный угол отклонения бота от пути при бегстве от врага.")]
    public float byTheWayAngle = 20f;              //Угол "по пути". Максимальный угол отклонения бота от пути при бегстве от врага.
    [Tooltip ("Сглаживание вращения, при изменении траектории движения у стены.")]
    public float smoothing = 1f;                                                //Сглаживание вращения, при изменении траектории движения у стены.

    [Tooltip ("Нижний порог случайного тайминга перед сменой направления.")]
    public float tMin = 5;                                                      //Нижний порог случайного тайминга перед сменой направления.
    [Tooltip ("Верхний порог случайного тайминга перед сменой направления.")]
    public float tMax = 15;

    [Space (10)]
    public float minSkillCooldown;
    public float maxSkillCooldown;

    [Space (10)]
    public bool isDebug;
    private GameManager gameManager;
    private CircleCollider2D _collider;
    private Transform leftTopCorner;
    private Vector3 direction;
    private Transform helpTarget;
    private PlayerControl playerController;
    private SkillsController skillController;
    /// <summary>
    /// A random arena point from GetRandomDirection, used as the roaming vector. The food, run and
    /// hunt actions set it to zero.
    /// </summary>
    private Vector3 randomDirection;
    private OtherPlayer helpOtherPlayer = new OtherPlayer();
    /// <summary>
    /// Read by UseSkill. It stays None while the bot roams or goes for food, so no skill fires
    /// then.
    /// </summary>
    public ActionType actionType;
    /// <summary>
    /// rx and ry hold the last roaming point so that FreeMotionCheckWall can negate it.
    /// helpDistance and wallDistance are scratch values.
    /// </summary>
    private float rx, ry, helpDistance, wallDistance;
    /// <summary>
    /// Written only by PriorityDecision every 0.4 s and read every frame by Update.
    /// </summary>
    private int priority;
    const int priorityNo = 0;
    const int priorityFood = 1;
    const int priorityRun = 2;
    const int priorityHunt = 3;
    /// <summary>
    /// Either 1 or -1. It sets which way the flee direction turns near a wall.
    /// </summary>
    private int clockwise = 1;
    /// <summary>
    /// rotatingV means the bot is near the left or right wall, rotatingH the top or bottom wall.
    /// rotatingAny keeps the clockwise choice fixed until the bot is clear of every wall.
    /// </summary>
    private bool rotatingH, rotatingV, rotatingAny;
    /// <summary>
    /// True while FreeMotion_Proc runs, so ActionNoPriority does not start a second copy.
    /// </summary>
    private bool freePathCor;
    /// <summary>
    /// Set by a wall hit and cleared two seconds later by FreeMotionCooldown_Proc. Without this
    /// pause, the negated point would flip back on the next frame.
    /// </summary>
    private bool inverseDirection;
    /// <summary>
    /// Holds both the skill wait time and the 0 or 1 coin flip in UseSkill.
    /// </summary>
    private float random;
   
    /// <summary>
    /// Runs after the first OnEnable, which has already filled playerController and gameManager for
    /// Init.
    /// </summary>
    void Start () {
        Init ();
        SetupCollider ();
    }

    private void OnDisable () {
        StopCoroutine ("Update_Proc");
        StopCoroutine ("UsingSkills_Proc");
        // Roaming and its wall cooldown end here, as on deactivation, and their flags are cleared
        // so that roaming and the wall check start again.
        StopCoroutine ("FreeMotion_Proc");
        StopCoroutine ("FreeMotionCooldown_Proc");
        freePathCor = false;
        inverseDirection = false;
    }

    /// <summary>
    /// Coroutines are started by name so that OnDisable can stop them using the same names.
    /// </summary>
    private void OnEnable () {
        // The references are fetched only on the first enable. The parent must have a
        // PlayerControl, and an object tagged GameManager must exist.
        StartCoroutine ("Update_Proc");
        if (playerController == null) {
            playerController = transform.parent.GetComponent<PlayerControl> ();
            gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
        }

        // Bots in a tutorial never use skills.
        if (playerController.isTutorial == false) {
            StartCoroutine ("UsingSkills_Proc");
        }
    }

    /// <summary>
    /// Priority is decided only at this 0.4 s rate. Between runs, Update keeps acting on the last
    /// decision.
    /// </summary>
    IEnumerator Update_Proc() {
        while (true) {
            PriorityDecision ();
            yield return new WaitForSeconds (0.4f);
        }
    }
    
    /// <summary>
    /// Runs the chosen action every frame so the steering stays continuous between decisions.
    /// </summary>
    void Update () {
        switch (priority) {
            case priorityFood:
                ActionsFood ();
                break;
            case priorityRun:
                ActionsRun ();
                break;
            case priorityHunt:
                ActionsHunt ();
                break;
            case priorityNo:
                ActionNoPriority ();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called from Start and from SetCooldown. The flag checks keep the PlayerControl and
    /// GameManager set-up to one run, but each call resets priority to priorityNo.
    /// </summary>
    private void Init () {
        if (!playerController.isInitialised) {
            playerController.Init ();
        }

        priority = priorityNo;
        leftTopCorner = playerController.leftTopCorner;
        skillController = GetComponentInParent<SkillsController> ();
        
        if (gameManager.initialized == false) {
            gameManager.Init ();
            gameManager.LoadDataPurchasing ();
        }
    }

    /// <summary>
    /// Takes the bot options from gameManager.levelOptions[level - 1], so level must be at least 1.
    /// Level 3 reads entry 2 for _type. Level 5 or higher reads entry 4 with the BusinessMan skin
    /// whatever _type is. During either event, entry 5 for _type overrides both. The chosen entry
    /// must contain the requested skin.
    /// </summary>
    public void SetCooldown(SkinType _type) {
        Init ();

        BotOptions options;
        int level = gameManager.level;
        if (level >= 5) {
            level = 5;
            options = gameManager.levelOptions[level - 1].GetBotOptions (SkinType.BusinessMan);
        }
        else {
            options = gameManager.levelOptions[level - 1].GetBotOptions (_type);
        }

        if (SkeletonEvenManager.instance != null) {
            options = gameManager.levelOptions[5].GetBotOptions (_type);
        }

        if (Soccer_EventManager.isInitialized) {
            options = gameManager.levelOptions[5].GetBotOptions (_type);
        }

        minSkillCooldown = options.skillCooldown - 2;  
        maxSkillCooldown = options.skillCooldown + 2;
    }

    /// <summary>
    /// The trigger is added at runtime. Its radius is scaled with the object's transform like any
    /// CircleCollider2D.
    /// </summary>
    private void SetupCollider () {
        _collider = gameObject.AddComponent<CircleCollider2D> ();
        _collider.radius = viewRadius;
        _collider.isTrigger = true;
    }

    /// <summary>
    /// Tags decide the list. IsExist blocks duplicates. A new player entry is rated at once, so it
    /// does not wait for the next decision.
    /// </summary>
    private void OnTriggerEnter2D (Collider2D collision) {
        if (collision.transform.tag == "Food") {
            if (!IsExist (collision.transform)) {
                foodTargets.Add (collision.transform);
            }
        }
        else if (collision.transform.tag == "Player" || collision.transform.tag == "Bot") {
            if (!IsExist (collision.transform, false)) {
                helpOtherPlayer = new OtherPlayer () {
                    target = collision.transform
                };

                CheckOtherPlayer (helpOtherPlayer);

                otherPlayers.Add (helpOtherPlayer);
            }
        }
    }

    private void OnTriggerExit2D (Collider2D collision) {
        if (collision.transform.tag == "Food") {
            if (IsExist (collision.transform)) {
                foodTargets.Remove (collision.transform);
            }
        }
        else if (collision.transform.tag == "Player" || collision.transform.tag == "Bot") {
            if (IsExist (collision.transform, false)) {
                RemoveOtherPlayer (collision.transform);
            }
        }
    }

    /// <summary>
    /// A linear search by reference. simpleFood selects foodTargets; false selects otherPlayers.
    /// </summary>
    private bool IsExist (Transform _target, bool simpleFood = true) {
        if (simpleFood) {
            foreach (Transform target in foodTargets) {
                if (target == _target) {
                    return true;
                }
            }
        }
        else {
            foreach (OtherPlayer player in otherPlayers) {
                if (player.target == _target) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The lists are reordered only when players are present. With no players, the bot roams even
    /// if food is in range.
    /// </summary>
    private void PriorityDecision () {
        //Еда, попадающая в радиус действия бота.
        //Игроки, попадающие в радиус действия бота.
        if (otherPlayers.Count > 0) {
            NearbyOtherPlayerFirstTarget ();
            NearbyFoodFirstTarget ();
        }

        //Обработка.
        if (otherPlayers.Count > 0) {
            // The nearest player is a threat.
            if (otherPlayers[0].iAftaid) {                                                   //В области бота есть игрок c массой больше, чем у бота.
                if (foodTargets.Count > 0) {                                                    //В области бота есть еда.
                    // Go for the food if it lies roughly in the flee direction. For example, with
                    // the enemy due west and the food due east, the angle is 0 and the bot heads
                    // for the food.
                    if (Vector3.Angle (foodTargets[0].position - transform.position, transform.position - otherPlayers[0].target.position) <= byTheWayAngle) {       //Целевая еда лежит поблизости пути бегства (угол между вектором к еда и вектором ход движения, который стремится к 0).
                        //Ход к еде.
                        priority = priorityFood;
                    }
                    else {
                        helpDistance = Vector3.Distance (transform.position, otherPlayers[0].target.position);
                        // Go for the food if it is closer than two thirds of the enemy distance.
                        // With the enemy at 9, food at 5 gives 4 > 3, so the bot eats. Food at 7
                        // gives 2 < 3, so the bot runs.
                        if (helpDistance - Vector3.Distance (transform.position, foodTargets[0].position) > helpDistance / 3f) {    //Исходя из расстояния до еды и до врага.
                            //Ход к еде.
                            priority = priorityFood;
                        }
                        else {
                            //Ход к бегству.
                            priority = priorityRun;
                        }
                    }
                }
                else {
                    //Ход к бегству.
                    priority = priorityRun;                                                 //В области бота нет еды.
                }
            }
            else {
                //Ход к игроку.
                priority = priorityHunt;                                                //В области бота игрок с массой меньше, чем у бота.
            }
        }
        else {
            //Ход к еде если еда в области, ход рандомом в любом другом случае.
            priority = priorityNo;                                                      //В области бота нет игроков вообще.
        }
    }

    /// <summary>
    /// Called by FoodController when this bot eats. The food object is moved, not destroyed, so it
    /// must leave the list here.
    /// </summary>
    public void FoodEaten (Transform _target) {
        foodTargets.Remove (_target);
    }

    /// <summary>
    /// A single pass that swaps any closer item into index 0. Afterwards index 0 is the nearest
    /// item and the rest are unordered.
    /// </summary>
    private void NearbyFoodFirstTarget () {
        if (foodTargets.Count > 1) {
            for (int i = 1; i < foodTargets.Count; i++) {
                if (Vector3.Distance (foodTargets[0].position, transform.position) > Vector3.Distance (foodTargets[i].position, transform.position)) {
                    helpTarget = foodTargets[0];

                    foodTargets[0] = foodTargets[i];
                    foodTargets[i] = helpTarget;
                }
            }
        }
    }

    /// <summary>
    /// Masses change, so every entry is rated again before the nearest one is moved to the front.
    /// </summary>
    private void NearbyOtherPlayerFirstTarget () {
        foreach (OtherPlayer player in otherPlayers) {
            CheckOtherPlayer (player);
        }

        if (otherPlayers.Count > 1) {
            for (int i = 1; i < otherPlayers.Count; i++) {
                // A null target ends the pass. ActionsRun and ActionsHunt remove a null entry at
                // index 0.
                if (otherPlayers[0].target == null || otherPlayers[i].target == null) {
                    break;
                }

                if (Vector3.Distance (otherPlayers[0].target.position, transform.position) > Vector3.Distance (otherPlayers[i].target.position, transform.position)) {
                    helpOtherPlayer = otherPlayers[0];

                    otherPlayers[0] = otherPlayers[i];
                    otherPlayers[i] = helpOtherPlayer;
                }
            }
        }
    }

    /// <summary>
    /// The arena is symmetric about the origin, with the corner at (L, T), L negative and T
    /// positive. The point is kept 5 units inside the arena. For a corner at (-50, 30), x falls in
    /// -45..45 and y in -25..25.
    /// </summary>
    private Vector3 GetRandomDirection () {
        rx = Random.Range (leftTopCorner.position.x + 5, -leftTopCorner.position.x - 5);
        ry = Random.Range (-leftTopCorner.position.y + 5, leftTopCorner.position.y - 5);

        return new Vector3 (rx, ry, 0);
    }

    /// <summary>
    /// Compares masses in tiers of 10. Mass 149 against the bot's 160 gives tiers 14 &lt; 16, so
    /// the bot is not afraid. Masses 150 and 159 are both tier 15, so it is. An immortal target
    /// always counts as a threat, and the target must carry a PlayerControl.
    /// </summary>
    private void CheckOtherPlayer (OtherPlayer otherPlayer) {
        if (otherPlayer.target == null) {
            return;
        }

        if (Mathf.RoundToInt (otherPlayer.target.GetComponent<PlayerControl> ().mass) / 10 < (int) (Mathf.Round (playerController.mass) / 10f) && !otherPlayer.target.GetComponent<PlayerControl> ().immortal) {
            otherPlayer.iAftaid = false;
        }
        else {
            otherPlayer.iAftaid = true;
        }
    }

    /// <summary>
    /// Finds the entry whose target is curTarget and removes it from otherPlayers.
    /// </summary>
    public void RemoveOtherPlayer (Transform curTarget) {
        foreach (OtherPlayer player in otherPlayers) {
            if (player.target == curTarget) {
                helpOtherPlayer = player;
                break;
            }
        }

        otherPlayers.Remove (helpOtherPlayer);
    }

    /// <summary>
    /// Steers toward the nearest food. A null entry is dropped and the frame is skipped. With an
    /// empty list the bot falls back to roaming.
    /// </summary>
    private void ActionsFood () {
        actionType = ActionType.None;

        if (foodTargets.Count > 0) {
            if (foodTargets[0] == null) {
                foodTargets.Remove (foodTargets[0]);
                return;
            }

            randomDirection = Vector3.zero;
            playerController.BotControl (foodTargets[0].position - transform.position);
        }
        else {
            ActionNoPriority ();
        }
    }

    /// <summary>
    /// Starts roaming once, checks the walls unless the two-second pause is active, then steers
    /// with randomDirection.
    /// </summary>
    private void ActionNoPriority () {
        if (!freePathCor) {
            StartCoroutine ("FreeMotion_Proc");
        }

        if (!inverseDirection) {
            FreeMotionCheckWall ();
        }

        playerController.BotControl (randomDirection);
    }

    private void ActionsRun () {
        if (otherPlayers.Count > 0) {
            if (otherPlayers[0].target == null) {
                otherPlayers.Remove (otherPlayers[0]);
                return;
            }

            // Stops roaming so that the next roaming phase starts from a fresh random point.
            if (freePathCor) {
                StopCoroutine ("FreeMotion_Proc");
                freePathCor = false;
            }

            actionType = ActionType.Run;

            randomDirection = Vector3.zero;
            // The direction away from the nearest threat. CalculateDirectionRun then bends it near
            // walls.
            direction = (transform.position - otherPlayers[0].target.position).normalized;

            CalculateDirectionRun ();

            playerController.BotControl (direction.normalized);
        }
    }

    private void ActionsHunt () {
        if (otherPlayers.Count > 0) {
            if (otherPlayers[0].target == null) {
                otherPlayers.Remove (otherPlayers[0]);
                return;
            }

            if (freePathCor) {
                StopCoroutine ("FreeMotion_Proc");
                freePathCor = false;
            }

            actionType = ActionType.Hunt;

            randomDirection = Vector3.zero;
            // Heads straight at the nearest target that is weaker and not immortal.
            playerController.BotControl ((otherPlayers[0].target.position - transform.position).normalized);
        }
    }

    /// <summary>
    /// The wall margin is three times the bot's x scale. With a scale of 2 the margin is 6, so a
    /// bot at x = -46 near a corner at x = -50 (distance 4) counts as being at the left wall.
    /// ActionsRun rebuilds direction every frame, so the tilt toward the side does not add up. It
    /// is at most Time.deltaTime * smoothing, about 0.017 rad at 60 fps with smoothing 1.
    /// </summary>
    private void CalculateDirectionRun () {
        helpDistance = transform.position.x - leftTopCorner.position.x;
        wallDistance = transform.localScale.x * 3;
        if (helpDistance < wallDistance) {
            Log ("Левая сторона.");
            rotatingV = true;
        }
        else {
            helpDistance = -leftTopCorner.position.x - transform.position.x;
            if (helpDistance < wallDistance) {
                Log ("Правая сторона.");
                rotatingV = true;
            }
            else {
                rotatingV = false;
            }
        }

        helpDistance = leftTopCorner.position.y - transform.position.y;
        if (helpDistance < wallDistance) {
            Log ("Верхняя сторона.");
            rotatingH = true;
        }
        else {
            // The bottom wall is at -T, so the distance to it is y + T.
            helpDistance = transform.position.y + leftTopCorner.position.y;
            if (helpDistance < wallDistance) {
                Log ("Нижняя сторона.");
                rotatingH = true;
            }
            else {
                rotatingH = false;
            }
        }

        if (rotatingV || rotatingH) {
            // The turn side is picked at random only when the bot first comes near a wall. It
            // stays the same until the bot is clear of all walls, so the bot does not switch back
            // and forth.
            if (!rotatingAny) {
                if (Random.Range (0, 2) == 0) {
                    clockwise = 1;
                }
                else {
                    clockwise = -1;
                }

                rotatingAny = true;
            }

            direction = Vector3.RotateTowards (direction, 
                Quaternion.Euler (0, 0, 90 * clockwise) * direction, 
                Time.deltaTime * smoothing, 0.0f);
        }
        if (!rotatingH && !rotatingV) {
            rotatingAny = false;
        }
    }

    /// <summary>
    /// Writes to the console only when isDebug is set.
    /// </summary>
    private void Log (string line) {
        if (isDebug) {
            Debug.Log (line);
        }
    }

    /// <summary>
    /// Releases the colour and name registered under the parent's name in GameManager, then calls
    /// Appearance(true) on the player.
    /// </summary>
    public void Dead () {
        gameManager.ClearColorAndName (transform.parent.name);

        playerController.Appearance (true);
    }

    /// <summary>
    /// Uses the same margin as CalculateDirectionRun. On a hit it reflects the roaming point
    /// through the origin, so (40, 10) becomes (-40, -10), and starts the two-second pause.
    /// </summary>
    private void FreeMotionCheckWall () {
        helpDistance = transform.position.x - leftTopCorner.position.x;
        if (helpDistance < transform.localScale.x * 3) {
            inverseDirection = true;
        }
        else {
            helpDistance = -leftTopCorner.position.x - transform.position.x;
            if (helpDistance < transform.localScale.x * 3) {
                inverseDirection = true;
            }
        }

        helpDistance = leftTopCorner.position.y - transform.position.y;
        if (helpDistance < transform.localScale.x * 3) {
            inverseDirection = true;
        }
        else {
            helpDistance = transform.position.y + leftTopCorner.position.y;
            if (helpDistance < transform.localScale.x * 3) {
                inverseDirection = true;
            }
        }

        if (inverseDirection) {
            rx = -rx;
            ry = -ry;
            randomDirection = new Vector3 (rx, ry);
            StartCoroutine ("FreeMotionCooldown_Proc");
        }
    }

    /// <summary>
    /// Sets freePathCor as soon as it starts. It runs until ActionsRun, ActionsHunt or OnDisable
    /// stops it.
    /// </summary>
    IEnumerator FreeMotion_Proc() {
        actionType = ActionType.None;
        freePathCor = true;
        while (true) {
            randomDirection = GetRandomDirection ();
            yield return new WaitForSeconds (Random.Range (tMin, tMax));
        }
    }

    IEnumerator FreeMotionCooldown_Proc() {
        yield return new WaitForSeconds (2f);

        inverseDirection = false;   
    }

    /// <summary>
    /// Above level 3 the wait is divided by 1.5, so 9 s becomes 6 s. The skill fires after the
    /// wait.
    /// </summary>
    IEnumerator UsingSkills_Proc() {
        while (true) {
            random = Random.Range (minSkillCooldown, maxSkillCooldown);
            if (gameManager.level > 3) {
                random = random / 1.5f;
            }
            yield return new WaitForSeconds (random);
            UseSkill ();
        }
    }

    /// <summary>
    /// Does nothing while the game is paused or while actionType is None.
    /// </summary>
    public void UseSkill () {
        if (gameManager.paused) {
            return;
        }

        switch (actionType) {
            case ActionType.None:
                break;
            case ActionType.Run:
                // Random.Range on ints returns 0 or 1, so Divide and Teleport each have a 50%
                // chance.
                random = Random.Range (0, 2);
                if (random == 0) {
                    skillController.UseDivide ();
                }
                else {
                    skillController.UseTeleport ();
                }

                break;
            case ActionType.Hunt:
                if (otherPlayers.Count == 0) {
                    break;
                }
                // Divides when the target weighs less than half the bot. For example, a bot of 200
                // against a target of 90 divides, and against 120 it shoots.
                if (otherPlayers[0].target.GetComponent<PlayerControl> ().mass < playerController.mass / 2) {
                    skillController.UseDivide ();
                }
                else {
                    skillController.UseShot ();
                }
                break;
            default:
                break;
        }
    }
}
