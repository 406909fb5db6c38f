using UnityEngine;

/// <summary>
/// The reward chest. Its label tells that a reward is waiting.
/// </summary>
public class Chest : UI_Element
{
    public GameObject rewardLable;

    public void SetRewardState(bool state)
    {
        rewardLable.SetActive(state);
    }
}
