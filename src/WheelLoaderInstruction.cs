/*
 * Shows the instruction panel on start and waits, one frame at a time, until a key or mouse button
 * is pressed. It then hides the panel and makes its canvas group non-interactive. WidgetShowHide
 * and CanvasGroup must be on the same object.
 */
using UnityEngine;
using System.Collections;
using Calnoro.SkillArcade;

public class WheelLoaderInstruction : MonoBehaviour
{

    WidgetShowHide instructionPanel;
    CanvasGroup canvasGroup;
    // Use this for initialization
    void Start()
    {
        instructionPanel = GetComponent<WidgetShowHide>();
        canvasGroup = GetComponent<CanvasGroup>();


        instructionPanel.Show();
        StartCoroutine(Instruction());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Instruction()
    {
        // Input.anyKeyDown is true only on the frame a key or mouse button goes down, so this is
        // polled every frame.
        while (!Input.anyKeyDown)
        {

            yield return null;
        }


        instructionPanel.Hide();
        canvasGroup.interactable = false;
    }

}
