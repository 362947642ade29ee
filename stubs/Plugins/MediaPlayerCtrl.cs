// Stand-in for the store plug-in's movie player (MediaPlayerCtrl): the called members only. A
// loaded movie reports its first frame at the next frame; a played one prints its name and ends
// after movieLength seconds.
using System.Collections;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoFirstFrameReady();
    public delegate void VideoEnd();
    public event VideoFirstFrameReady OnVideoFirstFrameReady;
    public event VideoEnd OnEnd;
    public float movieLength = 3f;
    public string movie;

    public void Load(string name)
    {
        StopAllCoroutines();
        movie = name;
        StartCoroutine(Ready());
    }

    IEnumerator Ready()
    {
        yield return null;
        OnVideoFirstFrameReady?.Invoke();
    }

    public void Play()
    {
        World.Print("[movie] " + movie);
        StartCoroutine(End());
    }

    IEnumerator End()
    {
        yield return new WaitForSeconds(movieLength);
        OnEnd?.Invoke();
    }

    public void Stop() => StopAllCoroutines();
}
