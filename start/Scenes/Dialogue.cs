// Scene builders: Introduction, ConstructionDialogue, OfficeDialogue and TrailerDialogue, one layout.
// The runner and view sit on "Dialogue" (`click Dialogue.GlobalClick` continues), answers on
// "Answer1".."Answer3" (`click Answer1.Click`), the phone on "Phone" (`click Phone.PlayMovie NAME`,
// `click Phone.BackClick`).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

public static partial class Scenes
{
    /// <summary>Every dialogue file under src/Resources/Dialogue; each scene's runner reads them all.</summary>
    static readonly string[] DialogueFiles = { "Introduction", "Construction", "Operator", "Carpenter", "Laborer", "Mason", "Office", "Trailer" };

    /// <summary>
    /// The four scenes differ only in the background image's name; its placeholder sprite has the
    /// object's own name, so the screen command does not list it.
    /// </summary>
    [Scene("Introduction")] static void Introduction() => DialogueScene("Car");
    [Scene("ConstructionDialogue")] static void ConstructionDialogue() => DialogueScene("Site");
    [Scene("OfficeDialogue")] static void OfficeDialogue() => DialogueScene("Office");
    [Scene("TrailerDialogue")] static void TrailerDialogue() => DialogueScene("Trailer");

    static void DialogueScene(string background)
    {
        // The fader is built before the controller so the controller's Start finds it and fades
        // in.
        Make.Camera();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);
        Make.Image(background, canvas.transform);

        // Initialize looks up SAOLoader with GetComponent on the controller's own object, so the
        // overlay is set up on that object.
        DialogueSceneController controller = Make.Obj("DialogueController").AddComponent<DialogueSceneController>();
        OverlayLoader(controller.gameObject);

        GameObject character = Make.Obj("Character");
        // Only "idle" starts active; SetAnimator("wave"), for example, activates "wave" and
        // deactivates "dialogue" and "idle".
        controller.switcher = character.AddComponent<AnimatorSwitcher>();
        controller.switcher.animators = new[] { "dialogue", "idle", "wave" }
            .Select(n => Make.Obj(n, character.transform, n == "idle").AddComponent<Animator>()).ToArray();

        GameObject dialogue = Make.Obj("Dialogue");
        DialogueRunner runner = dialogue.AddComponent<DialogueRunner>();
        // The runner gets every dialogue file, in the order of DialogueFiles.
        runner.sourceText = DialogueFiles.Select(f => Resources.Load<TextAsset>("Dialogue/" + f)).ToArray();
        controller.dialogueRunner = runner;
        // The value controller gets the scene controller and a debug text on the canvas.
        DialogueValueController values = dialogue.AddComponent<DialogueValueController>();
        values.sceneController = controller;
        values.debugTextView = Make.Text("DebugText", canvas.transform);

        DialogueUIController ui = dialogue.AddComponent<DialogueUIController>();
        ui.sceneController = controller;
        // Both bubbles sit at y 560, the left one at x 320 and the right one at x 960.
        ui.speechBubbleLeft = SpeechBubble("LeftBubble", canvas.transform, 320);
        ui.speechBubbleRight = SpeechBubble("RightBubble", canvas.transform, 960);
        ui.answerBubbles = new DialogueAnswerBubble[3];
        // Three answer buttons start inactive at x 960 and y 300, 200 and 100; Answer1 has index
        // 0, so it selects option 0.
        for (int i = 0; i < 3; i++)
        {
            DialogueAnswerBubble answer = Make.Button("Answer" + (i + 1), canvas.transform, active: false).gameObject.AddComponent<DialogueAnswerBubble>();
            answer.transform.position = new Vector3(960, 300 - 100 * i, 0);
            answer.uiController = ui;
            answer.index = i;
            // The Button's onClick and "click Answer1.Click" both reach the same Click, and so
            // SelectOption.
            answer.GetComponent<Button>().onClick.AddListener(answer.Click);
            answer.text = Make.Text("Answer" + (i + 1) + "Text", answer.transform);
            ui.answerBubbles[i] = answer;
        }
        // The continue label starts transparent, and its clip fades it in over 0.25 seconds.
        ui.continueLabel = Make.Fading(Make.Text("ContinueLabel", canvas.transform, "Tap to continue").gameObject, 0, 0.25f);

        // The phone's clip scales it up from nothing as it opens and back down as it closes.
        GameObject phoneObject = Make.UI("Phone", canvas.transform, 640, 360, 400, 600);
        // While its scale is zero the phone and everything under it fail the screen command's
        // visibility check; the clip below scales each axis from 0 to 1 over 0.5 seconds.
        phoneObject.transform.localScale = Vector3.zero;
        Animation a = Make.Animation(phoneObject, "PhoneOpen", 0.5f);
        foreach (string axis in new[] { "x", "y", "z" }) a.clip.SetCurve("", typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0, 0, 0.5f, 1));
        DialoguePhone phone = phoneObject.AddComponent<DialoguePhone>();
        GameObject movie = Make.Obj("Movie", phoneObject.transform);
        // The movie's renderer starts disabled.
        movie.AddComponent<MeshRenderer>().enabled = false;
        phone.movieControl = movie.AddComponent<MediaPlayerCtrl>();
        Make.Text("Back", phoneObject.transform, "Back");
        GameObject list = Make.UI("MovieList", phoneObject.transform);
        // The movie list's canvas group is the phone's scroll view.
        phone.scrollView = list.AddComponent<CanvasGroup>();
        // The movie buttons, named and labelled by their movies, play them.
        foreach (string name in new[] { "HardHats", "Ladders" })
        {
            // Each button and its label carry the movie's name; foreach gives each listener its
            // own name, so "HardHats" plays HardHats.
            Button b = Make.Button(name, list.transform);
            b.onClick.AddListener(() => phone.PlayMovie(name));
            Make.Text("Label", b.transform, name);
        }
        // The clear mask starts transparent and fades in over 0.25 seconds when its clip plays.
        phone.clearMask = Make.Fading(Make.Image("ClearMask", canvas.transform).gameObject, 0, 0.25f);
        controller.phone = phone;

        controller.prefabLoader = Make.Obj("Models").AddComponent<DialoguePrefabLoader>();
        // A "model|HardHat" command passes "HardHat" to this loader, and HardHat is the only
        // prefab given here.
        controller.prefabLoader.prefabs = new[] { World.Asset(() => Make.Obj("HardHat")) };
    }

    /// <summary>
    /// Each bubble is an inactive image at (x, 560); DialogueSpeechBubble.Show activates it when a
    /// line is typed out.
    /// </summary>
    static DialogueSpeechBubble SpeechBubble(string name, Transform parent, float x)
    {
        DialogueSpeechBubble bubble = Make.Image(name, parent, active: false).gameObject.AddComponent<DialogueSpeechBubble>();
        bubble.transform.position = new Vector3(x, 560, 0);
        // The text child is named after the bubble, e.g. "LeftBubbleText".
        bubble.text = Make.Text(name + "Text", bubble.transform);
        return bubble;
    }
}
