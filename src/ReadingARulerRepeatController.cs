/*
 * Stores the Yarn start node for the repeat ruler answer. Type "A" selects the Repeat2A1 node and
 * "B" the Repeat2A2 node. Any other type leaves $StartNode as it was, and GoBack runs either way.
 */
using UnityEngine;

public class ReadingARulerRepeatController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();

    }

    public void ButtonClick(string type)
    {
        switch (type)
        {
            case "A":
                {
                    profile.SetValue("$StartNode", new Yarn.Value("CarpenterValRepeat2A1"));
                    break;
                }
            case "B":
                {
                    profile.SetValue("$StartNode", new Yarn.Value("CarpenterValRepeat2A2"));
                    break;
                }
        }

        GoBack();
    }
}
