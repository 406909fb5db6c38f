/*
 * Runs the game session as a single scene-wide instance: it loads progress and purchases, spawns
 * the player, counts lives back up over time, moves between levels and stages, and saves. Start
 * calls Init, then Load, then LoadDataPurchasing. Until that has run, level, stage, savedMass,
 * maxLifes and the purchase flags hold only their inspector defaults. Saved data comes from
 * PlayerPrefs, and on WebGL also from VKManager. A store result from PurchaseManager, when ready,
 * overrides the saved purchase flags. A level change runs as a chain: MaxMassReached freezes play,
 * PrepareNextLevel advances level or stage and rebuilds the arena, and LevelTransitionComplete
 * resumes play and saves. Reactor toggles two lists of objects in opposite directions, and Buttons
 * groups the life-related buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


///<summary>
///Класс - менеджер игровой сессии.
///Устанавливает, на каком уровне игрок играет, записывает результат. При смерти делает перезапуск игровой сессии.
///</summary>
public class GameManager : MonoBehaviour {
    /// <summary>
    /// Purchase flags are static, so every script reads the same value without needing the
    /// instance. They are written by the Load and Buy methods below.
    /// </summary>
    public static bool adsEnable = true;
    /// <summary>
    /// Set by the first GameManager to wake. A later copy removes only its own component, so the
    /// first one stays.
    /// </summary>
    public static GameManager instance;

    // Доступность покупных опций
    public static bool infShots; // бесконечные выстрелы
    public static bool infTeleports; // бесконечные телепорты
    public static bool alwaysBig; // больше массы
    public static int speedBoost; // 0 - basic level; 1 - average level, 2 - great level

    /// <summary>
    /// Access point for the other managers (interface, generators, bot names, input and so on) that
    /// this class drives.
    /// </summary>
    public Managers managers;
    [Tooltip("Префаб игрока.")]
    public GameObject playerPref;
    [Tooltip("Объект с туториалом.")]
    public GameObject tutorial;
    [Space(10)]
    public Transform botParent;
    public Transform letParent;
    public Animator backroundAnim;
    [HideInInspector]    
    public int teleportCount;
    [HideInInspector]    
    public int shootCount;
    [HideInInspector]
    public float massResult;
    [HideInInspector]
    public int startBig;
    [HideInInspector]
    public bool initialized;
    [HideInInspector]
    public bool paused;
    [HideInInspector]
    public GameObject player;

    [Space(10), Tooltip("Максимальное количество жизней у игрока.")]
    public int maxLifes = 5;
    [Tooltip("Время для восстановления жизни в секундах.")]
    public float lifeRestablishTime = 5f;

    [Tooltip("Текущий уровень игрока.")]
    public int level = 1;
    [Tooltip("Текущий этап эволюции на уровне.")]
    public int stage = 1;

    // Levels
    [Space(10)]
    public LevelOptions[] levelOptions = new LevelOptions[5];
    public GameObject[] levelAmbient = new GameObject[5];

    [Space(10)]
    public float[] massToEvoluate = new float[5];
    /// <summary>
    /// Number of stages in each of the five level slots. Together with level % 5 it decides whether
    /// the next transition raises the level or only the stage.
    /// </summary>
    public int[] levelStages = new int[5];
    [HideInInspector]
    public int lifes = 5;
    // Подконтролен игроку, или игра идёт в другом режиме.
    public bool PlayMode { get; set; }
    [HideInInspector]
    public string localName = "PLAYER";    
    // Текущее время до восстановления жизни
    float timeToCurrentLifeRestablish;
    /// <summary>
    /// Keeps TurnOnLifeRestablish from starting a second restore coroutine while one is running.
    /// </summary>
    bool restablishWorking;
    [HideInInspector]
    public float savedMass = 10;
    [Space(10)]
    public bool isDebug;
    // Флаги для работы в различных платформах
    public static bool isWebGL { get { return Application.platform == RuntimePlatform.WebGLPlayer; } }

    /// <summary>
    /// Starts true. Init clears it from stored data, and Start uses it to choose between the
    /// tutorial and the main menu.
    /// </summary>
    private bool firstPlay = true;

    [HideInInspector]
    public bool levelTransite;
    CameraController cam;

    /// <summary>
    /// The singleton is claimed in Awake, so other scripts can use instance from their own Start.
    /// </summary>
    private void Awake() {
        CreateSingleton();
    }
    private void OnDestroy() {
        // Clears the static reference only if it points to this object, so a copy being destroyed
        // does not erase the real instance.
        if (instance == this) {
            instance = null;
        }
    }
    // Функция для создания синглтона
    void CreateSingleton() {
        if (instance == null) {
            instance = this;
        }
        else {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    private void OnApplicationQuit() {       
        SaveGame();
    }
    /// <summary>
    /// Saves only when the application goes into pause, not when it resumes.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if (pause) {
            SaveGame();
        }
    }

    private void Start() {
        Init();
        Load();
        LoadDataPurchasing();
        // A first run always resets max lives to 5 and fills them, even if LoadDataPurchasing just
        // read another value. It then opens the tutorial instead of the main menu.
        if (firstPlay) {
            maxLifes = 5;
            lifes = maxLifes;
            managers.iController.ShowLifes(lifes);
            managers.iController.GetTutorial();
        }
        else {
            if (InterfaceManager.instance.mainMenu != null) {
                InterfaceManager.instance.mainMenu.Show();
            }
        }

        TurnOnAmbient();
    }

    //         LOGIC
    // Главная функция
    // Загружает данные, связанные с игровой сессией
    public void Init() {        
        // Загрузка игрока
        if (isWebGL)
        {
            // On WebGL, level and stage come from VKManager. Elsewhere they come from PlayerPrefs
            // with a default of 1. Mass is always read from PlayerPrefs, default 10.
            level = VKManager.UserLevel;
            stage = VKManager.UserStage;            
        }
        else
        {
            level = PlayerPrefs.GetInt("Level", 1);
            stage = PlayerPrefs.GetInt("Stage", 1);            
        }
        savedMass = PlayerPrefs.GetFloat("Mass", 10);
        Log("Game loaded: level = "+level+", mass = "+savedMass);
        if (isWebGL) {
            // On WebGL the tutorial flag decides. Elsewhere only a stored "FirstPlay" of 1 marks
            // the player as returning.
            firstPlay = !VKManager.isTutorialComplete;
        }
        else {
            if (PlayerPrefs.GetInt("FirstPlay", 0) == 1) {
                firstPlay = false;
            }
        }
        managers.colorController.Init();
        managers.botNames.Init();
        // The camera controller is cached here for CreateDuplicatePlayer. That makes Init a
        // precondition for duplicating the player.
        cam = Camera.main.GetComponent<CameraController>();
        // The session starts out of player control. StartGame or LevelTransitionComplete turns
        // control on.
        PlayMode = false;
    }
    public void SetMass(float m) {
        // Writes to PlayerPrefs without calling Save, so the value reaches disk at the next Save
        // call or when Unity flushes it.
        savedMass = m;
        PlayerPrefs.SetFloat("Mass", savedMass);
    }
    public void ResetMass() {
        SetMass(10);
    }
    void Load() {
        // The stored name is read only while localName still holds the default, so a name already
        // set on this instance is kept.
        if (localName == "PLAYER") {
            localName = PlayerPrefs.GetString("Name", "PLAYER");
        }
        managers.iController.ApplyName();
    }
    public void LoadDataPurchasing() {

        // Загрузка скиллов
        shootCount = PlayerPrefs.GetInt("Shot", 0);
        teleportCount = PlayerPrefs.GetInt("Teleport", 0);

        // Загружаем жизни
        maxLifes = PlayerPrefs.GetInt("MaxLifes", 5);

        // On WebGL the server's value replaces the one from PlayerPrefs, when it sent one.
        if (isWebGL && VKManager.UserMaxLifesLoad != 0) {
            maxLifes = VKManager.UserMaxLifesLoad;
        }

        managers.iController.ApplySkillsCount();
        initialized = true;

        // Загрузка покупных опций
        LoadADSData();
        LoadInfShots();
        LoadInfTeleports();
        LoadBigSizes();
        LoadSpeedBoost();

        if (!PurchaseManager.isInitialized) {
            // Started by its string name. When the store is not ready yet, the purchase flags are
            // read again after the delay.
            StartCoroutine("LoadPurchasersDelay");
        }

    }

    public void BuyADSBlock() {
        adsEnable = false;
        PlayerPrefs.SetInt("ADS", 0);
        PlayerPrefs.Save();
    }
    public void BuyStartBig() {
        // Each purchase adds one to startBig. The total is stored, not a flag.
        startBig += 1;

        PlayerPrefs.SetInt("StartBig", startBig);

        InterfaceManager.instance.PlayCoin();
    }
    public void BuyShot() {
        shootCount += 1;
        PlayerPrefs.SetInt("Shot", shootCount);
        managers.iController.ApplySkillsCount();
    }
    /// <summary>
    /// Overload for bundles. It adds count charges at once and, unlike BuyShot(), also plays the
    /// coin sound.
    /// </summary>
    public void BuyShot(int count) {
        shootCount += count;
        PlayerPrefs.SetInt("Shot", shootCount);
        managers.iController.ApplySkillsCount();

        InterfaceManager.instance.PlayCoin();
    }
    public void BuyTeleport() {
        teleportCount += 1;
        PlayerPrefs.SetInt("Teleport", teleportCount);
        managers.iController.ApplySkillsCount();
        InterfaceManager.instance.PlayCoin();
    }
    public void BuyTeleport(int count) {
        teleportCount += count;
        PlayerPrefs.SetInt("Teleport", teleportCount);
        managers.iController.ApplySkillsCount();

        InterfaceManager.instance.PlayCoin();
    }

    //              LIFE
    /// <summary>
    /// Покупка жизней (полное востановление)
    /// </summary>
    /// <returns></returns>
    public bool BuyLifes() {
        // Returns false, and changes nothing, when lives are already full.
        if (lifes == maxLifes) {
            return false;
        }
        lifes = maxLifes;
        // With lives restored, the retry button comes back and the watch-an-ad-for-a-life button
        // is hidden.
        managers.iController.buttons.retry.gameObject.SetActive(true);
        managers.iController.buttons.getLifeADS.gameObject.SetActive(false);
        managers.iController.ShowLifes(lifes);
        restablishWorking = false;
        // Stops the restore coroutine by the name it was started with, and clears the guard flag
        // so a later TurnOnLifeRestablish can start a new one.
        StopCoroutine("LifeRestablish_Proc");
        managers.lifeManager.Save();

        InterfaceManager.instance.PlayEvoPoints();

        return true;

    }
    public bool BuyLifeForever() {
        // Max lives can be raised only up to 10. At 10 or more it returns false.
        if (maxLifes >= 10) {
            return false;
        }
        maxLifes += 1;

        managers.iController.buttons.retry.gameObject.SetActive(true);
        managers.iController.buttons.getLifeADS.gameObject.SetActive(false);
        lifes = maxLifes;
        managers.iController.ShowLifes(lifes);
        StopCoroutine("LifeRestablish_Proc");
        restablishWorking = false;
        // The new maximum is written and saved to PlayerPrefs straight away. On WebGL it is also
        // sent through VKManager.
        PlayerPrefs.SetInt("MaxLifes", maxLifes);
        PlayerPrefs.Save();

        if (isWebGL) {
            GameObject.FindGameObjectWithTag("VKManager").GetComponent<VKManager>().SaveMaxLifesDB(maxLifes);
        }
        managers.lifeManager.Save();

        InterfaceManager.instance.PlayEvoPoints();

        return true;
    }

    // ADS
    private void LoadADSData() {
        string name = "ADS";

        // Missing key on first launch: ads default to enabled.
        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, ConvertToInt(true));
        }

        adsEnable = ConvertToBool(PlayerPrefs.GetInt(name));

        if (PurchaseManager.isInitialized) {
            // A store purchase with id "ads" turns ads off. No such purchase turns them back on,
            // whatever PlayerPrefs held.
            adsEnable = !PurchaseManager.CheckBuyState("ads");
        }
    }
    public void BuyRemoveADS() {
        adsEnable = false;
        PlayerPrefs.SetInt("ADS", 0);

        // Reopens the shop screen so it shows the new purchase state.
        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.PlayCoin();
    }

    // BIG SIZES
    private void LoadBigSizes() {
        string name = "StartBig";

        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, 0);
        }
        startBig = PlayerPrefs.GetInt(name);

        name = "StartBigForever";
        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, 0);
        }
        alwaysBig = ConvertToBool(PlayerPrefs.GetInt(name));

        if (PurchaseManager.isInitialized) {
            // When the store is ready, only its "startbigforever" state counts. The startBig
            // counter is not touched.
            alwaysBig = PurchaseManager.CheckBuyState("startbigforever");
        }
    }
    public void BuyBigSizesForever() {
        alwaysBig = true;
        string name = "StartBigForever";
        PlayerPrefs.SetInt(name, ConvertToInt(alwaysBig));

        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.PlayCoin();
    }
    private void LoadSpeedBoost() {
        string name = "SpeedBoost";
        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, 0);
        }
        speedBoost = PlayerPrefs.GetInt(name);
        if (PurchaseManager.isInitialized) {
            if (PurchaseManager.CheckBuyState("speedboost")) {
                // The store can only raise the boost to level 2. Without that purchase, the stored
                // 0 to 2 value is kept.
                speedBoost = 2;
            }
        }
    }
    public void BuySpeedBoost(int boostLevel) {
        // Out-of-range input is clamped, for example 5 becomes 2 and -1 becomes 0, before it is
        // stored and used.
        boostLevel = Mathf.Clamp(boostLevel, 0, 2);
        PlayerPrefs.SetInt("SpeedBoost", boostLevel);
        speedBoost = boostLevel;

        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.PlayCoin();
    }

    // INFINITY SHOTS
    private void LoadInfShots() {
        string name = "INF_SHOTS";
        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, ConvertToInt(false));
        }
        infShots = ConvertToBool(PlayerPrefs.GetInt(name));

        if (PurchaseManager.isInitialized) {
            infShots = PurchaseManager.CheckBuyState("infshots");
        }

        // With infinite shots, the shot counter label is hidden. Otherwise it is shown.
        if (infShots) {
            SkillsButtons.instance.DeactivateLableShot();
        }
        else {
            SkillsButtons.instance.ActivateLableShot();
        }
    }
    private void LoadInfTeleports() {
        string name = "INF_TELEPORTS";
        if (!PlayerPrefs.HasKey(name)) {
            PlayerPrefs.SetInt(name, ConvertToInt(false));
        }
        infTeleports = ConvertToBool(PlayerPrefs.GetInt(name));

        if (PurchaseManager.isInitialized) {
            infTeleports = PurchaseManager.CheckBuyState("infteleports");
        }

        if (infTeleports) {
            SkillsButtons.instance.DeactivateTeleportLable();
        }
        else {
            SkillsButtons.instance.ActivateLableTeleport();
        }
    }
    private IEnumerator LoadPurchasersDelay() {
        float timer = 0;
        WaitForSeconds halfSec = new WaitForSeconds(0.5f);

        // Waits in half-second steps until at least five seconds have passed and the store is
        // initialized. For example, a store ready at 2 s still ends the wait at 5 s, after 10
        // steps.
        while (!PurchaseManager.isInitialized || timer < 5) {
            yield return halfSec;
            timer += 0.5f;
        }

        // Loads the same flags as LoadDataPurchasing, in a different order, now that the store can
        // answer.
        LoadADSData();
        LoadBigSizes();
        LoadSpeedBoost();
        LoadInfShots();
        LoadInfTeleports();
    }

    public void BuyInfShots() {
        infShots = true;
        PlayerPrefs.SetInt("INF_SHOTS", ConvertToInt(true));
        SkillsButtons.instance.DeactivateLableShot();

        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.PlayCoin();
    }

    public void BuyInfTeleports() {
        infTeleports = true;
        PlayerPrefs.SetInt("INF_TELEPORTS", ConvertToInt(true));
        SkillsButtons.instance.DeactivateTeleportLable();

        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.PlayCoin();
    }


    // Экстренно сбрасывает бесконечные значения
    [ContextMenu("Reset infinity values")]
    private void ResetInfValues() {
        // Changes only the stored keys. The static flags in memory keep their values until the
        // next load.
        PlayerPrefs.SetInt("INF_SHOTS", ConvertToInt(false));
        PlayerPrefs.SetInt("INF_TELEPORTS", ConvertToInt(false));
    }


    private int ConvertToInt(bool value) {
        if (value) {
            return 1;
        }
        else {
            return 0;
        }
    }
    private bool ConvertToBool(int value) {
        // Any non-zero value reads as true, so only 0 means false.
        if (value == 0) {
            return false;
        }
        else {
            return true;
        }
    }

    ///<summary>
    ///Создаёт игрока и устанавливает для него камеру
    ///</summary>
    ///<param name="saveMass">Создать игрока с сохранённой массой? По умолчанию - нет</param>
    public void SetupPlayer(bool saveMass = false) {
        // An existing player object is destroyed before the new one is made, so only one is
        // referenced at a time.
        if (player != null) {
            Destroy(player);
        }

        player = Instantiate(playerPref);
        Camera.main.GetComponent<CameraController>().SetTarget(player.transform);
        PlayerControl control = player.GetComponent<PlayerControl>();
        // The new player is handed to the camera and the input controller before its mass is set.
        InputControl.instance.SetPlayerControl(control);
        if (saveMass) {
            // With saveMass, the default mass appearance is turned off and savedMass is used.
            // Without it, only the name label is set from localName.
            control.defMassAppearance = false;
            control.mass = savedMass;
        }
        else {
            control.colorOptions.name.text = localName;
        }

        // The evolution threshold is looked up again for every new player, because it depends on
        // level and on any active event.
        control.nextLevelMass = GetMassToEvoluate();
    }

    //      GAME LOGIC

    /// <summary>
    /// Запускает корутину восстановления жизни
    /// </summary>
    /// <param name="time">устаналивает эталонное время для восстановления жизни (по умолчанию равно lifeRestablishTime)</param>
    public void TurnOnLifeRestablish(float time = 0) {
        // Only one restore coroutine runs at a time. A call made while one is running is ignored,
        // including its time argument.
        if (!restablishWorking) {
            restablishWorking = true;
            StartCoroutine("LifeRestablish_Proc", time);
        }
    }
    private IEnumerator LifeRestablish_Proc(float time) {
        while (lifes < maxLifes) {
            
            // A non-zero time is used for the first life only and is then reset to 0. Later lives
            // each take lifeRestablishTime.
            if (time == 0) {
                timeToCurrentLifeRestablish = lifeRestablishTime;
            }
            else {
                timeToCurrentLifeRestablish = time;
                time = 0;
            }
                      
            Log("Start to restablish life. Now Lifes = "+ lifes);

            // Counts down in whole-second waits, so fractional times round up. For example, 5.5
            // takes six waits: 4.5, 3.5, 2.5, 1.5, 0.5, -0.5.
            while (timeToCurrentLifeRestablish > 0) {
                yield return new WaitForSeconds(1);
                timeToCurrentLifeRestablish -= 1;
                Log("Time to nearest restablish time: "+ timeToCurrentLifeRestablish);
            }
            // One life per countdown. The loop ends when lives reach maxLifes, and the guard flag
            // is cleared after it.
            lifes++;
            managers.iController.buttons.retry.gameObject.SetActive(true);
            managers.iController.buttons.getLifeADS.gameObject.SetActive(false);
            managers.lifeManager.Save();
            managers.iController.ShowLifes(lifes);
        }
        restablishWorking = false;
    }

    // RESULTS
    public void WriteResults(PlayerControl _playerControl) {
        // Only copies the mass into memory. SetMass or SaveGame writes it to PlayerPrefs.
        savedMass = _playerControl.mass;
    }

    public void StartGame() {
        // UI objects are switched first, then the player, bots, food, coins and evolution items
        // are spawned. Control is enabled last.
        managers.iController.goGameReactor.DoReact();
        SetupPlayer(false);
        managers.botNames.GenerateBots();
        managers.foodGenerator.GenerateOnce();
        managers.coinGenerator.Generate();
        managers.evoGenerator.Generate();
        PlayMode = true;
    }
    public void ExitFromGame() {
        // The mass is read before the objects below are destroyed. With no player, it falls back
        // to the starting 10.
        savedMass = 10;
        if (player != null) {
            savedMass = player.GetComponent<PlayerControl>().mass;
        }

        // Clears every spawned object by tag before the managers reset their own pools and name
        // lists.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("DestroyExit")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Evo")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Coin")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Player")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Bot")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("MyPart")) {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("SubPart")) {
            Destroy(item);
        }
        
        managers.colorController.Reset();
        managers.botNames.Reset();
        managers.foodGenerator.DestroyAll();
        managers.botNames.DestroyAll();
        TurnOnAmbient();
    }
    void Log(string line) {
        if (isDebug) {
            Debug.Log(line);
        }
    }

    public void ClearColorAndName(string _name) {
        managers.botNames.SetNameFree(_name);
    }

    #region IN SKELETON EVENTS

    /// <summary>
    /// Размазывает игрока по превикам, если тот собрал эволюцию
    /// </summary>
    public void EatPlayerIfHeHasPart(PlayerSubpartController partControl) {
        // The skin type comes from SkinController in normal play, and from SE_Skin when a skeleton
        // event is running.
        Debug.Log("Доходит до сюда.");
        if (SkeletonEvenManager.instance == null) {
            CreateDuplicatePlayer(partControl.transform.position, partControl.mass, partControl.GetComponentInChildren<Renderer>().material.color, partControl.GetComponent<SkinController>().type);
        }
        else {
            CreateDuplicatePlayer(partControl.transform.position, partControl.mass, partControl.GetComponentInChildren<Renderer>().material.color, partControl.GetComponent<SE_Skin>().GetSkinType());
        }
        Destroy(partControl.gameObject);
    }
    /// <summary>
    /// В том случае, если игрок съедает дубликат
    /// </summary>
    /// <param name="partControl"></param>
    public void EatPlayerIfHeHasPart(PlayerControl partControl) {
        // The color is read before the branch, so both skin paths use the same tint.
        Color color = partControl.GetComponentInChildren<Renderer>().material.color;
        if (SkeletonEvenManager.instance != null) {
            CreateDuplicatePlayer(partControl.transform.position, partControl.mass, color, partControl.GetComponent<SE_Skin>().GetSkinType());
        }
        else {
            CreateDuplicatePlayer(partControl.transform.position, partControl.mass, color, partControl.GetComponent<SkinController>().type); 
        }
        Destroy(partControl.gameObject);
    }
    /// <summary>
    /// Builds the replacement player where the eaten piece was, with its mass, color and skin. It
    /// makes that the player, points the camera and input at it, and smooths the camera for a short
    /// time.
    /// </summary>
    void CreateDuplicatePlayer(Vector3 position, float mass, Color color, SkinType skinType) {
        GameObject p = Instantiate(playerPref, position, Quaternion.identity);
        PlayerControl control = p.GetComponent<PlayerControl>();
        p.GetComponentInChildren<Renderer>().material.color = color;
        // Turning off random placement and default mass keeps the given position and mass.
        control.startInRandomPos = false;
        control.defMassAppearance = false;
        control.mass = mass;
        player = p;
        control.nextLevelMass = GetMassToEvoluate();
        cam.target = p.transform;
        cam.twoParts = false;
        cam.lerp = true;
        SkinController skin = p.GetComponent<SkinController>();
        // Uses SkinController if the prefab has one, otherwise SE_Skin. If neither exists, no skin
        // is made.
        if (skin != null) {
            skin.generateByParent = true;
            skin.GenerateSkin(skinType);
        }
        else {
            SE_Skin skins = p.GetComponent<SE_Skin>();
            if (skins != null) {
                skins.GenerateSkin(skinType);
            }
        }

        managers.inputController.playerControl = control;

        StartCoroutine(CameraLerpCooldown_Proc());
    }
    IEnumerator CameraLerpCooldown_Proc() {
        // Waits one frame, then one second, before camera smoothing is turned off again.
        yield return null;
        yield return new WaitForSeconds(1f);
        cam.lerp = false;
    }

    #endregion

    // LEVEL SYSTEM
    public void MaxMassReached() {
        PlayMode = false;
        // Play is stopped and the chest is hidden even if a transition is already running. The
        // guard only prevents a second transition.
        managers.iController.chest.Hide();

        if (levelTransite) {
            return;
        }
        levelTransite = true;

        //тормозим всех ботов
        foreach (Transform tran in botParent) {
            // Disables the bot scripts and zeroes the 2D physics velocity of the obstacles, so the
            // arena stays still during the transition screen.
            tran.GetComponentInChildren<BotController>().enabled = false;
        }
        // тормозим эмин
        foreach (Transform t in letParent) {
            var rb = t.GetComponent<Rigidbody2D>();
            if (rb != null) {
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0f;
            }
        }
        managers.inputSwitcher.SetState(false);
        managers.UI_levelTransite.gameObject.SetActive(true);

        // Maps the level to one of five slots, 1 to 5. For example, level 7 gives slot 2 and level
        // 10 gives slot 5.
        int currentLevel = level % 5;
        if (currentLevel == 0) {
            currentLevel = 5;
        }

        // The transition screen is told whether this stage is the last of the level, meaning stage
        // equals that slot's stage count.
        managers.UI_levelTransite.PlayNextLevel(stage == levelStages[currentLevel - 1]);
        managers.backgroundTransite.SwitchToNextRound(false);

        if (isWebGL) {
            GameObject.Find("[VKManager]").GetComponent<VKManager>().WallPost(level, stage);
        }
    }
    public void PrepareNextLevel() {
        // Does nothing while the transition screen reports it is exiting.
        if (managers.UI_levelTransite.transitionExit) {
            return;
        }

        int currLevel = level % 5;
        if (currLevel == 0) {
            currLevel = 5;
        }
        currLevel -= 1;

        // On the slot's last stage the level rises and the stage returns to 1. Otherwise only the
        // stage rises. For example, with levelStages[1] = 3, level 2 stage 3 becomes level 3 stage
        // 1.
        if (stage == levelStages[currLevel]) {
            level += 1;
            stage = 1;
        }
        else {
            stage += 1;
        }

        //удаляем боты
        foreach (Transform tran in botParent) {
            Destroy(tran.gameObject);
        }

        foreach (GameObject t in GameObject.FindGameObjectsWithTag("SubPart")) {
            Destroy(t);
        }
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("MyPart")) {
            Destroy(t);
        }
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Player")) {
            Destroy(t);
        }

        managers.botNames.Reset();        
        managers.colorController.Reset();
        managers.foodGenerator.Reset();

        // The old player is removed and a new one is made at mass 10, without restoring the saved
        // mass.
        Destroy(player.gameObject);
        savedMass = 10;
        SetupPlayer();

        foreach (Transform letBase in letParent) {
            var letController = letBase.GetComponent<LetController>();
            if (letController != null) {
                letController.UpdateSkin();
            }
        }

        // Finishes the transition two seconds later through LevelTransitionComplete.
        StartCoroutine("WaitEndOfTransition_Proc");
    }

    public void LevelTransitionComplete() {
        levelTransite = false;
        managers.botNames.GenerateBots();
        managers.foodGenerator.GenerateOnce();
        managers.inputSwitcher.SetState(true);
        player.GetComponent<PlayerControl>().GetParallaxObjs();
        TurnOnAmbient();
        // Clears the exit flag, so that PrepareNextLevel works on the next transition.
        managers.UI_levelTransite.transitionExit = false;
        PlayMode = true;

        // Progress is saved only after the new level is fully running.
        SaveGame();
    }

    private IEnumerator WaitEndOfTransition_Proc() {
        yield return new WaitForSeconds(2);
        LevelTransitionComplete();        
    }

    public void DestroyTutorial() {
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Bot")) {
            Destroy(t);
        }

        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Player")) {
            Destroy(t);
        }

        foreach (GameObject t in GameObject.FindGameObjectsWithTag("DestroyExit")) {
            Destroy(t);
        }

        Destroy(managers.tutorialManager.gameObject);
    }

    public void TurnOnAmbient() {
        // With an empty array nothing is switched. Otherwise every ambient is turned off first, so
        // exactly one ends up active.
        if (levelAmbient.Length == 0) {
            return;
        }

        foreach (GameObject t in levelAmbient) {
            t.SetActive(false);
        }

        if (SkeletonEvenManager.instance != null) {
            // A skeleton event always uses the first ambient.
            levelAmbient[0].SetActive(true);
            return;
        }

        // Picks the slot in the same way as the level transition: levels 5 and 10 use slot 5, and
        // level 6 uses slot 1.
        int slot = level;
        if (slot % 5 == 0) {
            slot = 5;
        }
        else {
            slot %= 5;
        }

        levelAmbient[slot - 1].SetActive(true);
    }


    //Сохранение в зависимости от того, играем ли мы в вебе или нативно.
    //В вебе мы самостоятельно делаем отправку данных через ваши методы.
    //В нативе мы используем PlayerPrefs    
    private void SaveGame() {
        // If a player exists, its live mass takes the place of savedMass.
        float trueMass = savedMass; //  <---- В случае повторного прохождения левела
        if (player != null) {
            trueMass = player.GetComponent<PlayerControl>().mass;
            PlayerPrefs.SetFloat("Mass", player.GetComponent<PlayerControl>().mass);
        }

        PlayerPrefs.SetFloat("Mass", trueMass);

        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Stage", stage);
        PlayerPrefs.Save();
        if (isWebGL) {
            // On WebGL, level and stage also go to the server through VKManager. The mass is
            // stored only locally.
            GameObject.FindGameObjectWithTag("VKManager").GetComponent<VKManager>().SaveLevelDB(level, stage);
        }       
        Log("Saved game: Mass = "+trueMass+", level = "+ level);
    }

    //Отправка данных на сервер
    public IEnumerator POST() {

        // Posts four form fields, waits for the reply, then logs either the error or the response
        // text.
        WWWForm Data = new WWWForm();

        Data.AddField("variable1", "Текст 1");
        Data.AddField("variable2", "Текст 2");
        Data.AddField("variable3", "Текст 3");
        Data.AddField("variable4", "Текст 4");

        WWW Query = new WWW("http://www.example.com/game.php", Data);

        yield return Query;

        if (Query.error != null) {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else {
            if (Query.text == "response") {
                Debug.Log("Server responded correctly");
            }
            else {
                Debug.Log("Server responded : " + Query.text);
            }
        }

        Query.Dispose();
    }

    public float GetMassToEvoluate() {

        // Threshold priority: a skeleton event first, then the soccer event, then the level table.
        // Levels 5 and above all use the fifth entry.
        if (SkeletonEvenManager.instance != null) {
            return SkeletonEvenManager.instance.completeMass;
        }
        else if (Soccer_EventManager.isInitialized) {
            return Soccer_EventManager.instance.GetStageMass();
        }
        else if (level < 5) {
            return massToEvoluate[level - 1];
        }
        else {
            return massToEvoluate[4];
        }
    }

    public void PausedGame() {
        // Returns early while the game-over screen is set. This only flips the flag, and time
        // scale and PlayMode stay as they are.
        if (managers.iController.gameOverScreen) {
            return;
        }
        paused = !paused;
    }

    public void Pause(bool _state) {
        paused = _state;

        if (paused) {
            // Time scale 0 freezes time-based movement and WaitForSeconds while paused, which also
            // holds the life-restore countdown.
            Time.timeScale = 0;
            PlayMode = false;
        }
        else {
            Time.timeScale = 1;
            PlayMode = true;
        }
    }

    public void PauseInverce() {
        // The same as Pause, with the new state taken from the inverse of the current one.
        paused = !paused;

        if (paused) {
            Time.timeScale = 0;
            PlayMode = false;
        }
        else {
            Time.timeScale = 1;
            PlayMode = true;
        }
    }
    [ContextMenu("Clean up \"FirsPlay\"")]
    private void CleanFirstPlay() {
        PlayerPrefs.DeleteKey("FirstPlay");
    }

    [ContextMenu("Clean up all game keys")]
    private void CleanUpAllGameKeys() {
        // Deletes every PlayerPrefs key, including purchases, lives and progress.
        PlayerPrefs.DeleteAll();
    }
}


/// <summary>
/// A set of objects switched as a group, edited in the inspector.
/// </summary>
[System.Serializable]
public class Reactor {
    public GameObject[] activateObjects;
    public GameObject[] deactivateObjects;

    /// <summary>
    /// Normally turns activateObjects on and deactivateObjects off. invert does the opposite, so
    /// the same reactor can undo its own effect.
    /// </summary>
    public void DoReact(bool invert = false) {
        foreach (var item in activateObjects) {
            if (!invert) {
                item.SetActive(true);
            }
            else {
                item.SetActive(false);
            }
        }

        foreach (var item in deactivateObjects) {
            if (!invert) {
                item.SetActive(false);
            }
            else {
                item.SetActive(true);
            }
        }
    }
}
/// <summary>
/// Life and reward buttons that the life methods show and hide as a group.
/// </summary>
[System.Serializable]
public class Buttons {
    public Button retry; // Рестарт игровой секции без перезагрузки сцены
    public Button getLifeADS; // Кнопка получения жизни за просмотр рекламного ролика
    public Button buyLifes; // Кнопка покупка жизней
    public Button buyMoney; // Кнопка покупки человечков (денег) за просмотр ролика
}
