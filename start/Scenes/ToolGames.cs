// Scene builders: the tool mini-games. Three 3D tools stand before the camera at screen x 340, 640
// and 940 (y 360): `touch 640 360 ended` picks the middle one. Each has a button under it that
// plays the tool's animation and calls the controller: `click HandSawButton` presses it.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("ToolSelection")]
    static void ToolSelection() => ToolGame<ToolSelectionContoller, ToolSelectionTool>("ToolSelection", "FixedWrench", "BoxWrench", "SocketWrench");

    [Scene("SawToolSelection")]
    static void SawToolSelection() => ToolGame<SawToolSelectionController, SawToolSelectionTool>("SawToolSelection", "BowSaw", "HandSaw", "TenonSaw");

    [Scene("LayoutSquareToolSelection")]
    static void LayoutSquareToolSelection() => ToolGame<LayoutSquareToolSelectionController, LayoutSquareToolSelectionTool>("LayoutSquareToolSelection", "LayoutSquare", "SlideBevel", "CombinationSquare");

    [Scene("ShovelToolSelection")]
    static void ShovelToolSelection() => ToolGame<ShovelToolSelectionController, ShovelToolSelectionTool>("ShovelToolSelection", "FlatShovel", "PointedShovel", "TrenchingShovel");

    [Scene("FlatShovelToolSelection")]
    static void FlatShovelToolSelection() => ToolGame<FlatShovelToolSelectionController, FlatShovelToolSelectionTool>("FlatShovelToolSelection", "FlatShovel", "PointedShovel", "TrenchingShovel");

    [Scene("TrowelToolSelection")]
    static void TrowelToolSelection() => ToolGame<TrowelToolSelectionController, TrowelToolSelectionTool>("TrowelToolSelection", "AngledTrowel", "PointingTrowel", "SquareTrowel");

    /// <summary>The controller (its tools and buttons filled), the tools with collider, animation and tool component, and a button per tool.</summary>
    static void ToolGame<C, T>(string scene, params string[] names) where C : BaseSceneController where T : MonoBehaviour
    {
        Make.Camera();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);
        Make.Text("Title", canvas.transform, "Pick the right tool");
        dynamic controller = Make.Obj(scene + "Controller").AddComponent<C>();
        var colliders = new BoxCollider[names.Length];
        var buttons = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];
            GameObject g = Make.Obj(name);
            g.transform.position = new Vector3(-3 + 3 * i, 0, 0);
            colliders[i] = g.AddComponent<BoxCollider>();
            colliders[i].size = new Vector3(2, 2, 1);
            Make.Animation(g, "Press");
            dynamic tool = g.AddComponent<T>();
            tool.controller = controller;
            tool.toolName = name;
            buttons[i] = Make.Button(name + "Button", canvas.transform);
            buttons[i].transform.position = new Vector3(340 + 300 * i, 100, 0);
            buttons[i].onClick.AddListener(() => { tool.SetClick(); controller.ToolClick(name); });
            Make.Text("Label", buttons[i].transform, name);
        }
        controller.tools = colliders;
        controller.buttons = buttons;
    }
}
