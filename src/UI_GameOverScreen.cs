/*
 * Keeps a static flag saying whether game over is showing: it is set on Show and on each enable,
 * and cleared only on destroy or by Reset, not by disabling.
 */
using UnityEngine;

public class UI_GameOverScreen : UI_Element
{
    public static bool isShown;
    public bool isDebug;

    public override void Show()
   {
        base.Show();
        isShown = true;
    }

    private void OnEnable()
    {
        isShown = true;
        Log("Game over screen is shown");
    }

    private void OnDestroy()
    {
        isShown = false;
    }

    public static void Reset()
    {
        isShown = false;
    }

    private void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }
}
