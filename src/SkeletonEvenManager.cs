using UnityEngine;

/// <summary>
/// Runs the skeleton event in the SkeletonEvent scene. Reaching completeMass opens the event's
/// transition screen, once per run.
/// </summary>
public class SkeletonEvenManager : MonoBehaviour
{
    public static SkeletonEvenManager instance = null;

    [Tooltip("Масса, при которой событие пройдено.")]
    public float completeMass = 3000f;

    private bool isComplete;

    private void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            // The event ends with its scene, and its transition screen with it.
            LevelTransite_UI.isShown = false;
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

    private void Start()
    {
        GameManager.instance.StartGame();
    }

    /// <summary>
    /// Called every frame while the player holds completeMass.
    /// </summary>
    public void EventComplete()
    {
        if (isComplete)
        {
            return;
        }

        isComplete = true;
        LevelTransite_UI.isShown = true;
        SE_UIRoot.instance.levelTransite.Show();
    }
}
