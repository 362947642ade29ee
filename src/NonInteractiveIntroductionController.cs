/*
 * Marks the non-interactive intro as seen and saves, then after one second routes to the first
 * intro transition unless $IsIntroductionDone is true, in which case it goes to the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NonInteractiveIntroductionController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public IEnumerator InitializeRoutine()
    {
        NonInteractiveIntroductionDone();

        yield return new WaitForSeconds(1f);

        if (!profile.HasValue("$IsIntroductionDone") || !profile.GetValue("$IsIntroductionDone").b)
        {
            GoToScene("IntroTransition_01", 0f);
        }
        else
            GoToScene("Map", 0f);
    }

    public void NonInteractiveIntroductionDone()
    {
        profile.SetValue("$IsNonInteractiveIntroductionDone", new Yarn.Value(true));
        Profile.Save();
    }

}
