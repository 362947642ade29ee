/*
 * Counts down one of two phases and reacts at zero. StartTimer sets the duration, fills the radial
 * image and launches StartCountdown. That coroutine lowers time by each frame's delta and sets the
 * fill to the fraction left. The current field picks the behaviour. A plan timer slides the
 * blueprint in and locks the rotate buttons at the start, then plays its alpha tween and unlocks
 * them at the end. A default timer asks CarpenterGameManager to score when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{

    public Image fillImage;
    public float timeAmount = 3f;
    public float time;

    public TweenAlpha tweenAlpha;

    public Countdown current;

    public bool timerFinished;

    public CarpenterGameManager carpenterGameManager;

    public bool isPaused;

    public Button left;
    public Button right;

    Coroutine timerRoutine;

    public void SetButtonsInteractable(bool isInteractable)
    {
        left.interactable = right.interactable = isInteractable;
    }

    // Use this for initialization
    void Start()
    {
        carpenterGameManager = Camera.main.GetComponent<CarpenterGameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartTimer(float value)
    {
        timerFinished = false;

        timeAmount = value;
        time = timeAmount;

        fillImage.fillAmount = 1;

        if (current == Countdown.plan)
        {
            carpenterGameManager.PlayPlanTweenPosition();
            SetButtonsInteractable(false);
        }

        timerRoutine = StartCoroutine(StartCountdown());
    }

    public void StopTimer()
    {
        StopCoroutine(timerRoutine);
    }

    public IEnumerator StartCountdown()
    {
        time = timeAmount;

        while (time > 0)
        {
            time -= Time.deltaTime;
            // For radial fill
            fillImage.fillAmount = time / timeAmount;

            yield return null;
        }

        timerFinished = true;

        if (current == Countdown.plan)
        {
            PlayTweenForward();
            SetButtonsInteractable(true);
        }
        else if (current == Countdown.@default)
        {
            carpenterGameManager.SetScore();
            SetButtonsInteractable(false);
        }
    }

    public void PlayTweenForward()
    {
        tweenAlpha.PlayForward_FromBeginning();
    }

    public void PlayTweenReverse()
    {
        tweenAlpha.PlayReverse_FromBeginning();
    }
}
