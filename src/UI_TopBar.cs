using UnityEngine.UI;
using UnityEngine;

public class UI_TopBar : UI_Element 
{
    public Button heartPlusBtn;
    public Button moneyPlusBtn;

    /// <summary>
    /// Only disables the two plus buttons. Nothing in this class enables them again.
    /// </summary>
    public void DisableInteractable()
    {
        heartPlusBtn.interactable = false;
        moneyPlusBtn.interactable = false;
    }

}
