/*
 * Sends the player back to the previous scene after a three-way answer choice, first storing which
 * dialogue node should run next. The node depends on both the pressed button and the current value
 * of a conversation counter in the profile.
 */
using UnityEngine;
using Yarn;

public class CalculateSideController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public void ButtonClick(string type)
    {
        // Yarn numbers are read as a float and cast, so a stored 1.9 would truncate to 1 and
        // select the first set of nodes.
        int convoNum = (int)profile.GetValue("$ConstructionManuelConversation").num;

        // Only counter values 1 and 2 have node tables. For any other value, $StartNode keeps
        // whatever it already held.
        if (convoNum == 1)
        {
            switch (type)
            {
                case "A":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel1A1"));

                    break;

                case "B":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel1A2"));

                    break;

                case "C":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel1A3"));

                    break;

                // Any type other than A, B or C also leaves $StartNode unchanged, but the scene is
                // still left below.
                default:
                    break;
            }
        }

        if (convoNum == 2)
        {
            switch (type)
            {
                case "A":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel2B1"));

                    break;

                case "B":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel2B2"));

                    break;

                case "C":

                    profile.SetValue("$StartNode", new Yarn.Value("ConstructionManuel2B3"));

                    break;

                default:
                    break;
            }
        }

        // GoBack runs whether or not a node was written, so every button press leaves this scene.
        GoBack(0f);
    }
}
