using UnityEngine;

/// <summary>
/// Countdown of a soccer stage in scaled time. When it runs out the run ends as a death does.
/// </summary>
public class Soccer_Timer : MonoBehaviour
{
    public static Soccer_Timer instance = null;

    private float time;
    private bool isRunning;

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

    public void StartTimer(float seconds)
    {
        time = seconds;
        isRunning = true;
    }

    public void Stop()
    {
        isRunning = false;
    }

    private void Update()
    {
        if (!isRunning)
        {
            return;
        }

        time -= Time.deltaTime;

        if (time <= 0)
        {
            time = 0;
            isRunning = false;
            GameManager.instance.managers.networkManager.KillPlayer();
        }
    }

    /// <summary>
    /// Time left as "mm:ss", counted in whole seconds up: 60 gives "01:00", 59.5 gives "01:00".
    /// </summary>
    public string GetTime()
    {
        int seconds = Mathf.CeilToInt(time);

        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
