/*
 * Base screen for the event scene; showing and hiding only toggle this GameObject.
 */
using UnityEngine;

public class SE_UIScreen : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
