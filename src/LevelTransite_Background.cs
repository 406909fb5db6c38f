using UnityEngine;

/// <summary>
/// Анимация фона при переходе на следующий уровень.
/// </summary>
public class LevelTransite_Background : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SwitchToNextRound(bool levelChange)
    {
        if (levelChange)
        {
            anim.SetTrigger("nextLevel");
        }
        else
        {
            anim.SetTrigger("nextStage");
        }
    }
}
