// Scene builders: the answer mini-games. The controller sits on "<Scene>Controller", each answer
// button calls its ButtonClick with the button's letter: `click CalculateSideController.ButtonClick A`.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Boot registers this method under the attribute's name, so that name is the key the scene is
    /// built and loaded by.
    /// </summary>
    [Scene("CalculateSide")]
    static void CalculateSide() => AnswerGame<CalculateSideController>("CalculateSide", "How long is the missing side?", (c, l) => c.ButtonClick(l), "A", "B", "C");

    [Scene("CorrectOrder")]
    static void CorrectOrder() => AnswerGame<CorrectOrderController>("CorrectOrder", "Which order is correct?", (c, l) => c.ButtonClick(l), "A", "B", "C");

    [Scene("OilTypeManual")]
    static void OilTypeManual() => AnswerGame<OilTypeManualController>("OilTypeManual", "Which oil does the manual name?", (c, l) => c.ButtonClick(l), "A", "B", "C");

    [Scene("LevelReading")]
    static void LevelReading() => AnswerGame<LevelReadingController>("LevelReading", "What does the level show?", (c, l) => c.ButtonClick(l), "A", "B", "C");

    [Scene("LevelReadingRepeat")]
    static void LevelReadingRepeat() => AnswerGame<LevelReadingRepeatController>("LevelReadingRepeat", "What does the level show?", (c, l) => c.ButtonClick(l), "A", "B", "C");

    /// <summary>
    /// The ruler games offer only A and B, so these scenes have no AnswerC button.
    /// </summary>
    [Scene("ReadingARuler")]
    static void ReadingARuler() => AnswerGame<ReadingARulerController>("ReadingARuler", "What does the ruler read?", (c, l) => c.ButtonClick(l), "A", "B");

    [Scene("ReadingARulerRepeat")]
    static void ReadingARulerRepeat() => AnswerGame<ReadingARulerRepeatController>("ReadingARulerRepeat", "What does the ruler read?", (c, l) => c.ButtonClick(l), "A", "B");

    /// <summary>The controller, the question and a button per answer letter, wired to ButtonClick.</summary>
    static void AnswerGame<T>(string scene, string question, System.Action<T, string> click, params string[] letters) where T : BaseSceneController
    {
        // The fader must exist before the controller's Start runs, because
        // BaseSceneController.Start looks it up with FindObjectOfType to fade in.
        Make.Camera();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);
        // The object's name is the scene plus "Controller", e.g. "CalculateSideController", which
        // is the name the click command targets.
        T controller = Make.Obj(scene + "Controller").AddComponent<T>();
        Make.Text("Question", canvas.transform, question);
        for (int i = 0; i < letters.Length; i++)
        {
            // The letter is copied inside the loop because a lambda capturing the for variable i
            // would see its last value in every listener.
            string letter = letters[i];
            UnityEngine.UI.Button b = Make.Button("Answer" + letter, canvas.transform);
            // Buttons sit 300 pixels apart on y 200: A at x 340, B at 640, C at 940.
            b.transform.position = new Vector3(340 + 300 * i, 200, 0);
            // Pressing AnswerB, for example, calls click(controller, "B"), which is
            // controller.ButtonClick("B").
            b.onClick.AddListener(() => click(controller, letter));
            // Each label is a child named "Label", so "AnswerA/Label" finds the one under AnswerA.
            Make.Text("Label", b.transform, letter);
        }
    }
}
