/*
 * After base initialization, a coroutine waits four seconds, then calls GoToScene for OfficeMap
 * with 1.0f.
 */
using UnityEngine;
using System.Collections;

public class OfficeTransitionController : BaseSceneController {
	/*
	Interface
	*/

	public override void Initialize() {
		base.Initialize();
		StartCoroutine (InitializeRoutine ());
	}

	public IEnumerator InitializeRoutine() {
		yield return new WaitForSeconds (4.0f);
		GoToScene ("OfficeMap", 1.0f);
	}
}
