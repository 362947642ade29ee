/*
 * Handles EventTrigger callbacks for the loader. A vertical drag that goes past threshold changes
 * lane, and a click scoops unless a drag is under way.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WheelLoaderEvents : MonoBehaviour
{

    public WheelLoader loader;
    public float threshold;
    public bool isDrag;
    Vector2 clickStartPos;
    Vector2 clickEndPos;

    public void DragBegin(BaseEventData data)
    {
        PointerEventData pointerData = (PointerEventData)data;
        clickStartPos = pointerData.position;

        isDrag = true;
    }

    public void DragEnd(BaseEventData data)
    {
        PointerEventData pointerData = (PointerEventData)data;
        clickEndPos = pointerData.position;

        isDrag = false;

        // Only the vertical change counts. For example, with threshold 50, going from y 100 to 170
        // (+70) moves up, while 100 to 80 (-20) does nothing.
        if (clickEndPos.y - clickStartPos.y > threshold)
        {
            loader.MoveUp();
        }
        else if (clickEndPos.y - clickStartPos.y < -threshold)
        {
            loader.MoveDown();
        }

    }

    public void Click(BaseEventData data)
    {
        // A click is ignored while isDrag is set, and DragEnd clears the flag.
        if (!isDrag)
        {
            loader.Scoop();
        }
    }
}
