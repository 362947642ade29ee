/*
 * A trowel-choice scene: ToolClick disables every tool collider and button so that only one choice
 * counts. It reads which conversation last ran from the profile and picks the dialogue node for
 * that conversation and trowel. The node is stored as $StartNode and the scene is left at once.
 */
using UnityEngine;
using Calnoro.SkillArcade;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class TrowelToolSelectionController : BaseSceneController
{

    public BoxCollider[] tools;
    public Button[] buttons;
    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();



    }

    public void ToolClick(string tool)
    {
        foreach (BoxCollider toolCollider in tools)
        {
            toolCollider.enabled = false;
        }
        foreach(Button button in buttons)
        {
            button.enabled = false;
        }
        Value val = new Value();
        // The stored number is truncated to an int. Only 2 and 4 select node sets. For example,
        // lastConv 4 with "SquareTrowel" gives "MasonQuinnRepeat2A1", while any other lastConv, or
        // an unknown tool, leaves the default Value.
        int lastConv = (int)profile.GetValue("$MasonQuinnConversation").num;
        if (lastConv == 2)
        {
            if (tool == "AngledTrowel")
            {
                val = new Value("MasonQuinn2A2");
            }
            else if (tool == "PointingTrowel")
            {
                val = new Value("MasonQuinn2A3");
            }
            else if (tool == "SquareTrowel")
            {
                val = new Value("MasonQuinn2A1");
            }
        }
        else if (lastConv == 4)
        {
            if (tool == "AngledTrowel")
            {
                val = new Value("MasonQuinnRepeat2A2");
            }
            else if (tool == "PointingTrowel")
            {
                val = new Value("MasonQuinnRepeat2A3");
            }
            else if (tool == "SquareTrowel")
            {
                val = new Value("MasonQuinnRepeat2A1");
            }
        }
        profile.SetValue("$StartNode",val);
        GoBack(0f);


    }

}
