/*
 * After base initialization it waits two seconds, then moves to the MainMenu scene through
 * GoToScene.
 */
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Yarn.Unity;

public class SplashSceneController : BaseSceneController
{
        
    public override void Initialize( )
    {
        base.Initialize(  );

		StartCoroutine (InitializeRoutine ());
    }


    IEnumerator InitializeRoutine() {
        yield return new WaitForSeconds (2);
        GoToScene ("MainMenu");
    }	

}
