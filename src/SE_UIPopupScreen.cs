using UnityEngine;

public class SE_UIPopupScreen : UI_Element
{
    private void Start()
    {
        // Once its OK has been pressed, the popup stays closed.
        if (UI_MainMenu.IsPopupShowed())
        {
            Hide();
        }
    }

    public void OnOkBtnClick()
    {
        // Marks the event popup as seen.
        PlayerPrefs.SetInt("SKELETON_POPUP", 1);
        Hide();
    }

    [ContextMenu("Clean up key")]
    private void Reset()
    {
        PlayerPrefs.DeleteKey("SKELETON_POPUP");
    }
}
