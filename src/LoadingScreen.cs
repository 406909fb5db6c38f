/*
 * Holds one static LoadingScreen, and later copies remove their component in Awake. LoadScene
 * passes the scene name straight to SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton that every scene change goes through.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen instance = null;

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

    public void LoadScene(string sceneName)
    {
        // The default single mode unloads the scenes open now.
        SceneManager.LoadScene(sceneName);
    }
}
