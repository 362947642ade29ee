/*
 * Records which marking tool the player picked and returns to the dialogue. ToolClick first
 * disables every tool collider and button so no second pick registers. It then reads the profile's
 * conversation counter, maps counter and tool name to a Yarn node name, stores it in $StartNode
 * and calls GoBack. The tool components call ToolClick with their toolName.
 */
using UnityEngine;

public class LayoutSquareToolSelectionController : BaseSceneController 
{
	public BoxCollider[] tools;
	public UnityEngine.UI.Button[] buttons;

	public override void Initialize () {
		base.Initialize();
	}

	public void ToolClick(string tool) {
		foreach (BoxCollider bc in tools)
		{
			bc.enabled = false;
		}

		foreach (UnityEngine.UI.Button button in buttons)
		{
			button.enabled = false;
		}

        // If the counter is not 2 or 5, or the tool name is unknown, the default Yarn.Value is
        // stored in $StartNode.
        Yarn.Value newVal = new Yarn.Value();

        int lastConv = (int)profile.GetValue("$CarpenterJordanConversation").num;

        if (lastConv == 2)
        {
            if (tool == "LayoutSquare")
            {
                newVal = new Yarn.Value("CarpenterJordan2A1");
            }
            else if (tool == "SlideBevel")
            {
                newVal = new Yarn.Value("CarpenterJordan2A2");
            }
            else if (tool == "CombinationSquare")
            {
                newVal = new Yarn.Value("CarpenterJordan2A3");
            }
        }
        else if (lastConv == 5)
        {
            if (tool == "LayoutSquare")
            {
                newVal = new Yarn.Value("CarpenterJordanRepeat2A1");
            }
            else if (tool == "SlideBevel")
            {
                newVal = new Yarn.Value("CarpenterJordanRepeat2A2");
            }
            else if (tool == "CombinationSquare")
            {
                newVal = new Yarn.Value("CarpenterJordanRepeat2A3");
            }
        }

        profile.SetValue("$StartNode", newVal);

        GoBack();
    }
}
