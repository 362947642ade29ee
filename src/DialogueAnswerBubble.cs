using System.Collections;
using UnityEngine;

// Placeholder until the dialogue scenes are written (their own issue).
public class DialogueAnswerBubble : MonoBehaviour
{
    public IEnumerator ShowRoutine(string option) { yield return null; }
    public IEnumerator HideRoutine() { yield return null; }
}
