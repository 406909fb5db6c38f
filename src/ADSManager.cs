using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Singleton wrapper around Unity Ads. One pending reward is kept in results and applied when the
/// show callback reports Finished.
/// </summary>
public class ADSManager : MonoBehaviour
{
    public static ADSManager instance = null;
    public MoneyManager moneyManager;
    public LifeManager lifemanager;
    public Chest chest;
    public UI_MainMenu mainMenu;

    public UI_TopBar topBar;

    private ADSResult results;

    private InterfaceController interfaceController;

    private int counter;
    private void Awake()
    {
        CreateSingleton();
    }
    //Создаем Синглтон
    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
    /// <summary>
    /// Unity Ads is initialized only off WebGL, which is why ShowSkippedVideo and
    /// ShowUnskippedVideo return on WebGL.
    /// </summary>
    void Start()
    {
        //Получим ссылку на менеджер интерфейса
        interfaceController = GameObject.FindGameObjectWithTag("Interface").GetComponent<InterfaceController>();

        //Отключаем инициализацию платформы для WEBGL
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            //Инициалузируем ID
            Advertisement.Initialize("YOUR_GAME_ID");
        }
    }
    //Простой вывод видео
    public void ShowSimpleSkippedVideo(int maxCounter)
    {
        // Counts calls. With maxCounter 3, calls 1 and 2 return, and call 3 resets to 0 and tries
        // to show. The counter resets even when no ad follows.
        counter++;

        if (counter < maxCounter)
        {
            return;
        }

        counter = 0;

        //Если не показываем ADS, то выходим
        if (PurchaseManager.CheckBuyState("ads"))
        {
            // When the "ads" purchase state is set, no video is shown.
            return;
        }
        //Проверяем, сгенерированно ли видео
        if (!Advertisement.IsReady())
        {
            return;
        }

        ShowRewardedVideo(ADSResult.None, true);
    }

    //Вывод видео пропускаемое
    public void ShowSkippedVideo(string res = "")
    {
        //Если WEBGL, то уходим
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return;
        }

        //Если не показываем ADS, то выходим
        if (PurchaseManager.CheckBuyState("ads"))
        {
            return;
        }

        // Unknown or empty strings fall back to a video without a reward.
        switch (res)
        {
            case "add50coins": ShowRewardedVideo(ADSResult.Add50Coins, true); break;
            case "addlife": ShowRewardedVideo(ADSResult.AddLife, true); break;
            default: ShowRewardedVideo(ADSResult.None, true); break;
        }
    }
    //Вывод видео не пропускаемое
    public void ShowUnskippedVideo(string res = "")
    {
        //Если WEBGL, то уходим
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return;
        }

        switch (res)
        {
            case "add50coins": ShowRewardedVideo(ADSResult.Add50Coins, false); break;
            case "addlife": ShowRewardedVideo(ADSResult.AddLife, false); break;
            default: ShowRewardedVideo(ADSResult.None, false); break;
        }
    }        
    //Отображаем реквард-видео
    public void ShowRewardedVideo(ADSResult _results, bool skipped = false)
    {
        ShowOptions show = new ShowOptions();
        show.resultCallback = HandleShowResult;

        // Stored before Show, so a second Show before the callback replaces the pending reward.
        results = _results;

        // Skippable videos use the default placement; the others use the "rewardedVideo"
        // placement.
        if (skipped)
        {
            //Показываем видео которое можно пропустить после 5 секунд (если не удалось найти видео с пользой, то стандартное)
            Advertisement.Show(show);
        }
        else
        {
            //Показываем видео, которое нельзя пропустить весь таймер (если не удалось найти видео с пользой, то стандартное)
            Advertisement.Show("rewardedVideo", show);
        }
    }
    //Сам процесс отображения
    public void HandleShowResult(ShowResult result)
    {
        //Смотрим, просмотрено ли видео
        if (result == ShowResult.Finished)
        {
            // Only Finished grants the reward; Skipped and Failed only log.
            Debug.Log("Video completed - Offer a reward to the player");

            Reward();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
    //Выдача вознаграждения за ролик
    private void Reward()
    {
        switch(results)
        {
            case ADSResult.Add50Coins:
                {
                    //Добавление монет
                    moneyManager.AddCoins(50, 0);
                    //Отображение надписи, что можно получить награду в вундуке
                    chest.SetRewardState(true);
                }
                break;
            case ADSResult.AddLife:
                {
                    lifemanager.AddLifes(1);
                    // The no-lives popup is closed only when the main menu is visible.
                    if(mainMenu.gameObject.activeInHierarchy)
                    {
                        mainMenu.SetNoLifesPopupState(false);
                    }
                    
                }
                break;
        }
        // After any finished video, the death counter of an ADSLifeManager on the same object is
        // reset, even for a video without a reward.
        if(GetComponent<ADSLifeManager>())
        {
            GetComponent<ADSLifeManager>().Reset();
        }
    }
}
