/*
 * Turns a reading-level choice of "A", "B" or "C" into a Yarn start node stored in the profile,
 * then returns to the previous scene.
 */
using UnityEngine;

public class LevelReadingController : BaseSceneController {

    public override void Initialize()
    {
        base.Initialize();
    }

    public void ButtonClick(string type)
    {
        switch (type)
        {
            case "A":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobin1A3"));
                break;
            case "B":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobin1A2"));
                break;
            case "C":
                this.profile.SetValue("$StartNode", new Yarn.Value("CarpenterRobin1A1"));
                break;
        }

        // Any other type leaves $StartNode as it was but still goes back.
        GoBack();
    }
}
