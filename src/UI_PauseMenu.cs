/*
 * Pause panel whose static isShown follows its active state; the back button unpauses, plays sound
 * 0 and hides the panel.
 */
using UnityEngine;

public class UI_PauseMenu : UI_Element
{
    public static bool isShown;

    private void OnEnable()
    {
        isShown = true;
    }

    private void OnDisable()
    {
        isShown = false;
    }

    public void OnBackBtnClick()
   {
      GameManager.instance.Pause(false);
      InterfaceManager.instance.soundEvent.PlaySound(0);
      Hide();
   }
}
