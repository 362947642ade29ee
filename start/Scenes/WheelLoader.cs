// Scene builder: WheelLoader, the operator's game. The loader drives along +x from x 0 at 3 units a
// second (0.1 a frame); lanes lie at y -2, 0 and 2 (it starts in the middle one). Rocks: x 6 and 9
// in the middle lane, 12 in the upper one; the obstacle at x 16 in the middle lane; the stopper at
// x 22 across all lanes.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("WheelLoader")]
    static void WheelLoader()
    {
        Make.Camera();
        Make.Fader();

        // Builds an 800 by 500 panel at screen centre. A null text leaves it without a text child,
        // which the feedback panel below uses to fill its own title and body.
        GameObject Panel(string name, string text)
        {
            GameObject g = Make.UI(name, null, 640, 360, 800, 500);
            Make.Fading(g, 1);
            if (text != null) Make.Text(name + "Text", g.transform, text);
            return g;
        }

        WheelLoader wheelLoader = Make.Obj("WheelLoader").AddComponent<WheelLoader>();
        wheelLoader.curve = AnimationCurve.Linear(0, 0, 1, 1);
        wheelLoader.switchTime = 0.5f;
        wheelLoader.stopDistance = 2;
        // Lane index i sits at local y 2 i - 2: index 0 at -2, 1 at 0 and 2 at 2, so index 1 is
        // the middle lane.
        wheelLoader.pos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            wheelLoader.pos[i] = Make.Obj("Lane" + i, wheelLoader.transform).transform;
            wheelLoader.pos[i].localPosition = new Vector3(0, 2 * i - 2, 0);
        }
        GameObject loader = Make.Obj("Loader", wheelLoader.transform);
        wheelLoader.loader = loader.transform;
        wheelLoader.loaderAnim = loader.AddComponent<Animator>();
        // Kinematic, so the physics step never moves it by gravity or velocity. Body and Scoop
        // share this rigidbody as their parent, so an overlap between the two is never reported.
        loader.AddComponent<Rigidbody>().isKinematic = true;
        GameObject body = Make.Obj("Body", loader.transform);
        body.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        body.AddComponent<WheelLoaderBody>().loader = wheelLoader;
        GameObject scoop = Make.Obj("Scoop", loader.transform);
        // At local x 1.5 the 2 by 2 scoop spans x 0.5 to 2.5, ahead of the body's -1 to 1. It
        // reaches a unit above and below centre, where the body reaches half a unit.
        scoop.transform.localPosition = new Vector3(1.5f, 0, 0);
        scoop.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        (wheelLoader.scoop = scoop.AddComponent<WheelLoaderScoop>()).loader = wheelLoader;

        GameObject Thing(string name, float x, float y, Vector3 size)
        {
            GameObject g = Make.Obj(name);
            g.transform.position = new Vector3(x, y, 0);
            g.AddComponent<BoxCollider>().size = size;
            return g;
        }
        foreach (Vector2 at in new[] { new Vector2(6, 0), new Vector2(9, 0), new Vector2(12, 2) })
        {
            GameObject rock = Thing("Rock", at.x, at.y, new Vector3(0.5f, 0.5f, 0.5f));
            // Without gravity a rock holds its height; vanishY -6 lies below the lowest lane at
            // -2.
            rock.AddComponent<Rigidbody>().useGravity = false;
            rock.AddComponent<WheelLoaderStuff>().vanishY = -6;
        }
        WheelLoaderObstacle obstacle = Thing("Obstacle", 16, 0, Vector3.one).AddComponent<WheelLoaderObstacle>();
        obstacle.accident = Make.Obj("Accident", obstacle.transform).AddComponent<SpriteRenderer>();
        obstacle.sprites = new[] { Make.Sprite("crash1"), Make.Sprite("crash2"), Make.Sprite("crash3") };
        // A 1 by 8 box spans y -4 to 4, covering all three lanes.
        Thing("Stopper", 22, 0, new Vector3(1, 8, 1));

        WheelLoaderController controller = Make.Obj("Controller").AddComponent<WheelLoaderController>();
        controller.loader = wheelLoader;
        // The controller and the loader each hold the other.
        wheelLoader.controller = controller;
        controller.startMask = Panel("StartMask", "Tap START to drive.").GetComponent<WidgetShowHide>();

        // The whole screen takes the swipes (lane changes) and taps (scoop).
        GameObject touch = Make.UI("TouchArea", null, 640, 360, 1280, 720);
        // The Image gives the touch area a graphic for UI raycasts; without one, its EventTrigger
        // receives no pointer events.
        touch.AddComponent<Image>();
        WheelLoaderEvents events = touch.AddComponent<WheelLoaderEvents>();
        events.loader = wheelLoader;
        events.threshold = 50;
        EventTrigger trigger = touch.AddComponent<EventTrigger>();
        // Each pair becomes one trigger entry, so drag start, drag end and click each reach their
        // own handler on the events component.
        foreach ((EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> call) in new (EventTriggerType, UnityEngine.Events.UnityAction<BaseEventData>)[]
            { (EventTriggerType.BeginDrag, events.DragBegin), (EventTriggerType.EndDrag, events.DragEnd), (EventTriggerType.PointerClick, events.Click) })
        {
            EventTrigger.Entry e = new EventTrigger.Entry { eventID = type };
            e.callback.AddListener(call);
            trigger.triggers.Add(e);
        }

        GameObject feedback = Panel("Feedback", null);
        // The same component is stored on the loader and kept as result so its fields can be
        // filled.
        WheelLoaderFeedback result = wheelLoader.feedback = feedback.AddComponent<WheelLoaderFeedback>();
        result.feedback = feedback.GetComponent<WidgetShowHide>();
        result.title = Make.Text("FeedbackTitle", feedback.transform);
        result.body = Make.Text("FeedbackBody", feedback.transform);

        Panel("Instructions", "Swipe up or down to change lanes and scoop the rocks; avoid the obstacle. Press any key.")
            .AddComponent<WheelLoaderInstruction>();
    }
}
