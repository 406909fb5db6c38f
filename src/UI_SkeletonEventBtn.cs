/*
 * Event button that opens its configured URL; an editor menu entry deletes the event's start-time
 * and completion keys.
 */
using UnityEngine;

public class UI_SkeletonEventBtn : UI_Element
{
    public string url;
    public void OnEventBtnClick()
    {
        Application.OpenURL(url);
    }

    [ContextMenu("Clean up all keys")]
    private void CleanUpAllKeys()
    {
        PlayerPrefs.DeleteKey("SKELETON_EVENT_COMPLETE");
        PlayerPrefs.DeleteKey("SKELETON_START");
    }
}
