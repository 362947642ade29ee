/*
 * Fades a credits panel in and out through its TweenAlpha, and separately switches the panel's
 * GameObject on or off; Start switches it off.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
    public TweenAlpha creditPanel;

	void Start () {
        TurnOffCredits();
	}
	
	void Update () {
		
	}

    public void HideCredits()
    {
        creditPanel.PlayReverse_FromBeginning();
    }

    public void ShowCredits()
    {
        creditPanel.PlayForward_FromBeginning();
    }

    public void TurnOffCredits()
    {
        creditPanel.gameObject.SetActive(false);
    }

    public void TurnOnCredits()
    {
        creditPanel.gameObject.SetActive(true);
    }
}
