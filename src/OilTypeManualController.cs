/*
 * Turns a choice among A, B and C into a dialogue start node for the current office conversation,
 * then returns to the previous scene.
 */
using UnityEngine;

public class OilTypeManualController : BaseSceneController
{
    public override void Initialize()
    {
        base.Initialize();
    }

    public void ButtonClick(string type)
    {
        // The stored number is truncated to int; e.g. 2 with "B" picks "OfficeFred2B2". A
        // conversation other than 1 or 2, or an unknown type, leaves $StartNode as it was and
        // still goes back.
        int convo = ((int) this.profile.GetValue("$OfficeFredConversation").num);

        if ( convo == 1 )
        {
            switch (type)
            {
                case "A":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred1A1"));
                    break;
                case "B":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred1A2"));
                    break;
                case "C":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred1A3"));
                    break;
                default:
                    break;
            }
        }

        if ( convo == 2 )
        {
            switch (type)
            {
                case "A":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred2B1"));
                    break;
                case "B":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred2B2"));
                    break;
                case "C":
                    this.profile.SetValue("$StartNode", new Yarn.Value("OfficeFred2B3"));
                    break;
                default:
                    break;
            }
        }

        this.GoBack(0);
    }
}
