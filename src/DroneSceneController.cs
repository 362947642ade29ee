/*
 * Plays a timed scene and then moves on to the construction map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneSceneController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();
        StartCoroutine(InitializeRoutine());
    }

    public IEnumerator InitializeRoutine()
    {
        // Fixed 14-second wait; nothing here shortens it.
        yield return new WaitForSeconds(14f);
        GoToScene("ConstructionMap", 0f);
    }
}
