using UnityEngine;

/// <summary>
/// Runs the soccer event. It lives in the SoccerEvent scene only, so isInitialized tells the whole
/// game that soccer mode is on. Stages are zero-based and five long; the stage and the event's
/// completion are saved.
/// </summary>
public class Soccer_EventManager : MonoBehaviour
{
    public static Soccer_EventManager instance = null;
    public static bool isInitialized;
    public static int stage;
    public static bool isComplete;

    [Tooltip("Масса, которую нужно набрать на каждом этапе.")]
    public float[] stageMasses = new float[5];
    [Tooltip("Время этапа в секундах.")]
    public float stageTime = 60f;

    private const string PREF_KEY_STAGE = "SOCCER_STAGE";
    private const string PREF_KEY_COMPLETE = "SOCCER_EVENT_COMPLETE";

    private void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
            isInitialized = true;
            stage = PlayerPrefs.GetInt(PREF_KEY_STAGE, 0);
            isComplete = PlayerPrefs.GetInt(PREF_KEY_COMPLETE, 0) != 0;
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        GameManager.instance.StartGame();
        Soccer_Timer.instance.StartTimer(stageTime);
    }

    public float GetStageMass()
    {
        return stageMasses[stage];
    }

    public void CompleteStage()
    {
        Soccer_UIRoot.instance.stageCompleteScreen.Show();
    }

    /// <summary>
    /// Saves the next stage. The last stage stays the last.
    /// </summary>
    public void NextStage()
    {
        stage = Mathf.Min(stage + 1, stageMasses.Length - 1);
        PlayerPrefs.SetInt(PREF_KEY_STAGE, stage);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Marks the event complete, so its reward is not given again, and starts it over at stage 1.
    /// </summary>
    public void CompleteEvent()
    {
        isComplete = true;
        stage = 0;
        PlayerPrefs.SetInt(PREF_KEY_COMPLETE, 1);
        PlayerPrefs.SetInt(PREF_KEY_STAGE, 0);
        PlayerPrefs.Save();
    }
}
