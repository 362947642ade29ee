/*
 * Fades a full-screen RawImage through a TweenAlpha and can show a staged level title while fading
 * in. The image blocks raycasts while black, and fading in releases that after a short delay.
 * Fading in or out also reverses the three title tweens when they are assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeController : MonoBehaviour
{
    public TweenAlpha tweenAlpha;
    public RawImage faderImage;

    public Text levelNumberText, levelNameText;

    public TweenAlpha levelNumberTween;
    public TweenAlpha levelNameTween;
    public TweenAlpha levelLineTween;

    void Start ()
    {
        // Replaces any inspector value with this object's own TweenAlpha.
        tweenAlpha = GetComponent<TweenAlpha>();
    }

    public void SetToBlack()
    {
        // A 0.01 s forward play gives a near-instant cut to black.
        tweenAlpha.duration = 0.01f;
        tweenAlpha.PlayForward();
    }

    public void FadeToBlack(float _duration)
    {
        // Input is blocked before the fade starts, starting from value 0.
        GetComponent<RawImage>().raycastTarget = true;
        tweenAlpha.value = 0;
        fade(true, _duration);
    }

    public void FadeIn(float _duration)
    {
        if (levelNumberText != null)
        {
            levelNumberText.text = string.Empty;
        }
        if (levelNameText != null)
        {
            levelNameText.text = string.Empty;
        }
        // Starts from value 1 and plays in reverse over the given duration.
        tweenAlpha.value = 1;
        fade(false, _duration);

        // Raycasts are released 0.1 s later through Task.DeferredCall, not when the fade ends.
        Task.DeferredCall(0.1f, () => GetComponent<RawImage>().raycastTarget = false);
    }

    /// <summary>
    /// Needs all three title tweens and both texts assigned; no null checks are made here.
    /// </summary>
    public void FadeInLevelStuff(float _duration, string number, string name)
    {
        levelNumberText.text = number;
        levelNameText.text = name;
        tweenAlpha.value = 1;

        StartCoroutine(tweenLevelStuff(_duration));
    }

    private void fade(bool forward, float _duration)
    {
        tweenAlpha.duration = _duration;
        if (forward)
        {
            tweenAlpha.PlayForward();
        }
        else
        {
            tweenAlpha.PlayReverse();
        }
        // Each title tween is reversed only if assigned, so scenes without a title can still fade.
        if (levelNumberTween != null)
        {
            levelNumberTween.PlayReverse();
        }
        if (levelLineTween != null)
        {
            levelLineTween.PlayReverse();
        }
        if (levelNameTween != null)
        {
            levelNameTween.PlayReverse();
        }
    }

    /// <summary>
    /// Reveals the title in stages and then fades in the scene.
    /// </summary>
    private IEnumerator tweenLevelStuff(float _duration)
    {
        levelNumberTween.ResetToBeginning();
        levelLineTween.ResetToBeginning();
        levelNameTween.ResetToBeginning();

        // Cumulative timing: number at 0.3 s, line at 0.8 s, name at 1.3 s, then all reverse at
        // 3.1 s.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealSeconds(0.3f));

        levelNumberTween.PlayForward();

        yield return StartCoroutine(CoroutineUtilities.WaitForRealSeconds(0.5f));

        levelLineTween.PlayForward();

        yield return StartCoroutine(CoroutineUtilities.WaitForRealSeconds(0.5f));

        levelNameTween.PlayForward();

        // Keeps the full title on screen for 1.8 s.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealSeconds(1.8f));

        levelNumberTween.PlayReverse();
        levelLineTween.PlayReverse();
        levelNameTween.PlayReverse();
        // fade reverses the title tweens again, which they are already doing.
        fade(false, _duration);

        Task.DeferredCall(0.2f, () => GetComponent<RawImage>().raycastTarget = false);
    }
}
