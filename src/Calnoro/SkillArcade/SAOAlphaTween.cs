/*
 * Fades a CanvasGroup between startAlpha and endAlpha over duration seconds, shaped by curve.
 * Every Show or Hide that starts a fade first stops this component's coroutines, so at most one
 * fade runs at a time. isShowing and isHiding let a repeated request be ignored and a running fade
 * be reversed. When idle, an alpha of 0.5 is the line between shown and hidden. With affectClick
 * set, the group accepts input from the start of a show until the end of a hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Calnoro.SkillArcade
{
    [RequireComponent(typeof(CanvasGroup))]
    public class SAOAlphaTween : MonoBehaviour
    {
        public float endAlpha = 1.0f;
        public float startAlpha = 0.0f;
        public float duration = 0.25f;
        public AnimationCurve curve = new AnimationCurve();
        public bool affectClick;
        
        private bool isShowing;
        private bool isHiding;

        public virtual void Show()
        {
            if (isShowing)
            {
                return;
            }
            else if (isHiding)
            {
                // Reversing restarts the show from its beginning rather than from the current
                // alpha.
                StopAllCoroutines();
                isHiding = false;
                StartCoroutine(ShowRoutine());
            }
            else if (GetComponent<CanvasGroup>().alpha < 0.5f)
            {
                // Reached only when idle with alpha below 0.5. At or above 0.5 the group counts as
                // shown and Show does nothing, whatever startAlpha and endAlpha are.
                StopAllCoroutines();
                StartCoroutine(ShowRoutine());
            }
        }

        public virtual void Hide()
        {
            if (isShowing)
            {
                StopAllCoroutines();
                isShowing = false;
                StartCoroutine(HideRoutine());
            }
            else if (!isHiding)
            {
                // The mirror of Show: when idle, an alpha at or below 0.5 counts as already
                // hidden.
                if (GetComponent<CanvasGroup>().alpha > 0.5f)
                {
                    StopAllCoroutines();
                    StartCoroutine(HideRoutine());
                }
            }
        }

        private IEnumerator ShowRoutine()
        {
            isShowing = true;
            if (affectClick)
            {
                // Input is enabled before the fade begins, so the group responds while it is still
                // appearing.
                GetComponent<CanvasGroup>().interactable = true;
                GetComponent<CanvasGroup>().blocksRaycasts = true;
            }

            float time = 0;

            while (time < duration)
            {
                // For example, with startAlpha 0, endAlpha 1 and duration 0.25, at time 0.1 the
                // alpha is curve(0.4).
                GetComponent<CanvasGroup>().alpha = startAlpha + (endAlpha - startAlpha) * curve.Evaluate(time/duration);

                time += Time.deltaTime;

                yield return null;
            }

            // The last frame can stop short of the full duration, so the end value is set
            // directly. A duration of 0 skips the loop and snaps at once.
            GetComponent<CanvasGroup>().alpha = endAlpha;
            isShowing = false;
        }

        private IEnumerator HideRoutine()
        {
            isHiding = true;

            float time = 0;

            while (time < duration)
            {
                // Plays the show curve backwards: at time 0.1 of 0.25 this uses curve(0.6), so the
                // hide mirrors the show.
                GetComponent<CanvasGroup>().alpha = startAlpha + (endAlpha - startAlpha) * curve.Evaluate(1 - (time / duration));

                time += Time.deltaTime;

                yield return null;
            }

            // Input is disabled only here, after the fade completes; a hide that is reversed
            // midway leaves it enabled.
            GetComponent<CanvasGroup>().alpha = startAlpha;
            if (affectClick)
            {
                GetComponent<CanvasGroup>().interactable = false;
                GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
            isHiding = false;
        }
    }
}
