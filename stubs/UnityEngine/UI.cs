// Stand-in for the game engine's UI, events, event system, scene manager and the namespaces the
// game names (UnityEngine.UI, .Events, .EventSystems, .SceneManagement, .Playables, .Networking).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in calls.ToList()) a(v); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { if (!(transform is RectTransform)) World.ToRect(gameObject); return (RectTransform)transform; } }
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : MaskableGraphic { }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Selectable : Behaviour { public bool interactable = true; }
    /// <summary>
    /// Nothing in this stub calls onClick from touches, and interactable is never checked; the
    /// engine's Button invokes onClick on a click when interactable, while here only EventTrigger
    /// entries get pointer events.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class InputField : Selectable
    {
        public string text = "";
    }
    /// <summary>
    /// Only a stored number: unlike the engine's ScrollRect, setting it moves no content.
    /// </summary>
    public class ScrollRect : Behaviour { public float verticalNormalizedPosition = 1; }
    public class LayoutGroup : Behaviour { }
    /// <summary>
    /// cellSize is only stored; the engine's GridLayoutGroup places its children on the grid, while
    /// this stub moves nothing.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>UI positions are screen pixels: the rectangle is sizeDelta, scaled, around the transform's position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rt, Vector2 p, Camera cam = null)
        {
            // The camera argument, the pivot and rotation are ignored and the rectangle is centred
            // on the position, whereas the engine projects the rectangle's real corners through
            // the camera.
            Vector3 c = rt.position, s = rt.lossyScale;
            float hw = Math.Abs(rt.sizeDelta.x * s.x) / 2, hh = Math.Abs(rt.sizeDelta.y * s.y) / 2;
            return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, BeginDrag, EndDrag }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public GameObject pointerPress, pointerEnter;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        public void OnEvent(EventTriggerType type, BaseEventData data) { foreach (Entry e in triggers.ToList()) if (e.eventID == type) e.callback.Invoke(data); }
    }

    /// <summary>
    /// Turns the first touch into pointer events for event triggers: the object under it is the last
    /// active UI rectangle holding the point, else the nearest box the camera's ray hits.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        static GameObject pressed, hovered;
        static Vector2 pressPosition;
        static bool dragging;
        internal static void Reset() { pressed = hovered = null; }

        public static GameObject Under(Vector2 p)
        {
            List<GameObject> live = World.Live().Where(g => g.activeInHierarchy && g.GetComponentInParent<EventTrigger>() != null).ToList();
            GameObject ui = live.LastOrDefault(g => g.transform is RectTransform rt && g.GetComponent<UI.Graphic>() is UI.Graphic gr && gr.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint(rt, p));
            if (ui != null) return ui.GetComponentInParent<EventTrigger>().gameObject;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit)) return hit.collider.GetComponentInParent<EventTrigger>()?.gameObject;
            return null;
        }

        static void Fire(GameObject g, EventTriggerType type, PointerEventData data)
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (EventTrigger t in g.GetComponents<EventTrigger>()) if (t.enabled) t.OnEvent(type, data);
        }

        internal static void Process()
        {
            if (Input.touchCount == 0) return;
            Touch t = Input.GetTouch(0);
            GameObject under = Under(t.position);
            var data = new PointerEventData { position = t.position, delta = t.deltaPosition, pressPosition = pressPosition, pointerPress = pressed, pointerEnter = under };
            if (under != hovered) { Fire(hovered, EventTriggerType.PointerExit, data); hovered = under; Fire(hovered, EventTriggerType.PointerEnter, data); }
            if (t.phase == TouchPhase.Began)
            {
                pressed = under; pressPosition = t.position; data.pressPosition = t.position; data.pointerPress = pressed;
                dragging = false;
                Fire(pressed, EventTriggerType.PointerDown, data);
            }
            else if (t.phase == TouchPhase.Moved)
            {
                // As in the engine, a drag begins once the touch is 10 pixels (the drag threshold) from where it went down.
                if (!dragging && (dragging = (t.position - pressPosition).magnitude >= 10)) Fire(pressed, EventTriggerType.BeginDrag, data);
                if (dragging) Fire(pressed, EventTriggerType.Drag, data);
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                Fire(pressed, EventTriggerType.PointerUp, data);
                if (under == pressed && !dragging) Fire(pressed, EventTriggerType.PointerClick, data);
                // Drop fires on every release, dragged or not, whereas the engine sends it only at
                // the end of a drag.
                Fire(under, EventTriggerType.Drop, data);
                if (dragging) Fire(pressed, EventTriggerType.EndDrag, data);
                Fire(hovered, EventTriggerType.PointerExit, data);
                pressed = hovered = null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string name) => World.RequestLoad(name);
        public static void LoadScene(int index) => World.RequestLoad(World.SceneAt(index) ?? index.ToString());
        public static Scene GetActiveScene() => new Scene { name = World.activeScene, buildIndex = World.BuildIndex(World.activeScene) };
    }
}

namespace UnityEngine.Playables { public class PlayableDirector : Behaviour { } }
namespace UnityEngine.Networking { public class UnityWebRequest { } }
