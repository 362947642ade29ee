using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One answer bubble. It appears with its option's text; a click picks its index.
/// </summary>
public class DialogueAnswerBubble : MonoBehaviour
{
    public DialogueUIController uiController;
    public int index;
    public Text text;
    public float showTime = 0.15f;

    public IEnumerator ShowRoutine(string option)
    {
        text.text = option;
        gameObject.SetActive(true);
        yield return new WaitForSeconds(showTime);
    }

    public IEnumerator HideRoutine()
    {
        gameObject.SetActive(false);
        yield return null;
    }

    public void Click()
    {
        uiController.SelectOption(index);
    }
}
