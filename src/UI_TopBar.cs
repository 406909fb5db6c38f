/*
 * Top bar whose two plus buttons are switched on or off together. The first instance registers in
 * a static field and a later copy removes only its own component. OnDestroy clears the field only
 * if it still points here.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_TopBar : UI_Element 
{
    public static UI_TopBar instance = null;

    public Button heartPlusBtn;
    public Button moneyPlusBtn;

    private void Awake()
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

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Only disables the two plus buttons. SetBarInteractable enables them again.
    /// </summary>
    public void DisableInteractable()
    {
        heartPlusBtn.interactable = false;
        moneyPlusBtn.interactable = false;
    }

    public void SetBarInteractable(bool state)
    {
        heartPlusBtn.interactable = state;
        moneyPlusBtn.interactable = state;
    }

}
