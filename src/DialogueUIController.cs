/*
 * Presents Yarn dialogue with speech bubbles, answer bubbles and a continue label. Lines type out
 * in the current bubble and wait for a tap, which GlobalClick supplies. Options wait until
 * SelectOption invokes the stored chooser. Commands are forwarded to the scene controller and can
 * switch bubble sides. When dialogue ends, the profile's $NextScene chooses between going back and
 * loading a named scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class DialogueUIController : Yarn.Unity.DialogueUIBehaviour
{
    public DialogueSceneController sceneController;
    public DialogueSpeechBubble speechBubbleLeft;
    public DialogueSpeechBubble speechBubbleRight;
    public DialogueAnswerBubble[] answerBubbles;
    public WidgetShowHide continueLabel;

    public string nextScene;

    private DialogueSpeechBubble currentSpeechBubble;
    public bool isContinue;
    private bool isAllowSkip, isRequireContinue;
    Yarn.OptionChooser SetSelectedOption;

    /// <summary>
    /// Seconds a line must be showing before a tap may cut it short.
    /// </summary>
    public const float speechBubbleSkipTime = 1.25f;

    public override IEnumerator RunLine(Line line)
    {
        // Lines use the right bubble until a bubble command picks a side, and that choice lasts
        // for later lines.
        currentSpeechBubble = currentSpeechBubble == null ? speechBubbleRight : currentSpeechBubble;
        sceneController.switcher.SetAnimator("dialogue");
        currentSpeechBubble.Show(line.text);

        float time = 0f;
        while (currentSpeechBubble.isShowing)
        {
            time += Time.deltaTime;
            // Example: a tap 0.5 s in does nothing, while a tap 2 s in interrupts the typing and
            // shows the continue label.
            if (time > speechBubbleSkipTime)
            {
                isAllowSkip = true;
            }
            yield return null;
        }
        // If a skip tap already set isContinue, no label is shown and the wait below ends at once.
        if (!isContinue)
        {
            continueLabel.Show(true);
        }
        // From here a tap sets isContinue, which ends the wait loop below.
        isRequireContinue = true;
        while (!isContinue)
        {
            yield return null;
        }

        // Cleared so the next line starts waiting again.
        isContinue = false;
        continueLabel.Hide(true);
    }

    public override IEnumerator RunOptions(Options optionsCollection, OptionChooser optionChooser)
    {
        continueLabel.Hide(true);
        // Storing the chooser marks the options as open; SelectOption clears it, which ends the
        // wait loop below.
        SetSelectedOption = optionChooser;

        // Only as many options as there are bubbles are shown, one after another. Extra options
        // cannot be picked.
        int count = Mathf.Min(answerBubbles.Length, optionsCollection.options.Count);
        for (int i = 0; i < count; i++)
        {
            yield return StartCoroutine(answerBubbles[i].ShowRoutine(optionsCollection.options[i]));
        }
        while (SetSelectedOption != null)
        {
            yield return null;
        }

        // All bubbles, used or not, hide at once, and the loop below waits for every hide to
        // finish.
        Coroutine[] hides = new Coroutine[answerBubbles.Length];
        for (int i = 0; i < answerBubbles.Length; i++)
        {
            hides[i] = StartCoroutine(answerBubbles[i].HideRoutine());
        }

        foreach (Coroutine hide in hides)
        {
            yield return hide;
        }

        continueLabel.Hide(true);
    }

    public override IEnumerator RunCommand(Command command)
    {
        // Commands are pipe-separated. For example, "bubble|left" gives two parts, both passed on
        // to the scene controller.
        string[] values = command.text.Split('|');
        sceneController.SetCommand(values);

        // A single-part command cannot change the bubble side.
        if (values.Length > 1)
        {
            if (values[0] == "bubble")
            {
                if (values[1] == "left")
                {
                    currentSpeechBubble = speechBubbleLeft;
                }
                else if (values[1] == "right")
                {
                    currentSpeechBubble = speechBubbleRight;
                }
            }
        }

        yield return null;
    }

    public override IEnumerator DialogueStarted()
    {
        return base.DialogueStarted();
    }

    public override IEnumerator DialogueComplete()
    {
        // A missing or empty $NextScene means going back to the previous scene; otherwise its text
        // is taken as the scene name.
        if (!Profile.Get().HasValue("$NextScene") || Profile.Get().GetValue("$NextScene").str == string.Empty)
        {
            sceneController.GoBack(0);
        }
        else
        {
            sceneController.GoToScene(Profile.Get().GetValue("$NextScene").str, 0f);
        }
        return base.DialogueComplete();
    }

    public override IEnumerator NodeComplete(string nextNode)
    {
        return base.NodeComplete(nextNode);
    }

    /// <summary>
    /// Called on any tap. One tap can both skip typing and, if a line is waiting, continue.
    /// </summary>
    public void GlobalClick()
    {
        if (isAllowSkip)
        {
            isAllowSkip = false;
            currentSpeechBubble.Interrupt();
            continueLabel.Show(true);
        }

        // A tap only continues when RunLine has reached its wait; the flag is consumed so one tap
        // continues once.
        if (isRequireContinue)
        {
            isRequireContinue = false;
            isContinue = true;
        }
    }

    /// <summary>
    /// The chooser runs once and is then cleared, so repeated taps are ignored and RunOptions moves
    /// on to hiding.
    /// </summary>
    public void SelectOption(int idx)
    {
        if (SetSelectedOption != null)
        {
            SetSelectedOption(idx);
            SetSelectedOption = null;
        }
    }
}
