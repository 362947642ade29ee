/*
 * Shows the instruction panel on start and checks every frame for any key or mouse press. On a
 * press it hides the panel, plays the parent's alpha tween, stops the panel taking input and
 * starts the first level through CarpenterGameManager.StartLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstructionPanelController : MonoBehaviour
{

    WidgetShowHide instructionPanel;

    CarpenterGameManager carpenterGameManager;

    CanvasGroup canvasGroup;

    public TweenAlpha parent;

    // Use this for initialization
    void Start()
    {
        carpenterGameManager = Camera.main.GetComponent<CarpenterGameManager>();

        instructionPanel = GetComponent<WidgetShowHide>();

        canvasGroup = GetComponent<CanvasGroup>();

        instructionPanel.Show(true);

        StartCoroutine(Instruction());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator Instruction()
    {
        while (!Input.anyKeyDown)
        {
            yield return null;
        }

        instructionPanel.Hide(true);
        parent.PlayForward_FromBeginning();
        canvasGroup.interactable = false;

        carpenterGameManager.StartLevel();
    }
}
