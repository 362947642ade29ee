// Stand-in for the store plug-in's NGUI-style tweens (TweenAlpha, TweenPosition, TweenRotation):
// the called members only. A tween runs its factor from 0 to 1 (or back) over its duration,
// applies the value each frame and raises onFinished at the end.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unlike NGUI's tweener, this one has no delay, no loop or ping-pong style and no easing curve:
/// each play moves the factor linearly once, then stops.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinished = new UnityEvent();
    protected float factor;
    bool playing, forward = true;
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Play(bool forward) { this.forward = forward; playing = true; if (duration <= 0) Step(1); }
    public void ResetToBeginning() { factor = forward ? 0 : 1; Apply(factor); }
    public void PlayForward_FromBeginning() { factor = 0; Apply(0); PlayForward(); }
    public void PlayReverse_FromBeginning() { factor = 1; Apply(1); PlayReverse(); }

    void Update() { if (playing) Step(Time.deltaTime / Mathf.Max(duration, 1e-4f)); }

    void Step(float d)
    {
        factor = Mathf.Clamp01(factor + (forward ? d : -d));
        Apply(factor);
        if (factor == (forward ? 1 : 0)) { playing = false; onFinished.Invoke(); }
    }

    protected abstract void Apply(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 0, to = 1;
    public float value
    {
        get
        {
            if (GetComponent<CanvasGroup>() is CanvasGroup g) return g.alpha;
            return GetComponent<Graphic>() is Graphic gr ? gr.color.a : 1;
        }
        set
        {
            if (GetComponent<CanvasGroup>() is CanvasGroup g) g.alpha = value;
            else if (GetComponent<Graphic>() is Graphic gr) gr.color = new Color(gr.color.r, gr.color.g, gr.color.b, value);
        }
    }
    protected override void Apply(float f) => value = Mathf.Lerp(from, to, f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get => worldSpace ? transform.position : transform.localPosition;
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void Apply(float f) => value = Vector3.Lerp(from, to, f);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }
    protected override void Apply(float f) => value = Quaternion.Euler(Vector3.Lerp(from, to, f));
}
