/*
 * Level-transition screen that, on Show, replaces the icons under two anchors with fresh prefab
 * copies and fires the "enter" animation trigger. Its buttons either reload the event scene, or
 * mark the event complete, grant coins and evo points and load the main scene. Every button clears
 * LevelTransite_UI.isShown.
 */
using UnityEngine;

public class SE_UILevelTransite : SE_UIScreen
{
    public GameObject prevIconPref;
    public GameObject nextIconPref;

    [Space(6f)]
    public Transform prevIcon;
    public Transform nextIcon;

    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public override void Show()
    {
        base.Show();
        // Old icons are cleared first so repeated Show calls leave one copy under each anchor;
        // Destroy is deferred to frame end, so old and new children briefly exist together.
        ClearIcons();
        Instantiate(prevIconPref, prevIcon);
        Instantiate(nextIconPref, nextIcon);
        anim.SetTrigger("enter");
    }

    private void ClearIcons()
    {
        foreach(Transform child in prevIcon)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in nextIcon)
        {
            Destroy(child.gameObject);
        }
    }

    public void OnAgainBtnClick()
    {
        LoadingScreen.instance.LoadScene("SkeletonEvent");
        LevelTransite_UI.isShown = false;
    }

    public void OnCompleteBtnClick()
    {
        PlayerPrefs.SetInt("SKELETON_EVENT_COMPLETE", 1);

        MoneyManager.instance.AddCoins(250, 0);
        MoneyManager.instance.AddEvoPoints(10);

        LoadingScreen.instance.LoadScene("Evolution");
        LevelTransite_UI.isShown = false;
    }

    public void OnADSBtnClick()
    {
        string adsDownloadLink = "market://details?id=com.dorvinor.skeletonjourney";
        MoneyManager.instance.AddCoins(500, 0);
        MoneyManager.instance.AddEvoPoints(20);

        PlayerPrefs.SetInt("SKELETON_EVENT_COMPLETE", 1);

        GameManager.instance.Pause(false);
        LoadingScreen.instance.LoadScene("Evolution");
        Application.OpenURL(adsDownloadLink);
        LevelTransite_UI.isShown = false;
    }
}
