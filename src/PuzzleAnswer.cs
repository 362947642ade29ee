/*
 * Holds one answer button's label and whether choosing it counts as correct.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleAnswer : MonoBehaviour
{
    public Text text;
    public bool isCorrect;

	public void Initialize(string text, bool isCorrect)
    {
        this.text.text = text;
        this.isCorrect = isCorrect;
    }
}
