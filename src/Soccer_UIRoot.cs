/*
 * Scene-wide access point for the soccer UI screens and the close button. The close button opens
 * the exit popup and plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Soccer_UIRoot : MonoBehaviour
{
    public static Soccer_UIRoot instance = null;
    public UI_Element stageCompleteScreen;
    public UI_Element eventCompleteScreen;
    public UI_Element closePopup;
    public Button closeBtn;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Only this duplicate component is removed; its GameObject stays.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        instance = null;
    }

    public void OnCloseBtnClick()
    {
        closePopup.Show();
        Click();
    }

    private void Click()
    {
        // The sound is optional: with no SoundEvent_OtherSource on this object, the click is
        // silent.
        SoundEvent_OtherSource se = GetComponent<SoundEvent_OtherSource>();

        if (se == null)
        {
            return;
        }

        se.PlaySound(0);
    }
}
