// Scene builder: MainMenu.
public static partial class Scenes
{
    [Scene("MainMenu")]
    static void MainMenu()
    {
        Make.Camera().gameObject.AddComponent<MainMenuController>();
    }
}
