// Builders' helpers for the start program's scenes: objects, UI pieces and blank placeholder art.
using UnityEngine;
using UnityEngine.UI;

public static class Make
{
    /// <summary>A plain object, under a parent when one is given.</summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>A UI object: a rectangle of w by h screen pixels around (x, y).</summary>
    public static GameObject UI(string name, Transform parent = null, float x = 640, float y = 360, float w = 100, float h = 100, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        ((RectTransform)g.transform).sizeDelta = new Vector2(w, h);
        g.transform.position = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = UI(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        Image i = UI(name, parent, active: active).AddComponent<Image>();
        i.sprite = Sprite(name);
        return i;
    }

    public static Button Button(string name, Transform parent, bool active = true)
    {
        GameObject g = UI(name, parent, active: active);
        g.AddComponent<Image>();
        return g.AddComponent<Button>();
    }

    /// <summary>An Animation with one clip of the given length.</summary>
    public static Animation Animation(GameObject g, string clip = "Show", float length = 0.5f)
    {
        Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
        a.clip = new AnimationClip(clip, length);
        return a;
    }

    /// <summary>A WidgetShowHide whose clip fades its canvas group in over length seconds, starting at alpha.</summary>
    public static WidgetShowHide Fading(GameObject g, float alpha, float length = 0.5f)
    {
        WidgetShowHide w = g.AddComponent<WidgetShowHide>();
        g.GetComponent<CanvasGroup>().alpha = alpha;
        Animation(g, "Fade", length).clip.SetCurve("", typeof(CanvasGroup), "alpha", AnimationCurve.Linear(0, 0, length, 1));
        return w;
    }

    /// <summary>The full-screen fader the scene controllers fade out and in: its tween darkens or clears the raw image, which blocks clicks while dark.</summary>
    public static void Fader()
    {
        GameObject g = UI("Fader", null, w: 1280, h: 720);
        FadeController f = g.AddComponent<FadeController>();
        f.faderImage = g.AddComponent<RawImage>();
        f.faderImage.color = Color.black;
        f.tweenAlpha = g.AddComponent<TweenAlpha>();
        // It starts dark, its tween at the end, so FadeIn plays the tween back to clear.
        f.tweenAlpha.duration = 0;
        f.tweenAlpha.PlayForward();
    }

    /// <summary>Missing art: a blank placeholder sprite.</summary>
    public static Sprite Sprite(string name)
    {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// <summary>The "Main Camera", at (x, y, z) looking along +z.</summary>
    public static Camera Camera(float x = 0, float y = 0, float z = -10)
    {
        GameObject g = Obj("Main Camera");
        g.tag = "MainCamera";
        g.transform.position = new Vector3(x, y, z);
        return g.AddComponent<Camera>();
    }
}
