// Stand-in for the store plug-in's web view (WebViewObject): the called members only. Nothing is
// shown; a loaded address is printed and then reported loaded.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onLoaded, onMessage, onError;
    public bool visible;
    public int left, top, right, bottom;
    public string url;

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        onMessage = cb; onError = err; onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        this.url = url;
        World.Print("[webview] " + url);
        onLoaded?.Invoke(url);
    }

    public void EvaluateJS(string js) { }
    public void SetVisibility(bool v) => visible = v;
    public bool GetVisibility() => visible;
    public void SetMargins(int left, int top, int right, int bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
}
