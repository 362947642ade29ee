/*
 * Shows and hides a UI element by playing its Animation clip forward or in reverse on a
 * CanvasGroup. Each call cancels the transition still running, and isShow changes at once rather
 * than when the animation ends. Optionally, interaction and raycast blocking are turned on after
 * showing finishes and off before hiding starts, so the element takes no input mid-transition.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Animation))]
public class WidgetShowHide : MonoBehaviour
{
    public bool affectInteractable;
    public bool affectBlocksRaycast;
    public bool isShow;

    // Use this for initialization
    void Start()
    {
        // The starting state is taken from alpha, so above 0.5 counts as shown.
        isShow = GetComponent<CanvasGroup>().alpha > 0.5f;
    }

    public void Show(bool animate = true)
    {
        StopAllCoroutines();
        StartCoroutine(ShowRoutine(animate));
        isShow = true;
    }

    public void Hide(bool animate = true)
    {
        StopAllCoroutines();
        StartCoroutine(HideRoutine(animate));
        isShow = false;
    }

    public IEnumerator ShowRoutine(bool animate = true)
    {
        // The clip is skipped when animate is false or the element is already fully opaque, and
        // alpha is then set straight to 1.
        if (animate && GetComponent<CanvasGroup>().alpha < 1)
        {
            GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
            GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
            GetComponent<Animation>().Play();

            // Waits for the clip to finish, so input is enabled only once the element is fully
            // shown.
            while(GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }

        if (affectInteractable)
        {
            GetComponent<CanvasGroup>().interactable = true;
        }
        if (affectBlocksRaycast)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    public IEnumerator HideRoutine(bool animate = true)
    {
        if (affectInteractable)
        {
            GetComponent<CanvasGroup>().interactable = false;
        }

        if (affectBlocksRaycast)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        if (animate && GetComponent<CanvasGroup>().alpha > 0)
        {
            // Starting at the clip's end and playing at speed -1 runs the show animation in
            // reverse.
            GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = GetComponent<Animation>()[GetComponent<Animation>().clip.name].length;
            GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = -1;
            GetComponent<Animation>().Play();

            while (GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }
        }
        else
        {
            // With no animation, or when alpha is already 0, the element is made transparent at
            // once.
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }
}
