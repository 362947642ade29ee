// Scene builder: ReadingAPlan, the carpenter's plan-reading game. The camera sits at z -10 looking
// along +z, so a screen pixel (x, y) lies at world ((x - 640) / 100, (y - 360) / 100). Each level's
// pieces wait at x -4; its targets sit on the form, those on the front at z -1, where the pieces
// are dragged; a target on a side or the back is reached by turning the form.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("ReadingAPlan")]
    static void ReadingAPlan()
    {
        GameObject cam = Make.Camera().gameObject;
        Make.Fader();
        CarpenterGameManager manager = cam.AddComponent<CarpenterGameManager>();
        // The manager, the controller and the level data all sit on the camera's object.
        ReadingAPlanController controller = cam.AddComponent<ReadingAPlanController>();
        manager.levelData = cam.AddComponent<LevelData>();

        // Adds one EventTrigger entry of the given type with one callback. Each call appends a new
        // entry, so calling twice for the same type adds two.
        void On(EventTrigger t, EventTriggerType type, UnityAction<BaseEventData> call)
        {
            EventTrigger.Entry e = new EventTrigger.Entry { eventID = type };
            e.callback.AddListener(call);
            t.triggers.Add(e);
        }

        // The buttons turn the form on screen as the arrow keys do.
        Button left = Make.Button("LeftButton", null), right = Make.Button("RightButton", null);
        // Current is evaluated at click time, so the buttons always turn the form of
        // manager.currentLevel. Left calls AddRotation and right calls SubtractRotation.
        Form Current() => manager.levelData.data[manager.currentLevel].form.GetComponent<Form>();
        left.onClick.AddListener(() => Current().AddRotation());
        right.onClick.AddListener(() => Current().SubtractRotation());

        // Per level: the targets (name, local position on the form) and the pieces' names.
        (string name, Vector3 at)[][] targets =
        {
            new[] { ("A", new Vector3(-0.5f, 0, -1)), ("B", new Vector3(0.5f, 0, -1)) },
            new[] { ("C", new Vector3(0, 0, -1)), ("D", new Vector3(0, 0, 1)) },
            new[] { ("E", new Vector3(0, 0, -1)), ("F", new Vector3(1, 0, 0)) },
        };
        // There are three levels, one per row of targets. The indexed store relies on
        // levelData.data already holding at least three slots.
        for (int i = 0; i < 3; i++)
        {
            LevelData.level level = manager.levelData.data[i] = new LevelData.level();

            // Each level gets its own form, created inactive. Every form shares the same left and
            // right buttons.
            Form form = (level.form = Make.Obj("Form", null, false)).AddComponent<Form>();
            form.left = left;
            form.right = right;
            TweenRotation turn = form.gameObject.AddComponent<TweenRotation>();
            turn.duration = 0.5f;
            // When the half-second turn finishes, the form is made interactive again through
            // SetInteractToTrue.
            turn.onFinished.AddListener(form.SetInteractToTrue);

            level.levelParent = Make.Obj("Level" + (i + 1), null, false);
            EventTrigger swipe = level.levelParent.AddComponent<EventTrigger>();
            // Drags that begin and end on the level's swipe area are passed to this level's form,
            // which is captured per iteration.
            On(swipe, EventTriggerType.BeginDrag, d => form.OnDragBegin());
            On(swipe, EventTriggerType.EndDrag, d => form.OnDragEnd());
            // The swipe area lies behind the form and the pieces.
            GameObject area = Make.Obj("SwipeArea", level.levelParent.transform);
            // At z 5 the area is farther from the camera (z -10) than the form and the pieces at z
            // -1. Its 12.8 by 7.2 size equals 1280 by 720 pixels at 100 pixels per unit.
            area.transform.position = new Vector3(0, 0, 5);
            area.AddComponent<BoxCollider>().size = new Vector3(12.8f, 7.2f, 1);

            level.blueprint = Make.Obj("Blueprint" + (i + 1), level.levelParent.transform);
            TweenPosition slide = level.blueprint.AddComponent<TweenPosition>();
            // y 6 is above the screen's top edge at world y 3.6, computed as (720 - 360) / 100, so
            // the blueprint slides in from out of view down to y 2.5.
            slide.from = new Vector3(0, 6, 3);
            slide.to = new Vector3(0, 2.5f, 3);

            level.pieces = new GameObject[targets[i].Length];
            for (int k = 0; k < targets[i].Length; k++)
            {
                GameObject target = Make.Obj("Target" + targets[i][k].name, form.transform);
                target.transform.localPosition = targets[i][k].at;
                // A target named "A" becomes TargetA and looks for "A". The piece made next gets
                // the objectName "A", which pairs the two.
                target.AddComponent<DropTarget>().lookingForThisObject = targets[i][k].name;
                target.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
                // The renderer is disabled, so the target only catches drops through its 0.8
                // collider and is never drawn.
                target.AddComponent<MeshRenderer>().enabled = false;

                GameObject piece = level.pieces[k] = Make.Obj("Piece" + targets[i][k].name, level.levelParent.transform);
                // Pieces stack at x -4, which is screen pixel 240: k 0 at y 1 and k 1 at y -1, in
                // the front plane z -1.
                piece.transform.position = new Vector3(-4, 1 - 2 * k, -1);
                SelectableObject selectable = piece.AddComponent<SelectableObject>();
                selectable.objectName = targets[i][k].name;
                piece.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
                // The piece's position tween runs in world space.
                piece.AddComponent<TweenPosition>().worldSpace = true;
                EventTrigger drag = piece.AddComponent<EventTrigger>();
                // Dragging a piece calls OnDrag, and ending the drag calls OnRelease on that
                // piece's own SelectableObject.
                On(drag, EventTriggerType.Drag, d => selectable.OnDrag());
                On(drag, EventTriggerType.EndDrag, d => selectable.OnRelease());
            }
        }

        GameTimer Timer(string name, Countdown current, float from, float to)
        {
            // The bar is placed at (640, 680) with a size of 600 by 40. Both timers get the same
            // spot.
            GameObject g = Make.UI(name, null, 640, 680, 600, 40);
            g.AddComponent<CanvasGroup>();
            GameTimer timer = g.AddComponent<GameTimer>();
            timer.current = current;
            timer.fillImage = Make.Image(name + "Fill", g.transform);
            timer.tweenAlpha = g.AddComponent<TweenAlpha>();
            // The plan timer fades from 1 to 0 and the game timer from 0 to 1, each over half a
            // second.
            timer.tweenAlpha.from = from;
            timer.tweenAlpha.to = to;
            timer.tweenAlpha.duration = 0.5f;
            timer.left = left;
            timer.right = right;
            // The label is chosen from the countdown: "Read the plan" for the plan timer and
            // "Build" otherwise.
            Make.Text(name + "Label", g.transform, current == Countdown.plan ? "Read the plan" : "Build");
            return timer;
        }
        manager.planTimer = Timer("PlanTimer", Countdown.plan, 1, 0);
        manager.gameTimer = Timer("GameTimer", Countdown.@default, 0, 1);
        // The plan timer's fade ends the plan phase.
        manager.planTimer.tweenAlpha.onFinished.AddListener(manager.StartGameTimer);

        // This local Panel hides the class's three-argument Panel inside this method. Panels here
        // are 800 by 500 at the screen centre and start at alpha 1.
        GameObject Panel(string name, Transform parent = null)
        {
            GameObject g = Make.UI(name, parent, 640, 360, 800, 500);
            Make.Fading(g, 1);
            return g;
        }

        GameObject scorePanel = Panel("ScorePanel");
        // The score panel is reachable from the manager and refers back to it, and it reads the
        // game timer.
        ScoreController score = manager.scorePanel = scorePanel.AddComponent<ScoreController>();
        score.carpenterGameManager = manager;
        score.gameTimer = manager.gameTimer;
        score.correctParts = Make.Text("CorrectParts", scorePanel.transform);
        score.totalParts = Make.Text("TotalParts", scorePanel.transform);
        score.nextButton = Make.Image("NextButton", scorePanel.transform);

        GameObject finalPanel = Panel("FinalScorePanel");
        // The final panel reads the score controller and calls into the plan controller.
        FinalScoreController final = manager.finalScoreController = finalPanel.AddComponent<FinalScoreController>();
        final.scoreController = score;
        final.gameController = controller;
        final.feedbackTitle = Make.Text("FeedbackTitle", finalPanel.transform);
        final.feedbackText = Make.Text("FeedbackText", finalPanel.transform);
        final.finalScore = Make.Text("FinalScore", finalPanel.transform);
        final.nextButton = Make.Image("FinalNextButton", finalPanel.transform);

        // The shade covers the whole 1280 by 720 screen. Its fade goes from 1 to 0.
        GameObject shade = Make.UI("InstructionShade", null, 640, 360, 1280, 720);
        shade.AddComponent<CanvasGroup>();
        TweenAlpha fade = shade.AddComponent<TweenAlpha>();
        fade.from = 1;
        fade.to = 0;
        GameObject instructions = Panel("Instructions", shade.transform);
        // The instruction controller is given the shade's fade as its parent.
        instructions.AddComponent<InstructionPanelController>().parent = fade;
        Make.Text("InstructionText", instructions.transform,
            "Read the plan, then drag each piece onto its place on the form. Turn the form with the arrow keys, the buttons or a swipe. Press any key.");
    }
}
