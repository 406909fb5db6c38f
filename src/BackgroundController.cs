/*
 * Keeps one scene-wide instance in a static field and, when asked, calls Init on each configured
 * parallax layer in array order; a second copy removes only its own component.
 */
using UnityEngine;

public class BackgroundController:MonoBehaviour
{
   public static BackgroundController instance = null;

   public ParallaxEffect[] layersToInit;

   private void Awake()
   {
      CreateSingleton();
   }

   private void CreateSingleton()
   {
      if(instance == null)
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

   public void InitParalaxEffects()
   {
      for(int i = 0; i < layersToInit.Length; i++)
      {
         layersToInit[i].Init();
      }
   }
}
