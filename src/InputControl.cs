/*
 * Feeds the keyboard axes to the PlayerControl given through SetPlayerControl, once per frame,
 * from one static instance; a second InputControl removes its component in Awake. Frames with no
 * control set, outside play mode or while paused send nothing to the creature.
 */
using UnityEngine;

/// <summary>
/// Keyboard input: moves the controlled creature by the movement axes while the game is played and
/// not paused.
/// </summary>
public class InputControl : MonoBehaviour
{
    public static InputControl instance = null;

    [HideInInspector] public PlayerControl playerControl;

    private Vector3 direction;

    private void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void SetPlayerControl(PlayerControl control)
    {
        playerControl = control;
    }

    private void Update()
    {
        if (playerControl == null)
        {
            return;
        }

        if (!GameManager.instance.PlayMode || GameManager.instance.paused)
        {
            return;
        }

        direction = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);

        // Any nonzero axis steers, and when both axes read zero StopControl is called instead of
        // passing a zero direction to Control.
        if (direction != Vector3.zero)
        {
            playerControl.Control(direction);
        }
        else
        {
            playerControl.StopControl();
        }
    }
}
