// Scene builder: Puzzle, the practice tests. The controller sits on "PuzzleController":
// `click PuzzleController.ButtonClick Geometry` starts a category, `.AnswerButtonClick 0` (1, 2)
// answers, `.HideFeedback` closes the score, `.BackButtonClick` goes back. The overlay (SAO) is
// already alive: the practice tests are reached from a location, which loads it.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The order matters: index i becomes the i-th tuple field assigned after the menu loop,
    /// starting with nsButton, and the i-th feedback entry.
    /// </summary>
    static readonly string[] PuzzleNames =
        { "ConvertingMeasurements", "ArithmeticComputation", "Conversions", "PerimeterAndArea", "ArithmeticReasoning", "MechanicalComprehension", "Geometry", "AllTogetherNow" };

    /// <summary>The figures data.json's questions name by index.</summary>
    static readonly string[] PuzzleFigures = { "Rectangle", "Gears", "Lever", "RightTriangle", "Circle" };

    [Scene("Puzzle")]
    static void Puzzle()
    {
        Make.Camera();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);
        PuzzleController c = Make.Obj("PuzzleController").AddComponent<PuzzleController>();
        c.title = Make.Text("Title", canvas.transform, "Practice Tests");
        // Wire returns the button it wires, so the label can be added in the same expression.
        Make.Text("Label", Wire(Make.Button("BackButton", canvas.transform), c.BackButtonClick).transform, "Back");
        c.starOnSprite = Make.Sprite("StarOn");
        c.starOffSprite = Make.Sprite("StarOff");

        c.menu = Panel("Menu", canvas.transform, true);
        var buttons = new PuzzleButton[PuzzleNames.Length];
        for (int i = 0; i < PuzzleNames.Length; i++)
        {
            string name = PuzzleNames[i];
            // name is declared inside the loop body, so each lambda captures its own category, not
            // the last one.
            Button b = Wire(Make.Button(name, c.menu.transform), () => c.ButtonClick(name));
            // The label is the words SplitCamelCase returns, joined by single spaces.
            Make.Text("Label", b.transform, string.Join(" ", c.SplitCamelCase(name)));
            buttons[i] = b.gameObject.AddComponent<PuzzleButton>();
            buttons[i].starOnSprite = c.starOnSprite;
            buttons[i].starOffSprite = c.starOffSprite;
            // Every menu button shares the controller's star sprites and starts with three stars
            // showing the off sprite.
            buttons[i].stars = Stars("Star", b.transform, c.starOffSprite);
        }
        (c.nsButton, c.acButton, c.cButton, c.paaButton, c.arButton, c.mcButton, c.gButton, c.atnButton) =
            (buttons[0], buttons[1], buttons[2], buttons[3], buttons[4], buttons[5], buttons[6], buttons[7]);

        c.game = Panel("Game", canvas.transform, false);
        // The figure and the small text start inactive. Only the big text is on when the game
        // panel opens.
        c.figure = Make.Image("Figure", c.game.transform, false);
        // Sprites are in PuzzleFigures order, so a question's figure index picks the sprite
        // directly: index 1 gives the Gears sprite.
        c.figureSprites = System.Array.ConvertAll(PuzzleFigures, Make.Sprite);
        c.bigText = Make.Text("BigText", c.game.transform);
        c.smallText = Make.Text("SmallText", c.game.transform, active: false);
        c.answerButtons = new PuzzleAnswer[3];
        for (int i = 0; i < 3; i++)
        {
            // A for loop has a single i shared by all iterations, so capturing i would give every
            // button 3 when clicked. The copy gives the buttons 0, 1 and 2.
            int idx = i;
            Button b = Wire(Make.Button("AnswerButton" + i, c.game.transform), () => c.AnswerButtonClick(idx));
            c.answerButtons[i] = b.gameObject.AddComponent<PuzzleAnswer>();
            c.answerButtons[i].text = Make.Text("Answer" + i, b.transform);
        }

        c.feedback = Panel("Feedback", canvas.transform, false);
        c.scoreValue = Make.Text("ScoreValue", c.feedback.transform);
        c.stars = Stars("ScoreStar", c.feedback.transform, c.starOffSprite);
        c.feedbackData = c.feedback.gameObject.AddComponent<FeedbackData>();
        c.feedbackData.feedback = Make.Text("FeedbackText", c.feedback.transform);
        // One feedback entry per category, in PuzzleNames order. The topic is the spaced label in
        // lower case.
        c.feedbackData.data = System.Array.ConvertAll(PuzzleNames, n => PuzzleFeedback(n, string.Join(" ", c.SplitCamelCase(n)).ToLower()));
        Make.Text("Label", Wire(Make.Button("CloseFeedback", c.feedback.transform), c.HideFeedback).transform, "OK");
    }

    static Button Wire(Button b, UnityEngine.Events.UnityAction click) { b.onClick.AddListener(click); return b; }

    /// <summary>A panel shown and hidden by WidgetShowHide (its clip fades it).</summary>
    static WidgetShowHide Panel(string name, Transform parent, bool shown)
    {
        GameObject g = Make.UI(name, parent, w: 1280, h: 720);
        // The panel fades over 0.25 seconds and starts at alpha 1 when shown is true, 0 otherwise.
        WidgetShowHide w = Make.Fading(g, shown ? 1 : 0, 0.25f);
        // Both flags are set, so the widget drives interactability and raycast blocking as well as
        // alpha.
        w.affectInteractable = w.affectBlocksRaycast = true;
        return w;
    }

    static Image[] Stars(string name, Transform parent, Sprite off)
    {
        var stars = new Image[3];
        // Stars are numbered from 1 (Star1 to Star3), and all start with the off sprite.
        for (int i = 0; i < 3; i++) { stars[i] = Make.Image(name + (i + 1), parent); stars[i].sprite = off; }
        return stars;
    }

    /// <summary>The four feedback texts of a category, for 0 to 3 stars.</summary>
    static FeedbackData.Feedback PuzzleFeedback(string name, string topic)
    {
        // The four texts differ only in tone. Each embeds the topic, for example "geometry" for
        // the Geometry category.
        return new FeedbackData.Feedback
        {
            puzzleName = name,
            feedback0 = "Keep practising " + topic + ": go over the basics and try again.",
            feedback1 = "A start on " + topic + ": check each step of your work.",
            feedback2 = "Good work on " + topic + ": only a few slips left.",
            feedback3 = "Perfect score on " + topic + "!",
        };
    }
}
