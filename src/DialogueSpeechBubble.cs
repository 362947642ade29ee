using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speech bubble that types its text out. isShowing stays true until the whole text is shown;
/// Interrupt shows the rest at once.
/// </summary>
public class DialogueSpeechBubble : MonoBehaviour
{
    public Text text;
    public float characterTime = 0.03f;
    public bool isShowing;

    private string fullText = string.Empty;

    public void Show(string line)
    {
        gameObject.SetActive(true);
        fullText = line;
        StopAllCoroutines();
        StartCoroutine(TypeRoutine());
    }

    public void Interrupt()
    {
        StopAllCoroutines();
        text.text = fullText;
        isShowing = false;
    }

    public void Hide()
    {
        StopAllCoroutines();
        isShowing = false;
        gameObject.SetActive(false);
    }

    private IEnumerator TypeRoutine()
    {
        isShowing = true;
        for (int i = 1; i <= fullText.Length; i++)
        {
            text.text = fullText.Substring(0, i);
            yield return new WaitForSeconds(characterTime);
        }
        isShowing = false;
    }
}
