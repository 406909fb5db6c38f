/*
 * Calls Init on the assigned skill buttons during Awake.
 */
using UnityEngine;

public class SE_SkillBtnInitializer : MonoBehaviour
{
   public SkillsButtons skillBtns;

   private void Awake()
   {
      skillBtns.Init();
   }
}
