/*
 * Opens a given URL with Application.OpenURL, for use from UI events.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenURL : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }
}
