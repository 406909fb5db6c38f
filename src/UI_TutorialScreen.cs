/*
 * Tutorial panel that hides its skill icons each time it is enabled. Skipping disables the top
 * bar's plus buttons, returns to the main menu and removes the tutorial. It then grants 200 coins
 * and 20 evo points, sets both skill counts to 5 in memory and in PlayerPrefs, refreshes the skill
 * display and records the tutorial as complete.
 */
using UnityEngine;


public class UI_TutorialScreen : UI_Element
{
    public GameObject[] skillsLiteraIcons;
    public GameObject skipBtn;

    private void OnEnable()
    {
        foreach (GameObject icon in skillsLiteraIcons)
        {
            icon.SetActive(false);
        }
    }

    public void OnSkipBtnClick()
    {
        UI_TopBar topBar = InterfaceManager.instance.topBar as UI_TopBar;
        topBar.DisableInteractable();

        InterfaceController.instance.ShowMainMenu();
        GameManager.instance.DestroyTutorial();

        MoneyManager.instance.AddCoins(200, 0);
        MoneyManager.instance.AddEvoPoints(20);

        SetSkills();
        TutorialManager.instance.SaveTutorialCompleteData();
    }

    private void SetSkills()
    {
        GameManager.instance.shootCount = 5;
        GameManager.instance.teleportCount = 5;

        PlayerPrefs.SetInt("Shot", 5);
        PlayerPrefs.SetInt("Teleport", 5);
        InterfaceController.instance.ApplySkillsCount();
    }

    public void DisableSkip()
    {
        skipBtn.SetActive(false);
    }
}
