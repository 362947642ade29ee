/*
 * Wraps one native web view that sits under a header. Start creates and initialises it hidden,
 * then each open method sets the top margin, marks the view active, shows a loading icon and loads
 * the URL. When loading finishes, the load callback hides the icons and shows the page. isActive
 * is the state they share: the close methods clear it and hide the view, and a page that finishes
 * loading while it is false stays hidden. Start must run before any open call, because
 * webViewObject is created there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOWebView : MonoBehaviour {
    public string Url;
    public SAOAlphaTween container;
    public SAOAlphaTween loadingIcon;
    public SAOAlphaTween withoutContainerLoadingIcon;
    public Image header;
    public Image withoutContainerHeader;
    public Text titleLabel;
    public bool isActive;
    private WebViewObject webViewObject;
    
    IEnumerator Start() {
      // The view object is created only once and kept across scene loads.
      if (webViewObject == null) {
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        DontDestroyOnLoad(webViewObject);
      }
      
      webViewObject.Init(
        cb: (msg) => {
          Debug.Log(string.Format("CallFromJS[{0}]", msg));
        },
        transparent: false,
        ua: string.Empty,
        err: (msg) => {
          Debug.Log(string.Format("CallOnError[{0}]", msg));
        },
        ld: (msg) => {
          Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
          
          // After each load the page sends its user agent back through Unity.call, which the cb
          // handler logs.
          webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
          
          // If the view was closed while the page was loading, the finished page stays hidden.
          if (isActive == false) {
            webViewObject.SetVisibility(false);
          }
          else {
            loadingIcon.Hide();
            withoutContainerLoadingIcon.Hide();
            
            webViewObject.SetVisibility(true);
          }
        },
        enableWKWebView: true);

      // The top margin is the header height in screen pixels: a 60-unit header at scale factor 2
      // leaves 120 pixels. This needs a Canvas on the same object.
      webViewObject.SetMargins(0, (int)(header.rectTransform.rect.height * GetComponent<Canvas>().scaleFactor), 0, 0);
      // Stays hidden until an open call's page finishes loading.
      webViewObject.SetVisibility(false);

      yield break;
    }

    /// <summary>
    /// Uses the alternate header's height for the margin and only the alternate loading icon. It
    /// leaves the container and screen orientation as they are.
    /// </summary>
    public void OpenUrlWithoutContainer(string url) {
      webViewObject.SetMargins(0, (int)(withoutContainerHeader.rectTransform.rect.height * GetComponent<Canvas>().scaleFactor), 0, 0);
      
      if (isActive == true) {
        StopAllCoroutines();
      }
      
      isActive = true;
      
      Url = url;
      
      withoutContainerLoadingIcon.Show();
      
      // Only spaces are escaped, so "a b" becomes "a%20b"; other characters pass through
      // unchanged.
      webViewObject.LoadURL(Url.Replace(" ", "%20"));
    }

    public void OpenUrl(string url) {
      webViewObject.SetMargins(0, (int)(header.rectTransform.rect.height * GetComponent<Canvas>().scaleFactor), 0, 0);
      
      if (isActive == true) {
        StopAllCoroutines();
      }
      
      // Allows every orientation while the page is open; CloseButtonClick sets landscape left
      // again.
      Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
      
      Screen.orientation = ScreenOrientation.AutoRotation;
      
      isActive = true;
      
      titleLabel.text = string.Empty;

      container.Show();
      loadingIcon.Show();

      Url = url;

      webViewObject.LoadURL(Url.Replace(" ", "%20"));
    }

    /// <summary>
    /// Works the same as OpenUrl(url), but puts the given title in the label instead of clearing
    /// it.
    /// </summary>
    public void OpenUrl(string url, string title) {
      webViewObject.SetMargins(0, (int)(header.rectTransform.rect.height * GetComponent<Canvas>().scaleFactor), 0, 0);
      
      if (isActive == true) {
        StopAllCoroutines();
      }

      Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;

      Screen.orientation = ScreenOrientation.AutoRotation;
      
      isActive = true;
      
      titleLabel.text = title;

      container.Show();
      loadingIcon.Show();

      Url = url;

      webViewObject.LoadURL(Url.Replace(" ", "%20"));
    }

    public void CloseButtonClick() {
      // Does nothing when no page is active, so repeated calls have no effect.
      if (isActive) {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        
        StopAllCoroutines();
        webViewObject.SetVisibility(false);

        container.Hide();

        isActive = false;
      }
    }

    /// <summary>
    /// Unlike CloseButtonClick, this hides only the alternate loading icon and changes neither the
    /// container nor the orientation.
    /// </summary>
    public void CloseWithoutContainer() {
      if (isActive) {
        StopAllCoroutines();
        
        webViewObject.SetVisibility(false);

        withoutContainerLoadingIcon.Hide();
        
        isActive = false;
      }
    }
  }
}
