/*
 * Central hub for the main game's screens: it holds each UI panel, a shared sound source and the
 * skill buttons, and turns button clicks into calls on controller and game singletons. Top-bar and
 * shop handlers read other screens' static isShown flags to decide whether to act and where to
 * return. Every game-over handler ends by clearing UI_GameOverScreen.isShown.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour
{
   //************************************************************
   //      SINGLETON
   //************************************************************
   public static InterfaceManager instance = null;

   //************************************************************
   //      FIELDS
   //************************************************************
   public UI_Element mainMenu;
   public UI_Element gameOverScreen;
   public UI_Element pauseMenuScreen;
   public UI_Element sePopupScreen;
   public UI_Element tutorialScreen;
   public UI_Element topBar;
   public UI_Element shopScreen;

   [Space(6f)]
   public SoundEvent_OtherSource soundEvent;

   [Space(10f)]
   public SkillsButtons skillsBtns;

   #region MONO
   //************************************************************
   //      MONO
   //************************************************************
   private void Awake()
   {
      CreateSingleton();
      // This also runs on a duplicate manager, because Destroy(this) only takes effect at the end
      // of the frame.
      skillsBtns.Init();
   }

   private void Start()
   {
      
   }

   private void OnDestroy()
   {
      if (instance == this)
      {
         instance = null;
      }
   }

   #endregion

   //************************************************************
   //      SINGLETON INITIALIZE
   //************************************************************
   private void CreateSingleton()
   {
      if(instance == null)
      {
         instance = this;
      }
      else
      {
         Destroy(this);
      }
   }

   /// <summary>
   /// Sounds 3 and 4 are slots in the shared source; the button handlers below all use slot 0.
   /// </summary>
   public void PlayCoin()
   {
      soundEvent.PlaySound(3);
   }

   public void PlayEvoPoints()
   {
      soundEvent.PlaySound(4);
   }

   #region TOP_BAR_UI

   /// <summary>
   /// Ignored while the level transition, main menu or pause menu is showing; otherwise opens the
   /// lives purchase and plays sound 0.
   /// </summary>
   public void OnLifesPlusBtnClick()
   {
      if (LevelTransite_UI.isShown)
      {
         return;
      }

      if (UI_MainMenu.isShown)
      {
         return;
      }

      if (UI_PauseMenu.isShown)
      {
         return;
      }

      InterfaceController.instance.PauseBuyLifesButton_Click();
      soundEvent.PlaySound(0);
   }

   /// <summary>
   /// Same guards as the lives button, but opens the money purchase.
   /// </summary>
   public void OnMoneyPlusBtnCLick()
   {
      if (LevelTransite_UI.isShown)
      {
         return;
      }

      if (UI_MainMenu.isShown)
      {
         return;
      }

      if (UI_PauseMenu.isShown)
      {
         return;
      }

      InterfaceController.instance.PauseBuyMoneyButton_Click();
      soundEvent.PlaySound(0);
   }
   #endregion

   //************************************************************
   //      SHOP BACK BUTTON METHODS
   //************************************************************
   public void OnBackBtnClick_Shop()
   {
      shopScreen.Hide();
      soundEvent.PlaySound(0);

      // After hiding the shop, returns to whatever was under it: the game-over screen if its flag
      // is set, otherwise the main menu with the top bar hidden, otherwise play resumes. Game over
      // wins when both flags are set.
      if (UI_GameOverScreen.isShown)
      {
         gameOverScreen.Show();
         return;
      }

      if (UI_MainMenu.isShown)
      {
         mainMenu.Show();
         topBar.Hide();
         return;
      }

      GameManager.instance.Pause(false);
   }

   //************************************************************
   //      GAME OVER BTNS
   //************************************************************
   public void OnGameOverRetryBtnClick()
   {
      InterfaceController.instance.RetryButton_Click();
      soundEvent.PlaySound(0);
      GameManager.instance.Pause(false);
      GameOver.instance.Retry_Click();
      // Cleared last, so a later shop back press no longer returns to the game-over screen.
      UI_GameOverScreen.Reset();
   }

  public void OnGameOverLifeForADSBtnClick()
   {
      ADSManager.instance.ShowUnskippedVideo("addlife");
      soundEvent.PlaySound(0);
      // The life button also disables the fast-buy buttons and resets the ad-life counter before
      // GameOver grants the life.
      InterfaceController.instance.SetFastBuyButtonsState(false);
      ADSLifeManager.instance.Reset();
      GameOver.instance.GetLife_Click();
      UI_GameOverScreen.Reset();
   }

   public void OnGameOverContinueForADBrnClick()
   {
      soundEvent.PlaySound(0);
      GameOver.instance.Continue_Click();
      InterfaceController.instance.ContinueButton_Click();
      GameManager.instance.Pause(false);
      // Passes an empty tag where the life button passes "addlife".
      ADSManager.instance.ShowUnskippedVideo(string.Empty);
      UI_GameOverScreen.Reset();
   }

   public void OnGameOverContinueForEvoPointsBtnClick()
   {
      soundEvent.PlaySound(0);
      GameOver.instance.Continue_Click();
      InterfaceController.instance.ContinueButton_Click();
      GameManager.instance.Pause(false);
      // Continuing this way costs a fixed 10 evo points.
      MoneyManager.instance.SpendEvoPoints(10);
      UI_GameOverScreen.Reset();
   }

   public void OnGameOverExitBtnClick()
   {
      soundEvent.PlaySound(0);
      GameManager.instance.Pause(false);
      UI_GameOverScreen.Reset();
   }
}
