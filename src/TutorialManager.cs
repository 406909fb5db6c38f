using UnityEngine;

/// <summary>
/// Runs the tutorial ("[TUTORIAL]"): its lessons are played one after another. A lesson is made
/// anew from its prefab each time it starts, so a failed lesson is repeated from the beginning.
/// The first creature of a lesson is the player's.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance = null;

    [Tooltip("Префабы уроков по порядку.")]
    public GameObject[] lessons;
    [Tooltip("Урок, в котором игрок должен вырасти, поедая еду.")]
    public int eatLesson;

    private int currentIndex;
    private GameObject currentLesson;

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

    private void Start()
    {
        StartLesson(0);
    }

    private void StartLesson(int index)
    {
        currentIndex = index;

        if (currentLesson != null)
        {
            Destroy(currentLesson);
        }

        currentLesson = Instantiate(lessons[index], transform);

        PlayerControl player = currentLesson.GetComponentInChildren<PlayerControl>();
        InputControl.instance.SetPlayerControl(player);
        Camera.main.GetComponent<CameraController>().SetTarget(player.transform);
        GameManager.instance.PlayMode = true;
    }

    /// <summary>
    /// Success moves on to the next lesson, failure starts the current one again. After the last
    /// lesson the tutorial is over.
    /// </summary>
    public void LessonComplete(bool success)
    {
        if (success)
        {
            currentIndex++;
        }

        if (currentIndex >= lessons.Length)
        {
            FinishTutorial();
            return;
        }

        StartLesson(currentIndex);
    }

    public void EatLessonComplete()
    {
        if (currentIndex == eatLesson)
        {
            LessonComplete(true);
        }
    }

    public void Click()
    {
        GetComponent<SoundEvent_OtherSource>().PlaySound(0);
    }

    /// <summary>
    /// Returns to the main menu as Skip does, without Skip's rewards.
    /// </summary>
    private void FinishTutorial()
    {
        UI_TopBar topBar = InterfaceManager.instance.topBar as UI_TopBar;
        topBar.DisableInteractable();

        InterfaceController.instance.ShowMainMenu();
        GameManager.instance.DestroyTutorial();

        SaveTutorialCompleteData();
    }

    public void SaveTutorialCompleteData()
    {
        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.Save();
    }
}
