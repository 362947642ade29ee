/*
 * Loads SAO on start and sends the player either to the introduction or to the map, depending on
 * login state and a profile flag.
 */
using UnityEngine;

public class MainMenuController : BaseSceneController {

    public override void Initialize()
    {
        base.Initialize();

        this.GetComponent<Calnoro.SkillArcade.SAOLoader>().Load();
    }

    public void CheckWhereToGo()
    {
        // A player not logged in to SAO always gets the introduction, whatever the profile says.
        if( !Calnoro.SkillArcade.SAO.Get().isLoggedIn)
        {
            GoToScene("NonInteractiveIntroduction");
            return;
        }

        // A missing or false $IsNonInteractiveIntroductionDone also leads to the introduction.
        if (!this.profile.HasValue("$IsNonInteractiveIntroductionDone") || !this.profile.GetValue("$IsNonInteractiveIntroductionDone").b)
        {
            GoToScene("NonInteractiveIntroduction");
        }
        else
        {
            GoToScene("Map");
        }
    }

    public void ResetButton() {
        Profile.Reset();
    }
}
