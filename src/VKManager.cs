/*
 * Connects the game to the hosting web page on WebGL builds. It asks the page for the user's name
 * and ID, tutorial state, level and evolution points through Application.ExternalCall, and the
 * page answers by calling the public Receive_ methods, which store the results in static
 * properties. Coins and lives are loaded and saved with form POSTs keyed by the user ID, so
 * loading waits until a user-data answer has set that ID. When GameManager.isWebGL is false, Awake
 * and Start do nothing and Instance stays null.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VKManager : MonoBehaviour
{
    private static VKManager _instance;
    public static VKManager Instance => _instance;
    public static bool IsLoaded { get; private set; }
    /// <summary>
    /// UserName and UserID are set together by Receive_UserData. UserID stays null until an answer
    /// with at least three words arrives, and LoadData_Proc waits on that.
    /// </summary>
    public static string UserName { get; private set; }
    public static string UserID { get; private set; }
    /// <summary>
    /// UserLevel and UserStage both fall back to 1 when the level answer cannot be parsed.
    /// </summary>
    public static int UserLevel { get; private set; }
    public static int UserStage { get; private set; }
    /// <summary>
    /// The Load values hold what the backend last returned; the Save methods send new values but
    /// never update them.
    /// </summary>
    public static int UserCoinsLoad { get; private set; }
    public static int UserEvoPointsLoad { get; private set; }
    public static int UserlifesLoad { get; private set; }
    public static int UserMaxLifesLoad { get; private set; }
    public static double UserLifeTimer { get; private set; }
    public static bool isTutorialComplete { get; private set; }
    private VKPost vkPost;

    /// <summary>
    /// Gates only messages sent through Log. The POST coroutines and Receive_UserData call
    /// Debug.Log directly and always print.
    /// </summary>
    public bool isDebug;

    private void Awake()
    {
        if (GameManager.isWebGL)
        {
            _instance = this;
            // Keeps this object across scene loads, so the sceneLoaded handler added in Start
            // keeps firing for every later scene.
            DontDestroyOnLoad(gameObject);
            // Stays null when no VKPost is on the same object; WallPost checks for that.
            vkPost = GetComponent<VKPost>();
            Log("Синглтон [VKManager] создан.");
        }        
    }

    private void Start()
    {
        if (GameManager.isWebGL)
        {
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            GetTutorialInfo();
            GetUserData();
            GetLevelInfo();
            GetActualEvoPoints();
            StartCoroutine(LoadData_Proc()); //Загружаем данные по жизнями и монеткам с сервера            
        }
    }

    #region-------------------------------------JS Methods ----->

    private void GetUserData()
    {
        Application.ExternalCall("GetUserData");
    }

    /// <summary>
    /// Splits on spaces and takes the first two words as the name and the last word as the ID; any
    /// words between are dropped. Example: Abcdefgh Ijklmnop 42 gives ID 42 and a 17-character
    /// name. That is over 11, so Remove(9) keeps Abcdefgh plus the space and appends three dots.
    /// </summary>
    public void Receive_UserData(string data)
    {
        //Вызывается в JS
        string[] slicedString = data.Split(' ');
        // With fewer than three words nothing is stored, so UserID keeps its previous value.
        if (slicedString.Length >= 3)
        {
            string name = slicedString[0] + ' ' + slicedString[1];
            string id = slicedString[slicedString.Length - 1];
            if (name.Length > 11)
            {
                name = name.Remove(9) + "...";
            }
            UserName = name;
            UserID = id;
            Debug.Log("Получены данные о пользователе: ID = " + id + ", имя = " + UserName);
        }
        else
        {
            Debug.LogError("Ошибка в сериализации данных.");
        }
    }

    public void GetActualEvoPoints()
    { 
        Application.ExternalCall("GetActualEvoPoints");
    }

    /// <summary>
    /// Overwrites the money manager's evoPoints with the page's count and calls UpdateEvoPoints
    /// before recording the count as the loaded value.
    /// </summary>
    public void Receive_ActualEvoPoints(int _count)
    {
        GameLink.moneyManager.evoPoints = _count;
        GameLink.moneyManager.UpdateEvoPoints();
        UserEvoPointsLoad = _count;
        Log("Информация о сохраненных очках эволюции получена. (" + _count + " очков эволюции)");
    }

    private void GetTutorialInfo()
    {
        Application.ExternalCall("GetTutorialInfo");
    }

    /// <summary>
    /// Only the exact text NaN means the tutorial is not done; any other value, such as 0 or 1,
    /// marks it complete.
    /// </summary>
    public void Receive_TutorialInfo(object value)
    {
        Log(value.ToString());
        if (value.ToString() == "NaN")
        {
            isTutorialComplete = false;
            Log("Обучение еще не пройдено. Нужно его запустить.");
        }            
        else
        {
            isTutorialComplete = true;
            Log("Обучение уже пройдено. Запускаем главное меню.");
        }
    }

    /// <summary>
    /// SpendEvoPoints, BuyEvoPointsForReal and AddOne only hand their request to page functions
    /// named SpendEvoPoints, Purchase and Remove. Nothing here waits for or checks a result.
    /// </summary>
    public void SpendEvoPoints(int _count)
    {
        Application.ExternalCall("SpendEvoPoints", _count);
    }

    public void BuyEvoPointsForReal(int _count)
    {
        Application.ExternalCall("Purchase", _count);
    }

    public void AddOne()
    {
        Application.ExternalCall("Remove");
    }

    #endregion

    #region ------------------------------------- Load Data from PP/Web_LocalData/Unity.pref ----->

    /// <summary>
    /// Acts only on the Evolution scene and only while the player still has the default name
    /// PLAYER, so a name that is already set is left alone. ApplyName then pushes the new name to
    /// the player.
    /// </summary>
    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode arg1)
    {
        if (scene.name == "Evolution")
        {
            GameManager gm = GameLink.gameManager;
            if (gm.localName == "PLAYER")
            {
                gm.localName = UserName;
                gm.managers.iController.ApplyName();
                Log("Присвоили игроку новое имя: " + UserName);
            }
        }
    }

    private void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }

    #endregion

    #region ------------------------------------- Database ----->

    private void GetLevelInfo()
    {
        Application.ExternalCall("GetLevelInfo");
    }

    /// <summary>
    /// Expects the level and stage joined by a dot: 3.2 gives level 3, stage 2, and 3.2.5 ignores
    /// the third part. A missing dot, a non-numeric part or a null string throws inside the try and
    /// resets both values to 1.
    /// </summary>
    public void Receive_LevelInfo(string info)
    {
        try
        {
            string level = info.Split('.')[0];
            string stage = info.Split('.')[1];
            UserLevel = System.Convert.ToInt32(level);
            UserStage = System.Convert.ToInt32(stage);
        }
        catch
        {
            UserLevel = 1;
            UserStage = 1;
        }        
        Log("Данные получены. Уровень.Стейдж = " + info);
    }

    /// <summary>
    /// Each Save method starts its coroutine and returns at once. The form, including UserID, is
    /// built during this call, and the request finishes over later frames.
    /// </summary>
    public void SaveLevelDB(int _level, int _stage)
    {
        StartCoroutine(SaveLevel_POST(_level, _stage));
    }

    public void SaveLifesDB(int _lifes, double _lifeTimer, int _maxLifes)
    {
        StartCoroutine(SaveLifes_POST(_lifes, _lifeTimer, _maxLifes));
    }

    public void SaveCoinsDB(int _coins)
    {
        StartCoroutine(SaveCoins_POST(_coins));
    }

    public void SaveMaxLifesDB(int _maxLifes)
    {
        StartCoroutine(SaveMaxLifes_POST(_maxLifes));
    }

    public void GetLifesDataDB()
    {
        StartCoroutine(GetLifesData_POST());
    }

    public void GetCoinsDataDB()
    {
        StartCoroutine(GetCoinsData_POST());
    }

    /// <summary>
    /// Polls once per frame until Receive_UserData sets UserID, because both backend reads are
    /// keyed by it.
    /// </summary>
    private IEnumerator LoadData_Proc()
    {
        while (UserID == null)
            yield return null; //Ждем, когда подгрузятся данные с сервера
        GetLifesDataDB();
        GetCoinsDataDB();
    }

    /// <summary>
    /// All four save coroutines follow one pattern. A non-null error means no answer, the exact
    /// body response means success, and any other body is logged as is. Dispose releases the
    /// request in every branch.
    /// </summary>
    IEnumerator SaveLevel_POST(int _level, int _stage)
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        Data.AddField("level", _level);
        Data.AddField("stage", _stage);
        WWW Query = new WWW("https://evo.game-backend.example/SaveLevel.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            Debug.Log("Server responded : " + Query.text);
        }
        Query.Dispose();
    }

    IEnumerator SaveLifes_POST(int lifes, double lifeTimer, int maxLifes)
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        Data.AddField("lifes", lifes);
        Data.AddField("lifeTimer", lifeTimer.ToString());
        Data.AddField("maxLifes", maxLifes);
        WWW Query = new WWW("https://evo.game-backend.example/SaveLifes.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            Debug.Log("Server responded : " + Query.text);
        }
        Query.Dispose();
    }

    IEnumerator SaveCoins_POST(int coins)
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        Data.AddField("coins", coins);
        WWW Query = new WWW("https://evo.game-backend.example/SaveCoins.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            Debug.Log("Server responded : " + Query.text);
        }
        Query.Dispose();
    }

    IEnumerator SaveMaxLifes_POST(int maxLifes)
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        Data.AddField("maxLifes", maxLifes);
        WWW Query = new WWW("https://evo.game-backend.example/SaveMaxLifes.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            Debug.Log("Server responded : " + Query.text);
        }
        Query.Dispose();
    }

    /// <summary>
    /// JsonUtility fills fields by matching JSON keys to these names; only coins is read
    /// afterwards.
    /// </summary>
    [System.Serializable]
    public class CoinData
    {
        public int id;
        public int coins;
    }

    /// <summary>
    /// For reads, the exact body response means there is no record, so only other bodies are parsed
    /// as JSON.
    /// </summary>
    IEnumerator GetCoinsData_POST()
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        WWW Query = new WWW("https://evo.game-backend.example/GetCoins.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            //Запись получена
            Debug.Log("Server responded : " + Query.text);
            // Keys missing from the JSON leave their fields at the default, so an answer without
            // coins loads 0.
            CoinData data = JsonUtility.FromJson<CoinData>(Query.text);
            UserCoinsLoad = data.coins;
            Debug.Log("Данные о монетках получены: " + UserCoinsLoad);
        }
        Query.Dispose();
    }

    [System.Serializable]
    public class LifesData
    {
        public int id;
        public int lifes;
        public int maxLifes;
        public string lifeTimer;
    }

    IEnumerator GetLifesData_POST()
    {
        WWWForm Data = new WWWForm();
        Data.AddField("id", VKManager.UserID);
        WWW Query = new WWW("https://evo.game-backend.example/GetLifes.php", Data);

        yield return Query;

        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else if (Query.text == "response")
        {
            Debug.Log("Server responded correctly");
        }
        else
        {
            //Запись получена
            Debug.Log("Server responded : " + Query.text);
            LifesData data = JsonUtility.FromJson<LifesData>(Query.text);
            UserlifesLoad = data.lifes;
            UserMaxLifesLoad = data.maxLifes;
            // Converted after the two counts are stored. Text that is not a number throws here
            // with UserlifesLoad and UserMaxLifesLoad already updated.
            UserLifeTimer = System.Convert.ToDouble(data.lifeTimer);
            Debug.Log("Данные о жизнях получены. Жизней сохранено: " + UserlifesLoad + ", Максимум жизней: " + UserMaxLifesLoad + ", время сохранения: " + UserLifeTimer);
        }
        Query.Dispose();
    }
    #endregion

    #region ------------------------------------- VKWallPost ----->

    /// <summary>
    /// Forwards only if Awake found a VKPost, which it looks for only under WebGL.
    /// </summary>
    public void WallPost(int level, int stage)
    {
        if (vkPost != null)
            vkPost.WallPost(level, stage);
    }

    #endregion
}
