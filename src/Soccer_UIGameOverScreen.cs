/*
 * Handles the soccer game-over buttons. Repeat restarts Soccer_Timer at 60 and resets
 * Soccer_OSTManager; exit unpauses and loads the Evolution scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Soccer_UIGameOverScreen : MonoBehaviour
{
    /// <summary>
    /// ShowSimpleSkippedVideo(3) counts calls, so only every third repeat can show an ad.
    /// </summary>
    public void OnRepeatBtnClick()
    {
        Soccer_Timer.instance.Stop();
        Soccer_Timer.instance.StartTimer(60);

        Soccer_OSTManager.instance.Reset();

        //ADSManager
        ADSManager.instance.ShowSimpleSkippedVideo(3);
    }

    public void OnExitBtnClick()
    {
        GameManager.instance.Pause(false);

        LoadingScreen.instance.LoadScene("Evolution");
    }
}
