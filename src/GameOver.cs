using UnityEngine;

/// <summary>
/// Buttons of the game over panel. The centre buttons (retry, continue, continue for evo points,
/// life for an ad) are chosen after each death; the menu and home buttons always stay.
/// </summary>
public class GameOver : MonoBehaviour
{
    public static GameOver instance = null;

    public GameObject retryBtn;
    public GameObject continueBtn;
    public GameObject continueForEvoBtn;
    public GameObject getLifeBtn;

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

    public void SetState_NoButtonsCenter()
    {
        retryBtn.SetActive(false);
        continueBtn.SetActive(false);
        continueForEvoBtn.SetActive(false);
        getLifeBtn.SetActive(false);
    }

    public void SetState_RetryButton(bool state)
    {
        retryBtn.SetActive(state);
    }

    public void SetState_ContinueButton(bool state)
    {
        continueBtn.SetActive(state);
    }

    public void SetState_ContinueForEvo(bool state)
    {
        continueForEvoBtn.SetActive(state);
    }

    public void SetState_GetLifeButton(bool state)
    {
        getLifeBtn.SetActive(state);
    }

    /// <summary>
    /// Continue keeps the saved mass and Retry starts at 10, so a continue is only worth offering
    /// when the saved mass is above 10.
    /// </summary>
    public bool StartDefault()
    {
        return GameLink.gameManager.savedMass > 10f;
    }

    /// <summary>
    /// Default state: only Retry in the centre.
    /// </summary>
    private void SetDefault()
    {
        SetState_NoButtonsCenter();
        SetState_RetryButton(true);
    }

    public void Retry_Click()
    {
        SetDefault();
    }

    public void Continue_Click()
    {
        SetDefault();
    }

    public void GetLife_Click()
    {
        SetState_GetLifeButton(false);
        SetState_RetryButton(true);
    }
}
