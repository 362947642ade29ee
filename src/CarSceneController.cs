/*
 * Plays a timed scene and then picks the next destination from the profile. First-time players are
 * routed into the introduction, and returning players go to the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarSceneController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();

        StartCoroutine(InitializeRoutine());
    }

    public IEnumerator InitializeRoutine()
    {
        // A fixed 12-second wait before any branching; nothing here can end it early.
        yield return new WaitForSeconds(12f);

        // A missing flag counts the same as false, so a fresh profile takes the introduction
        // branch.
        if (!profile.HasValue(Constant.IsIntroductionDoneKey) || !profile.GetValue(Constant.IsIntroductionDoneKey).b)
        {
            // Location, character and start node are all written before the scene change, so the
            // dialogue scene can read them on arrival.
            profile.SetValue(Constant.LocationKey, new Yarn.Value("Introduction"));
            profile.SetValue(Constant.CharacterKey, new Yarn.Value("Jan"));
            profile.SetValue(Constant.StartNodeKey, new Yarn.Value("IntroductionJan1"));
            GoToScene("Introduction", 0f);
        }
        else
        {
            GoToScene("Map", 0f);
        }
    }
}
