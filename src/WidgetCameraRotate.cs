/*
 * Rotates a camera while the user drags. Each drag delta is added to an offset that is clamped to
 * cameraRotateRange and applied on top of the camera's starting local rotation. The drag listener
 * is added to the EventTrigger in OnEnable and removed in OnDisable, so toggling the component
 * does not stack listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class WidgetCameraRotate : MonoBehaviour
{
    public Camera myCamera;
    public float cameraRotateRange = 5;
    public float cameraRotateSensitivity = 0.05f;

    Vector2 _offsetRotation;
    Quaternion _initCameraRotation;

    EventTrigger.Entry entry;


    public Vector2 offsetRotation
    {
        get { return _offsetRotation; }
        set { _offsetRotation = value; }
    }

    public Quaternion initCameraRotation
    {
        get { return _initCameraRotation; }
        set { _initCameraRotation = value; }
    }

    // Use this for initialization
    void Start()
    {
        _initCameraRotation = myCamera.transform.localRotation;
    }

    void OnEnable()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();


        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }

    void OnDisable()
    {
        entry.callback.RemoveAllListeners();
        GetComponent<EventTrigger>().triggers.Remove(entry);
    }

    public void OnDrag(PointerEventData eventData)
    {
        
        // The offset is in degrees. For example, a delta of (100, 0) at sensitivity 0.05 adds (5,
        // 0).
        _offsetRotation += eventData.delta * cameraRotateSensitivity;

        // Clamping keeps the offset within a circle. With range 5, (4, 4), of length 5.66, becomes
        // about (3.54, 3.54).
        _offsetRotation = Vector2.ClampMagnitude(_offsetRotation, cameraRotateRange);

        // Vertical drag pitches and horizontal drag yaws in the opposite direction. Multiplying on
        // the right applies the offset relative to the initial rotation, and the Vector2 becomes a
        // Vector3 with z 0.
        myCamera.transform.localRotation = _initCameraRotation * Quaternion.Euler(new Vector2(_offsetRotation.y, -_offsetRotation.x));


    }

    /// <summary>
    /// Only the stored offset is zeroed, and the camera keeps its rotation until the next drag.
    /// Unity also calls a method of this name in the editor when the component is reset.
    /// </summary>
    public void Reset()
    {
        _offsetRotation = Vector2.zero;
    }
}
