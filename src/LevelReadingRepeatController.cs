/*
 * Turns a repeat reading-level choice of "A", "B" or "C" into a Yarn start node stored in the
 * profile, then returns to the previous scene.
 */
using UnityEngine;

public class LevelReadingRepeatController : BaseSceneController {

    public override void Initialize()
    {
        base.Initialize();
    }

    public void ButtonClick(string type)
    {
        switch (type)
        {
            case "A":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobinRepeat1A1"));
                break;
            case "B":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobinRepeat1A2"));
                break;
            case "C":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobinRepeat1A3"));
                break;
        }

        // Any type other than A, B or C leaves $StartNode unchanged but still goes back.
        GoBack();
    }
}
