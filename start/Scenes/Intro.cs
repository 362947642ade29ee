// Scene builders: NonInteractiveIntroduction, the car ride (IntroTransition_01), the drone flight
// (IntroTransition_02, where the introduction dialogue's $NextScene leads) and OfficeTransition.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The controller sits on the camera, and the intro image swaps between three placeholder
    /// sprites.
    /// </summary>
    [Scene("NonInteractiveIntroduction")]
    static void NonInteractiveIntroduction()
    {
        // SwapImages finds the controller on Camera.main.
        Make.Camera().gameObject.AddComponent<NonInteractiveIntroductionController>();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);

        // SwapImages gets the sprites Intro1, Intro2 and Intro3, in that order.
        SwapImages swap = Make.Image("IntroImage", canvas.transform).gameObject.AddComponent<SwapImages>();
        swap.introImages = new[] { Make.Sprite("Intro1"), Make.Sprite("Intro2"), Make.Sprite("Intro3") };
        // The fade mask starts opaque at alpha 1; its clip runs alpha from 0 to 1 over 0.5
        // seconds.
        swap.fadeMask = Make.Fading(Make.Image("FadeMask", canvas.transform).gameObject, 1);

        // The speech bubble starts inactive, with Jackie's lines typed into JackieText.
        swap.speechBubble = Make.Image("SpeechBubble", canvas.transform, active: false).gameObject.AddComponent<DialogueSpeechBubble>();
        swap.speechBubble.text = Make.Text("JackieText", swap.speechBubble.transform);
        swap.jackieText = new[]
        {
            "Hi, I'm Jackie. Welcome to the construction site!",
            "Let's take a ride and meet the crew."
        };

        // Both continue texts start transparent, and ContinueText also starts inactive.
        swap.continueLabel = Make.Fading(Make.Text("ContinueLabel", canvas.transform, "Press any key to continue").gameObject, 0);
        swap.continueText = Make.Fading(Make.Text("ContinueText", canvas.transform, "Continue", active: false).gameObject, 0);
    }

    /// <summary>
    /// Each transition scene holds only a camera carrying its controller, the fader and one named
    /// placeholder object.
    /// </summary>
    [Scene("IntroTransition_01")]
    static void IntroTransition_01()
    {
        Make.Camera().gameObject.AddComponent<CarSceneController>();
        Make.Fader();
        Make.Obj("Car");
    }

    [Scene("IntroTransition_02")]
    static void IntroTransition_02()
    {
        Make.Camera().gameObject.AddComponent<DroneSceneController>();
        Make.Fader();
        Make.Obj("Drone");
    }

    [Scene("OfficeTransition")]
    static void OfficeTransition()
    {
        Make.Camera().gameObject.AddComponent<OfficeTransitionController>();
        Make.Fader();
        Make.Obj("Office");
    }
}
