/*
 * Start-button handler: hides the start mask and begins the loader's start sequence.
 */
using UnityEngine;
using Calnoro.SkillArcade;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class WheelLoaderController : BaseSceneController
{
    public WidgetShowHide startMask;
    public WheelLoader loader;

    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();



    }

    public void StartClick()
    {
        startMask.Hide();
        loader.MoveStart();
    }

}
