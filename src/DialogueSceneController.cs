using Calnoro.SkillArcade;
using UnityEngine;
using Yarn.Unity;

/// <summary>
/// Dialogue scene. The runner starts at $StartNode; the view passes each command here.
/// </summary>
public class DialogueSceneController : BaseSceneController
{
    public DialogueRunner dialogueRunner;
    public AnimatorSwitcher switcher;
    public DialoguePhone phone;
    public DialoguePrefabLoader prefabLoader;

    public override void Initialize()
    {
        base.Initialize();
        // The overlay shows the notifications of profile commands.
        GetComponent<SAOLoader>().Load();
        dialogueRunner.StartDialogue(profile.GetValue(Constant.StartNodeKey).str);
    }

    /// <summary>
    /// values[0] is the command name, for example "model|HardHat" gives "model" and "HardHat".
    /// Bubble commands are handled by the view.
    /// </summary>
    public void SetCommand(string[] values)
    {
        switch (values[0])
        {
            case Constant.ProfileCommand:
                profile.SetCommand(values);
                break;
            case Constant.UICommand:
                phone.Initialize(values[1]);
                break;
            case Constant.SceneCommand:
                GoToScene(values[1]);
                break;
            case Constant.AnimationCommand:
                switcher.SetAnimator(values[1]);
                break;
            case Constant.ModelCommand:
                prefabLoader.Initialize(values[1]);
                break;
        }
    }
}
