/*
 * Drives the panel's Animator through one bool parameter, true to open and false to close; it
 * needs an Animator on the same GameObject.
 */
using UnityEngine;

public class GDPRScreenAnimator : MonoBehaviour
{
   private Animator animator;

   private const string BOOLEAN_OPEN_NAME = "open";

   private void Awake()
   {
      Initialize();
   }

   private void Initialize()
   {
      animator = GetComponent<Animator>();
   }

   public void PlayOpen()
   {
      animator.SetBool(BOOLEAN_OPEN_NAME, true);
   }

   public void PlayClose()
   {
      animator.SetBool(BOOLEAN_OPEN_NAME, false);
   }
}
