using UnityEngine;

/// <summary>
/// Keeps one of the character's animators active: the one whose GameObject has the given name.
/// </summary>
public class AnimatorSwitcher : MonoBehaviour
{
    public Animator[] animators;

    public void SetAnimator(string name)
    {
        foreach (Animator animator in animators)
        {
            animator.gameObject.SetActive(animator.gameObject.name == name);
        }
    }
}
