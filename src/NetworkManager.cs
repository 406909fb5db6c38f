using UnityEngine;

/// <summary>
/// Ends the run when the player dies.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Opens the game over screen, which takes a life, saves and pauses, and lets ADSLifeManager
    /// choose the screen's buttons when the scene has one.
    /// </summary>
    public void KillPlayer()
    {
        InterfaceController.instance.ShowGameOver(true);

        if (ADSLifeManager.instance != null)
        {
            ADSLifeManager.instance.Death();
        }
    }
}
