/*
 * Controls a phone-shaped pop-up that can play a video. Show and Hide play one Animation clip
 * forward or backward together with a mask. PlayMovie loads a video, and the player's ready and
 * end events toggle playback state. Once showing for a second, a touch outside the phone closes
 * it, or stops the video if one is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class DialoguePhone : MonoBehaviour
{
    public bool isPlaying;
    private bool canClose;

    public MediaPlayerCtrl movieControl;
    public CanvasGroup scrollView;
    public WidgetShowHide clearMask;

    /// <summary>
    /// Handlers are added on enable and removed on disable as a pair, so toggling the object never
    /// registers them twice.
    /// </summary>
    private void OnEnable()
    {
        movieControl.OnVideoFirstFrameReady += MovieReady;
        movieControl.OnEnd += MovieFinish;
    }

    private void OnDisable()
    {
        movieControl.OnVideoFirstFrameReady -= MovieReady;
        movieControl.OnEnd -= MovieFinish;
    }

    /// <summary>
    /// The argument is not used; this only shows the phone.
    /// </summary>
    public void Initialize(string value)
    {
        Show();
    }

    public void Show()
    {
        // Stops a pending PlayRoutine so it cannot show the video renderer during the transition.
        StopAllCoroutines();

        clearMask.Show(true);

        // Speed 1 from time 0 plays the clip forward from its start, even if a reversed play was
        // under way.
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;

        GetComponent<Animation>().Play();

        // Hands Task.DeferredCall a 1-second delay and a callback that allows outside touches to
        // close the phone, so the opening touch cannot close it.
        Task.DeferredCall(1f, () => canClose = true);
    }

    public void Hide()
    {
        StopAllCoroutines();

        // Speed -1 starting at the clip's length plays the same clip backward, undoing Show.
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = -1;
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = GetComponent<Animation>()[GetComponent<Animation>().clip.name].length;

        GetComponent<Animation>().Play();

        clearMask.Hide(true);

        // Outside touches are ignored again at once, before the closing animation ends.
        canClose = false;
    }

    public void BackClick()
    {
        // While a video plays, back only stops it and restores the list; a second back then hides
        // the phone.
        if (isPlaying)
        {
            StopAllCoroutines();
            movieControl.Stop();
            MovieFinish();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// The list stops taking input and the renderer stays hidden until the loaded video reports its
    /// first frame.
    /// </summary>
    public void PlayMovie(string movie)
    {
        scrollView.interactable = false;
        movieControl.GetComponent<MeshRenderer>().enabled = false;
        movieControl.Load(movie);
    }

    /// <summary>
    /// Runs on the player's first-frame event and starts playback, replacing any earlier play
    /// coroutine.
    /// </summary>
    private void MovieReady()
    {
        StopAllCoroutines();
        StartCoroutine(PlayRoutine());
    }

    private void MovieFinish()
    {
        movieControl.GetComponent<MeshRenderer>().enabled = false;
        scrollView.interactable = true;
        isPlaying = false;
    }

    /// <summary>
    /// isPlaying turns true before Play, so BackClick already treats the video as playing during
    /// this frame.
    /// </summary>
    private IEnumerator PlayRoutine()
    {
        isPlaying = true;

        movieControl.Play();

        // The renderer is shown only after the frame ends, one frame after Play was called.
        yield return new WaitForEndOfFrame();

        movieControl.GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Only the first touch is tested, in the frame it begins, against the phone's rect as seen by
    /// Camera.main.
    /// </summary>
    public void HideIfClickedOutside(GameObject phone)
    {
        //Check if a touch begins and pop-up video is visible
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && clearMask.isShow)
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint(phone.GetComponent<RectTransform>(), Input.GetTouch(0).position, Camera.main))
            {
                BackClick();
            }
        }
    }

    void Update()
    {
        // Outside touches are checked only after Show's deferred callback has run and before Hide
        // resets the flag.
        if (canClose)
        {
            HideIfClickedOutside(gameObject);
        }
    }
}
