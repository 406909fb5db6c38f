using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill buttons of the play screen. Init joins them to the skills of whichever creature the
/// player controls at the moment of the click.
/// </summary>
[System.Serializable]
public class SkillsButtons
{
    public static SkillsButtons instance;

    public Button divideBtn;
    public Button shotBtn;
    public Button teleportBtn;

    [Space(6f)]
    [Tooltip("Надписи с количеством выстрелов и телепортов.")]
    public GameObject shotLable;
    public GameObject teleportLable;

    public void Init()
    {
        instance = this;

        divideBtn.onClick.AddListener(OnDivideBtnClick);
        shotBtn.onClick.AddListener(OnShotBtnClick);
        teleportBtn.onClick.AddListener(OnTeleportBtnClick);
    }

    private SkillsController GetPlayerSkills()
    {
        return InputControl.instance.playerControl.GetComponent<SkillsController>();
    }

    private void OnDivideBtnClick()
    {
        GetPlayerSkills().UseDivide();
    }

    private void OnShotBtnClick()
    {
        GetPlayerSkills().UseShot();
    }

    private void OnTeleportBtnClick()
    {
        GetPlayerSkills().UseTeleport();
    }

    // Infinite skills show no count.
    public void ActivateLableShot()
    {
        shotLable.SetActive(true);
    }

    public void DeactivateLableShot()
    {
        shotLable.SetActive(false);
    }

    public void ActivateLableTeleport()
    {
        teleportLable.SetActive(true);
    }

    public void DeactivateTeleportLable()
    {
        teleportLable.SetActive(false);
    }
}
