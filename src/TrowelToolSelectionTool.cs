/*
 * Per-frame tap detection for a trowel. When the first touch ends over this object's collider, as
 * found by a raycast from the main camera, the clip restarts and toolName goes to the trowel
 * controller. SetClick only replays the clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class TrowelToolSelectionTool : MonoBehaviour
{
    public TrowelToolSelectionController controller;
    public string toolName;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only touches[0] is checked, and only as it ends, so a held finger does not fire
        // repeatedly.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {

                if (hit.transform == transform)
                {
                    // Rewinding to time 0 at speed 1 makes each tap replay the clip from the
                    // beginning.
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
