/*
 * Drives an Animator integer parameter: 1 shows, 2 hides and 0 resets. The value goes to
 * "IsEmailShow" when isEmailChickenbox is set, and to "IsShow" otherwise.
 */
using UnityEngine;

namespace Calnoro.SkillArcade
{
    [RequireComponent(typeof(Animator))]
    public class SAOAnimatorShowHide : MonoBehaviour
    {
        public bool isEmailChickenbox;

        public SAOAnimatorShowHide()
        {

        }

        public virtual void Show()
        {
            GetComponent<Animator>().SetInteger(isEmailChickenbox ? "IsEmailShow" : "IsShow", 1);
        }

        public virtual void Hide()
        {
            GetComponent<Animator>().SetInteger(isEmailChickenbox ? "IsEmailShow" : "IsShow", 2);
        }

        /// <summary>
        /// Unity's editor also calls a MonoBehaviour method named Reset when the component is added
        /// or reset in the Inspector.
        /// </summary>
        public virtual void Reset()
        {
            GetComponent<Animator>().SetInteger(isEmailChickenbox ? "IsEmailShow" : "IsShow", 0);
        }
    }
}
