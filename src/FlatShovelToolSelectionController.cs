/*
 * Records which shovel the player picked and returns to the dialogue. ToolClick first disables
 * every tool collider and button so no second pick registers. It then reads the profile's
 * conversation counter, maps counter and tool name to a Yarn node name, stores it in $StartNode
 * and calls GoBack. The tool components call ToolClick with their toolName.
 */
using UnityEngine;

public class FlatShovelToolSelectionController : BaseSceneController 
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

        // If the counter is not 3 or 4, or the tool name is unknown, the default Yarn.Value is
        // stored in $StartNode.
        Yarn.Value newVal = new Yarn.Value();

        int lastConv = (int)profile.GetValue("$LaborerJamieConversation").num;

        if (lastConv == 3)
        {
            if (tool == "FlatShovel")
            {
                newVal = new Yarn.Value("LaborerJamie3A1");
            }
            else if (tool == "PointedShovel")
            {
                newVal = new Yarn.Value("LaborerJamie3A3");
            }
            else if (tool == "TrenchingShovel")
            {
                newVal = new Yarn.Value("LaborerJamie3A2");
            }
        }
        else if (lastConv == 4)
        {
            if (tool == "FlatShovel")
            {
                newVal = new Yarn.Value("LaborerJamieRepeat3A1");
            }
            else if (tool == "PointedShovel")
            {
                newVal = new Yarn.Value("LaborerJamieRepeat3A3");
            }
            else if (tool == "TrenchingShovel")
            {
                newVal = new Yarn.Value("LaborerJamieRepeat3A2");
            }
        }

        profile.SetValue("$StartNode", newVal);

        GoBack();
    }
}
