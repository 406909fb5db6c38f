/*
 * Game-over screen whose exit button loads the "Evolution" scene through LoadingScreen.
 */
using UnityEngine;

public class SE_UIGameOverScreen : SE_UIScreen
{
    public void OnExitBtnClick()
    {
        LoadingScreen.instance.LoadScene("Evolution");
    }
}
