/*
 * Main-menu panel that refreshes itself on every enable: it translates the event button label,
 * works out the event state from stored keys, shows or hides the offer button and asks for the
 * daily reward once that system is ready. A static isShown flag, set on enable and cleared by the
 * start button, lets other scripts tell whether the menu is up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_MainMenu : UI_Element
{
    public static bool isShown;

    public UI_Element offerBtn;
    public UI_Element soccerEventBtn;
    public GameObject noLifesPopup;

    [Space(7f)]
    public Text eventBtnTxt;
    private bool isEventComplete;


    #region INIT

    private void Start()
    {
        Translate();
        soccerEventBtn.Show();
    }

    private void OnEnable()
    {
        Translate();
        CheckEventComplete();
        ShowOffer();
        soccerEventBtn.Show();

        if (DailyReward.isInitialized)
        {
            DailyReward.instance.TryToGetDailyReward();
        }

        isShown = true;
        // Enabling the menu also sets time scale back to 1, so a paused game does not stay frozen
        // behind it.
        Time.timeScale = 1f;
    }


    public void ShowOffer()
    {
        string offerKey = "OFFER100";

        // The key is created as 0 on first run, so a missing key counts as not bought and the
        // button shows.
        if (PlayerPrefs.HasKey(offerKey) == false)
        {
            PlayerPrefs.SetInt(offerKey, 0);
        }

        bool isComplete = ConvertToBool(PlayerPrefs.GetInt(offerKey));

        if (isComplete)
        {
            offerBtn.Hide();
        }
        else
        {
            offerBtn.Show();
        }
    }

    public void SetNoLifesPopupState(bool state)
    {
        noLifesPopup.SetActive(state);
    }

    public void DeactivateOffer()
    {
        string offerKey = "OFFER100";

        PlayerPrefs.SetInt(offerKey, 1);
        offerBtn.Hide();
    }

    [ContextMenu("Clean up offer")]
    private void CleanUpOfferKey()
    {
        PlayerPrefs.SetInt("OFFER100", 0);
    }

    private void CheckEventComplete()
    {
        //check start event timer
        string eventKey = "SKELETON_START";
        
        if (PlayerPrefs.HasKey(eventKey) == false)
        {
            // The first call stores the current UTC time as the event start; later calls reuse it.
            PlayerPrefs.SetString(eventKey, DateTime.Now.ToUniversalTime().ToString());
        }

        DateTime startTime = DateTime.Parse(PlayerPrefs.GetString(eventKey));
        DateTime nowTime = DateTime.Now.ToUniversalTime();

        // Example: a start stored 190 hours ago gives 190 > 189, so the event counts as complete
        // whatever the completion key says; at 100 hours the key decides.
        isEventComplete = (nowTime - startTime).TotalHours > 189;

        if (isEventComplete)
        {
            return;
        }

        //check complete key
        eventKey = "SKELETON_EVENT_COMPLETE";
        
        if (PlayerPrefs.HasKey(eventKey) == false)
        {
            PlayerPrefs.SetInt(eventKey, 0);
        }

        isEventComplete = ConvertToBool(PlayerPrefs.GetInt(eventKey));
    }

    public static bool IsPopupShowed()
    {
        // Checks only that the key exists, so any stored value, even 0, counts as shown.
        if (PlayerPrefs.HasKey("SKELETON_POPUP") == true)
        {
            return true;
        }

        return false;
    }

    private bool ConvertToBool(int value)
    {
        if (value == 0)
        {
            return false;
        }

        return true;
    }

    private int ConvertToInt(bool value)
    {
        if (value)
        {
            return 1;
        }

        return 0;
    }
    #endregion

    #region BTNS

    public void OnStartBtnClick()
   {
        // Cleared before the controller starts the game; the top bar is optional here.
        isShown = false;
        InterfaceController.instance.StartGameButton_Click();

        InterfaceManager.instance.soundEvent.PlaySound(0);

        BackgroundController.instance.InitParalaxEffects();

        if(UI_TopBar.instance != null)
        {
            UI_TopBar.instance.SetBarInteractable(true);
        }
   }

    public void OnSoccerBtnClick()
    {
        LoadingScreen.instance.LoadScene("SoccerEvent");
    }
    #endregion

    private void Translate()
    {
        if (LanguageManager.instance == null)
        {
            return;
        }

        eventBtnTxt.text = LanguageManager.instance.GetWord("SOCCER MODE");
    }
}
