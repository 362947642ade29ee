// Placeholder until the dialogue scenes are written (their own issue).
public class DialogueSceneController : BaseSceneController
{
    public DialogueSceneController switcher;
    public void SetAnimator(string name) { }
    public void SetCommand(string[] values) { }
}
