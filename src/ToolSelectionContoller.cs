/*
 * A tool-choice scene: ToolClick disables every tool collider and button so that no second choice
 * can be made. It maps the wrench name to a dialogue node, stores it in the profile as $StartNode
 * and leaves the scene at once.
 */
using UnityEngine;
using Calnoro.SkillArcade;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class ToolSelectionContoller : BaseSceneController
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
        foreach (Button button in buttons)
        {
            button.enabled = false;
        }
        // An unrecognized tool name keeps this default Value, and that is what gets stored as
        // $StartNode.
        Value val = new Value();
        if (tool == "FixedWrench")
        {
            val = new Value("OperatorShannon1B1");
        }
        else if (tool == "BoxWrench")
        {
            val = new Value("OperatorShannon1B3");
        }
        else if (tool == "SocketWrench")
        {
            val = new Value("OperatorShannon1B2");
        }
        profile.SetValue("$StartNode", val);
        GoBack(0f);


    }

}
