/*
 * Watches for a tap on this tool. When the first touch ends, a ray from the main camera is cast
 * through it. If the ray hits this object, the tool's animation restarts and toolName is passed to
 * the controller. SetClick plays the same animation without notifying anyone.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class ToolSelectionTool : MonoBehaviour
{
    public ToolSelectionContoller controller;
    public string toolName;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only the first touch is checked, and only in its Ended phase, so one tap counts once.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {

                // After ToolClick disables the tool colliders, raycasts no longer hit them, so
                // later taps do nothing.
                if (hit.transform == transform)
                {
                    // Setting time to 0 and speed to 1 replays the default clip from its start,
                    // moving forward.
                    GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
                    GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
                    GetComponent<Animation>().Play();
                    controller.ToolClick(toolName);


                }

            }

        }

    }

    public void SetClick()
    {
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
        GetComponent<Animation>().Play();
    }
}
