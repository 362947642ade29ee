using UnityEngine;

/// <summary>
/// Marks a slot on the form. A piece counts as placed only if its objectName equals
/// lookingForThisObject.
/// </summary>
public class DropTarget : MonoBehaviour {

    public string lookingForThisObject;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
