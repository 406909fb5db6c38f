using UnityEngine;

/// <summary>
/// Turns the player's input on or off, for example during a level transition.
/// </summary>
public class InputControlSwitcher : MonoBehaviour
{
    public void SetState(bool state)
    {
        InputControl.instance.enabled = state;
    }
}
