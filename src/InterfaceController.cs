/*
 * Routes UI button clicks and the Escape key to the GameManager, to InterfaceManager screens and
 * to Reactor objects that switch menu panels. One instance is kept in the static field, and the
 * GameManager reference is found by tag in Start; ApplyName and ApplySkillsCount call Start
 * themselves if they run first. Private flags record where the settings or name screens were
 * opened from, so the matching back handler can return there and clear the flag. Game over takes a
 * life unless the soccer event is running, saves lives and pauses the game, while Retry and
 * Continue rebuild the player and regenerate food.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class InterfaceController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first instance, and cleared in OnDestroy only while it still points at
    /// this one.
    /// </summary>
    public static InterfaceController instance = null;

    public Text lifesField;
    
    [Space(10)]
    public Button shotButton;

    public Button teleportButton;
    public Button divideButton;

    [Space(10)]
    public Reactor gameOverReactor;

    public Reactor startGameReactor;
    public Reactor shopReactor;
    public Reactor showExitGameDialog;
    public Reactor goGameReactor;
    public Reactor exitFromGameReactor;
    public Reactor settinsReactor;
    public Reactor tutorialReactor;
    public Reactor mainMenuReactor;
    public Reactor tutorialToShopReactor;
    public Reactor changeNameReactor;

    /// <summary>
    /// True while the game-over panel is up. Update then skips the pause menu, and
    /// PauseShopBackButtonClick swaps menu components instead of running the paused-shop reactor.
    /// </summary>
    [HideInInspector] public bool gameOverScreen;

    public Reactor pausedShopReactor;
    public Reactor pausedSettingsReactor;
    public Reactor pausedChangeNickNameReactor;
    public Reactor gameOverToShopReactor;

    public Chest chest;
    public UI_MainMenu mainMenu;

    [Space(10)]
    public Text[] nameFields;

    public Text shootCountText;
    public Text teleportCountText;
    /// <summary>
    /// PauseShopBackButtonClick indexes this directly at 1 and 2, so it needs at least three
    /// entries.
    /// </summary>
    [Space(10)]
    public GameObject[] menuComponents;

    public Buttons buttons;

    [Space(15)]
    public bool isDebug;

    private GameManager gameManager;

    /// <summary>
    /// Set by NameChangeClick so that GoToGame_Click returns to the main menu instead of starting a
    /// game.
    /// </summary>
    private bool fromSettings;
    private bool gamePaused;
    private bool shopFromPlayMode;
    private bool shopFromGameOver;
    /// <summary>
    /// Set when settings are opened from the pause menu. SettingsButton_Click and GoToGame_Click
    /// use it to go back to the paused screens.
    /// </summary>
    private bool settingsFromPlayMode;

    #region System Methods
    void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component and leaves its GameObject in the scene.
            Destroy(this);
        }
    }

    void Start()
    {
        // ApplyName and ApplySkillsCount also call this directly when they run before Unity has
        // called Start.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }
    #endregion


    public void SetActiveButton(Button _button, bool _state) => _button.interactable = _state;

    #region Button Methods
    public void RetryButton_Click()
    {
        // Retry is allowed with zero lives while the soccer event is initialized, matching
        // ShowGameOver, which takes no life in that mode.
        if (gameManager.lifes > 0 || Soccer_EventManager.isInitialized)
        {
            Log("Retry the game. Your life count is " + gameManager.lifes);

            // Retry resets mass to 10 both in memory and in PlayerPrefs under "Mass", then calls
            // SetupPlayer(false). Continue passes true and leaves mass untouched.
            gameManager.massResult = 10f;
            gameManager.savedMass = 10f;

            PlayerPrefs.SetFloat("Mass", 10f);
            PlayerPrefs.Save();

            gameManager.SetupPlayer(false);
            gameManager.managers.iController.ShowGameOver(false);

            // Existing food is destroyed before a single new generation pass.
            gameManager.managers.foodGenerator.DestroyAll();
            gameManager.managers.foodGenerator.GenerateOnce();
        }
        else
        {
            Log("Can't retry. Your lifes count is 0");
        }
    }

    public void ContinueButton_Click()
    {
        if (gameManager.lifes > 0)
        {
            Log("Continue the game. Your life count is " + gameManager.lifes);

            gameManager.SetupPlayer(true);
            gameManager.managers.iController.ShowGameOver(false);

            gameManager.managers.foodGenerator.DestroyAll();
            gameManager.managers.foodGenerator.GenerateOnce();
        }
        else
        {
            Log("Can't retry. Your lifes count is 0");
        }
    }

    public void ExitFromBattleButton_Click()
    {
        exitFromGameReactor.DoReact(false);

        gameManager.ExitFromGame();

        if (gamePaused) gamePaused = false;
        gameOverScreen = false;

        Log("Exit from battle clicked");
    }

    public void StartGameButton_Click()
    {
        // A name still equal to "PLAYER" sends false to the start-game reactor instead of
        // starting. With zero lives, the no-lives popup is shown and the chest hidden.
        if (gameManager.localName == "PLAYER")
        {
            startGameReactor.DoReact(false);
            return;
        }
        else if (gameManager.lifes == 0)
        {
            mainMenu.SetNoLifesPopupState(true);
            chest.Hide();
        }
        else
        {
            gameManager.StartGame();
        }
    }

    public void ShopButton_Click(bool inShop)
    {
        // When inShop is true, the shop reactor gets false. Otherwise a shop opened from play mode
        // goes back through PauseShopBackButtonClick, and any other case sends true.
        if (inShop)
        {
            shopReactor.DoReact(false);
        }
        else if (shopFromPlayMode)
        {
            PauseShopBackButtonClick();
        }
        else
        {
            shopReactor.DoReact(true);
        }
    }

    public void ExitGameButton_Click(bool showDialog)
    {
        if (showDialog)
        {
            showExitGameDialog.DoReact(false);
        }
        else
        {
            showExitGameDialog.DoReact(true);
        }
    }

    public void SettingsButton_Click(bool inSettings)
    {
        // Same pattern as ShopButton_Click, with settingsFromPlayMode deciding whether to go back
        // to the paused screens.
        if (inSettings)
        {
            settinsReactor.DoReact(false);
        }
        else if (settingsFromPlayMode)
        {
            PausedSettingsBackButton_Click();
        }
        else
        {
            settinsReactor.DoReact(true);
        }
    }

    public void GoToGame_Click(InputField iField)
    {
        // Spaces are stripped only to test for a blank name, and the stored name keeps the
        // original text. So " Bob " is saved with its spaces, while "   " keeps the old name.
        string result = iField.text.Replace(" ", string.Empty);
        if (result != string.Empty)
        {
            gameManager.localName = iField.text;
            PlayerPrefs.SetString("Name", gameManager.localName);
            PlayerPrefs.Save();
        }

        // The paused-settings flow is checked first, then the settings flow, which clears
        // fromSettings, and otherwise the game starts. ApplyName refreshes the labels in all three
        // cases.
        if (settingsFromPlayMode)
        {
            pausedChangeNickNameReactor.DoReact(false);
        }
        else if (fromSettings)
        {
            mainMenuReactor.DoReact(false);
            fromSettings = false;
        }
        else
        {
            gameManager.StartGame();

            Log("Player renamed to " + gameManager.localName);
        }

        ApplyName();
    }

    public void ShopItemClick(string id)
    {
        Log("Button clicked: " + id);
    }

    public void NameChangeClick()
    {
        changeNameReactor.DoReact(false);
        fromSettings = true;
    }

    public void PauseButtonClick()
    {
        // Toggles on the pause screen's current visibility and sets the GameManager pause state to
        // match it.
        if (InterfaceManager.instance.pauseMenuScreen.gameObject.activeInHierarchy == true)
        {
            InterfaceManager.instance.pauseMenuScreen.Hide();
            GameManager.instance.Pause(false);
        }
        else
        {
            InterfaceManager.instance.pauseMenuScreen.Show();
            GameManager.instance.Pause(true);
        }
    }

    public void PauseBuyLifesButton_Click()
    {
        FastShopBtnClick(false, true);
    }

    public void PauseBuyMoneyButton_Click()
    {
        FastShopBtnClick(true, false);
    }

    private void FastShopBtnClick(bool bank, bool consumable)
    {
        // With bank set the bank tab opens, with consumable set the consumable tab opens, and with
        // both equal the shop opens without switching tabs. While the game-over screen is shown,
        // the shop swaps with it and the pause state is left alone.
        if (InterfaceManager.instance.shopScreen.gameObject.activeInHierarchy == true)
        {
            InterfaceManager.instance.shopScreen.Hide();
            if (UI_GameOverScreen.isShown)
            {
                InterfaceManager.instance.gameOverScreen.Show();
                return;
            }
            GameManager.instance.Pause(false);
        }
        else
        {
            UI_ShopScreen screen = InterfaceManager.instance.shopScreen as UI_ShopScreen;
            screen.Show();
            if (bank && !consumable)
            {
                screen.OnBankBtnCLick();
            }
            if (consumable && !bank)
            {
                screen.OnConsumableBtnClick();
            }
            if (UI_GameOverScreen.isShown)
            {
                InterfaceManager.instance.gameOverScreen.Hide();
                return;
            }
            GameManager.instance.Pause(true);
        }
    }

    public void PauseShopButton_Click()
    {
        InterfaceManager.instance.shopScreen.Show();
        InterfaceManager.instance.pauseMenuScreen.Hide();
    }

    private void PauseShopBackButtonClick()
    {
        // Coming from game over, menu components 1 and 2 are switched back directly. Otherwise the
        // paused-shop reactor runs and the fast-buy buttons are disabled.
        if (gameOverScreen)
        {
            menuComponents[1].SetActive(true);
            menuComponents[2].SetActive(false);
        }
        else
        {
            pausedShopReactor.DoReact(true);
            SetFastBuyButtonsState(false);
        }

        shopFromPlayMode = false;
    }

    public void PausedSettingsButton_Click()
    {
        pausedSettingsReactor.DoReact(false);
        settingsFromPlayMode = true;
        SetFastBuyButtonsState(false);
    }

    private void PausedSettingsBackButton_Click()
    {
        // Runs the paused-settings reactor with true and the game-over-to-shop reactor with false
        // before clearing the flag.
        pausedSettingsReactor.DoReact(true);
        gameOverToShopReactor.DoReact(false);
        settingsFromPlayMode = false;
    }
    #endregion

    public void ApplyName()
    {
        if (gameManager == null) Start();

        foreach (Text field in nameFields)
        {
            field.text = gameManager.localName;
        }
    }

    public void ApplySkillsCount()
    {
        if (gameManager == null) Start();

        shootCountText.text = gameManager.shootCount.ToString();
        teleportCountText.text = gameManager.teleportCount.ToString();
    }

    public void GetTutorial()
    {
        tutorialReactor.DoReact(false);
    }

    public void ExitFromTutorialToMenu()
    {
        tutorialReactor.DoReact(true);
    }

    public void ShowLifes(int count)
    {
        if (lifesField != null)
        {
            // For count 2 and maxLifes 5 this shows "2 / 5". Nothing is written when no label is
            // assigned.
            lifesField.text = count + " / " + gameManager.maxLifes;
        }
    }

    public void ShowGameOver(bool _enable, bool isTutorial = false)
    {
        // Does nothing for tutorials. Showing takes one life only when lives remain and the soccer
        // event is not initialized. The restore timer, the lifeManager save, hiding the chest and
        // pausing then run whatever the count.
        if (!isTutorial)
        {
            if (_enable)
            {
                gameOverReactor.DoReact(false);
                gameOverScreen = true;

                if (gameManager.lifes > 0)
                {
                    if (Soccer_EventManager.isInitialized == false) gameManager.lifes--;

                    gameManager.managers.iController.ShowLifes(gameManager.lifes);

                    // A life going from 1 to 0 hides the retry button and shows the ad button for
                    // getting a life.
                    if (gameManager.lifes == 0)
                    {
                        buttons.retry.gameObject.SetActive(false);
                        buttons.getLifeADS.gameObject.SetActive(true);
                    }
                }

                gameManager.TurnOnLifeRestablish(0f);
                gameManager.managers.lifeManager.Save();
                
                chest.Hide();
                gameManager.Pause(true);
            }
            else
            {
                gameOverReactor.DoReact(true);
                gameOverScreen = false;
            }
        }
    }

    private void Log(string line)
    {
        if (isDebug) Debug.Log(line);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ShowMainMenu()
    {
        mainMenuReactor.DoReact(false);
    }

    public void TestClick(string line)
    {
        Debug.Log(line);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored during the soccer event and while gamePaused is set. With a player
            // present, it toggles pause unless game over is shown, and the sound plays in either
            // case.
            if (Soccer_EventManager.isInitialized) 
                return;

            if (gameManager.player != null && gamePaused == false)
            {
                if (!gameOverScreen)
                {
                    PauseButtonClick();
                }

                GetComponent<SoundEvent_OtherSource>().PlaySound(0);
            }
        }
    }

    public void SetFastBuyButtonsState(bool _state)
    {
        buttons.buyLifes.interactable = _state;
        buttons.buyMoney.interactable = _state;
    }
}
