/*
 * While a Bot, Player, SubPart or MyPart collider is inside this trigger, turns on its skin child
 * and sets the Animator bool "nearby". Leaving the trigger reverses both.
 */
using UnityEngine;

public class AnimationSwitcher : MonoBehaviour
{
    private Animator anim;
    private GameObject skin;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.tag == "Bot" || collision.transform.tag == "Player" ||
            collision.transform.tag == "SubPart" || collision.transform.tag == "MyPart")
        {
            // Activating before the lookup matters because GetComponentInChildren skips inactive
            // objects, so an Animator under the skin is found only once the skin is on. On exit
            // the Animator is looked up before deactivation for the same reason.
            SetRendererState(collision.transform, true);

            anim = collision.GetComponentInChildren<Animator>();
            SetAnimState(anim, true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.tag == "Bot" || collision.transform.tag == "Player" || 
            collision.transform.tag == "SubPart" || collision.transform.tag == "MyPart")
        {
            anim = collision.GetComponentInChildren<Animator>();
            SetAnimState(anim, false);

            SetRendererState(collision.transform, false);
        }
    }

    private void SetAnimState(Animator _anim, bool _state)
    {
        if (_anim != null)
        {
            _anim.SetBool("nearby", _state);
        }
    }

    private void SetRendererState(Transform _parent, bool _state)
    {
        skin = null;

        // The skin is child 4 when five or more children exist. A Player with exactly four
        // children uses child 3, and any other case toggles nothing.
        if (_parent.childCount > 4)
        {
            skin = _parent.GetChild(4).gameObject;
        }
        else if (_parent.childCount > 3 && _parent.tag == "Player")
        {
            skin = _parent.GetChild(3).gameObject;
        }

        if (skin != null)
        {
            skin.SetActive(_state);
        }
    }
}
