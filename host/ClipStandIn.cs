using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// Stands in for an animation clip, which the engine stand-in does not play: when the Animator's
    /// bool turns false, the clip would end with the target hidden.
    /// </summary>
    public class ClipStandIn : MonoBehaviour
    {
        public Animator animator;
        public string parameter;
        public GameObject target;

        void Update()
        {
            if (!animator.GetBool(parameter) && target.activeSelf)
            {
                target.SetActive(false);
            }
        }
    }
}
