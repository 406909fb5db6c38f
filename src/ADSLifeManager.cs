/*
 * Decides what the game-over panel offers after each player death: Retry while lives remain, a
 * Continue option when gameOver.StartDefault() allows it, and a skippable ad every
 * deathCountToShow deaths. With no lives left it moves to buying lives. Death uses the references
 * cached in Start, so it must not run before Start.
 */
using UnityEngine;

[RequireComponent(typeof(ADSManager))]
public class ADSLifeManager : MonoBehaviour
{
    public static ADSLifeManager instance = null;

    [Space(10)]
    public GameOver gameOver;
    public int deathCountToShow = 3;

    /// <summary>
    /// Deaths since the last Reset. ADSManager also calls Reset after any finished video.
    /// </summary>
    private int count;

    private ADSManager adsManager;
    private GameManager gameManager;
    private MoneyManager moneyManager;
    
    
    private void Awake()
    {
        CreateSingleton();
    }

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
    
    private void Start()
    {
        adsManager = GetComponent<ADSManager>();
        gameManager = GameLink.gameManager;
        moneyManager = GameLink.moneyManager;
    }

    public void Death()
    {
        count++;

        //Будем всегда отображать кнопки Menu и Home
        gameOver.SetState_NoButtonsCenter();

        if (gameManager.lifes > 0)
        {
            //Отображаем кнопку Retry
            gameOver.SetState_RetryButton(true);

            //Пора предложить реквард видео
            if (count == deathCountToShow && AvailableADS())
            {
                // With deathCountToShow at 3 and ads allowed, the third counted death with lives
                // left shows the video and zeroes count, so the next ad comes three deaths later.
                adsManager.ShowSkippedVideo();
                Reset();
            }

            //Смотрим все обстоятельства и выбираем какую кнопку покаызвать 
            if (gameOver.StartDefault())
            {
                // On WebGL the continue option needs at least 10 evo points. Elsewhere the
                // Continue button is shown whenever StartDefault() is true.
                if (Application.platform == RuntimePlatform.WebGLPlayer)
                {
                    //WebGL
                    if (moneyManager.evoPoints >= 10)
                    {
                        gameOver.SetState_ContinueForEvo(true);
                    }
                }
                else
                {
                    gameOver.SetState_ContinueButton(true);
                }
            }
        }
        else
        {
            //Lifes закончились, пора покупать
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                //WebGL
                gameManager.managers.iController.PauseBuyLifesButton_Click();
            }
            else
            {
                //Other
                gameOver.SetState_GetLifeButton(true);
            }

            Reset();
        }
    }

    public void Reset()
    {
        count = 0;
    }

    private bool AvailableADS()
    {
        // A missing key reads as 1, so ads count as allowed until "ADS" is saved as 0.
        int ads = PlayerPrefs.GetInt("ADS", 1);
        if (ads == 0)
        {
            return false;
        }

        return true;
    }

}
