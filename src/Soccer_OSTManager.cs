using UnityEngine;

/// <summary>
/// Music of the soccer event.
/// </summary>
public class Soccer_OSTManager : MonoBehaviour
{
    public static Soccer_OSTManager instance = null;

    private AudioSource source;

    private void Awake()
    {
        CreateSingleton();
        source = GetComponent<AudioSource>();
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

    /// <summary>
    /// Plays the music again from its start.
    /// </summary>
    public void Reset()
    {
        source.Stop();
        source.Play();
    }
}
