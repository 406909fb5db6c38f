using UnityEngine;

/// <summary>
/// Plays the creature's eating animation.
/// </summary>
public class EatEvent_Animation : MonoBehaviour
{
    public Animator anim;

    public void EatSmbd()
    {
        anim.SetTrigger("eat");
    }
}
