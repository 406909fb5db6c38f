using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture of the transition to the next stage or level, with its title. Shown for a moment, then
/// it starts the next stage or level through GameManager.PrepareNextLevel and hides.
/// </summary>
public class LevelTransite_UI : MonoBehaviour
{
    public static bool isShown;

    [HideInInspector] public bool transitionExit;

    public Text title;
    [Tooltip("Сколько секунд показывается переход.")]
    public float showTime = 1f;

    public void PlayNextLevel(bool levelChange)
    {
        GameManager gameManager = GameManager.instance;

        gameObject.SetActive(true);

        // The title names what comes next: a new level starts at stage 1.
        if (levelChange)
        {
            title.text = LanguageManager.instance.GetWord("LEVEL") + " " + (gameManager.level + 1);
        }
        else
        {
            title.text = LanguageManager.instance.GetWord("STAGE") + " " + gameManager.level + "." + (gameManager.stage + 1);
        }

        isShown = true;
        StartCoroutine("Transition_Proc");
    }

    /// <summary>
    /// Waits in scaled time, so a pause holds the transition.
    /// </summary>
    private IEnumerator Transition_Proc()
    {
        yield return new WaitForSeconds(showTime);

        GameManager.instance.PrepareNextLevel();
        // Set after PrepareNextLevel, which ignores calls while it is set, until
        // LevelTransitionComplete clears it.
        transitionExit = true;

        isShown = false;
        gameObject.SetActive(false);
    }
}
