/*
 * Plays the opening slideshow. ChangeImage steps through introImages, waiting for a key press
 * between slides, and on the last slide starts ShowText, which plays each jackieText line in
 * speechBubble. When the lines end, ShowText hands over to the controller's InitializeRoutine.
 * Update turns any key press into the playerInput flag, which ShowText reads and clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SwapImages : MonoBehaviour
{
    public NonInteractiveIntroductionController controller;
    public Sprite[] introImages;
    public WidgetShowHide fadeMask;
    public DialogueSpeechBubble speechBubble;
    public string[] jackieText;
    public WidgetShowHide continueLabel;
    public WidgetShowHide continueText;
    private bool playerInput = false;

    void Start()
    {
        StartCoroutine(ChangeImage());
        // The controller is found after ChangeImage starts and is used only once ShowText
        // finishes.
        controller = Camera.main.GetComponent<NonInteractiveIntroductionController>();
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            playerInput = true;
        }
    }

    public IEnumerator ChangeImage()
    {
        for ( int i=0; i<introImages.Length; ++i )
        {
            GetComponent<Image>().sprite = introImages[i];

            if ( i == (introImages.Length-1) )
            {
                continueLabel.GetComponent<Text>().enabled = false;
                StartCoroutine(ShowText());
            }
            

            fadeMask.Hide(true);
            yield return new WaitForSeconds(2f);

            // The last slide relies on the prompt from ShowText instead of the continue label, and
            // skips the fade after the key press so its image stays up.
            if( i != (introImages.Length-1) ) continueLabel.Show(true);

            // Input.anyKeyDown is read directly, so this wait does not depend on the playerInput
            // flag.
            while(!Input.anyKeyDown)
            {
                yield return null;
            }
            
            continueLabel.Hide(true);
            if ( i != (introImages.Length-1) ) fadeMask.Show(true);
            
            yield return new WaitForSeconds(0.75f);
        }
    }

    public IEnumerator ShowText()
    {
        continueText.gameObject.SetActive(true);

        for ( int i=0; i<jackieText.Length; ++i )
        {
            speechBubble.Show(jackieText[i]);
            playerInput = false;
            // A press during the speech interrupts it; a second press is then needed to move on.
            while( speechBubble.isShowing )
            {
                if( playerInput )
                {
                    speechBubble.Interrupt();
                    playerInput = false;
                }

                yield return null;
            }

            continueText.Show(true);
            playerInput = false;
            while(!playerInput)
            {
                yield return null;
            }
            playerInput = false;

            speechBubble.Hide();
            continueText.Hide(true);
        }
        StartCoroutine( controller.InitializeRoutine() );
    }
}
