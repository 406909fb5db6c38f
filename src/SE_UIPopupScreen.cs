using UnityEngine;

public class SE_UIPopupScreen : UI_Element
{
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
