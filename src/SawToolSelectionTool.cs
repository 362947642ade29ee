/*
 * Makes a 3D tool model tappable. Each frame it checks whether the first touch has just ended over
 * this object, replays its default animation from the start and reports toolName to the
 * controller. SetClick only replays the animation.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class SawToolSelectionTool : MonoBehaviour {

	public SawToolSelectionController controller;
	public string toolName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended ) {
			Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
			RaycastHit hit;
			if( Physics.Raycast( ray, out hit ) ) {
				// Only the nearest collider under the touch counts, so a tool behind another one
				// is not picked.
				if( hit.transform == transform ) {
					GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
					GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
					GetComponent<Animation>().Play ();

					controller.ToolClick(toolName);
				}
			}
		}
	}

	public void SetClick() {
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = 1;
		GetComponent<Animation>().Play ();
	}
}
