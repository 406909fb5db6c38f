/*
 * Gives the event scene one static access point to its pause button and level-transition screens.
 * Awake registers the first instance, and a later copy destroys only its component. OnDestroy
 * clears the field only when it still points at this object, so a discarded duplicate cannot unset
 * the live one.
 */
using UnityEngine;

public class SE_UIRoot : MonoBehaviour
{
    public SE_UIScreen pauseButton;
    public SE_UIScreen levelTransite;

    public static SE_UIRoot instance = null;

    #region MONO
    //************************************************************
    //      MONO
    //************************************************************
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

    #endregion

    //************************************************************
    //      SINGLETON INITIALIZE
    //************************************************************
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
}
