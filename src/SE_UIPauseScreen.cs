/*
 * Pause screen whose main-menu button unpauses, then loads the "Evolution" scene.
 */
using UnityEngine;

public class SE_UIPauseScreen : SE_UIScreen
{
    public void OnMainMenuBtnClick()
    {
        GameManager.instance.Pause(false);
        LoadingScreen.instance.LoadScene("Evolution");

    }
}
