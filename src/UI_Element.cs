/*
 * Base for the main game's panels; showing and hiding only toggle this GameObject.
 */
using UnityEngine;

public class UI_Element : MonoBehaviour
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
