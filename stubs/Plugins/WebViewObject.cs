// Stand-in for the store plug-in's web view (WebViewObject): the called members only. Nothing is
// shown; a loaded address is printed and then reported loaded.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onLoaded;

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        World.Print("[webview] " + url);
        onLoaded?.Invoke(url);
    }

    public void EvaluateJS(string js) { }
    public void SetVisibility(bool v) { }
    public void SetMargins(int left, int top, int right, int bottom) { }
}
