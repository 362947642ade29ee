// Scene builder: MainMenu (the menu controller with the overlay's loader, the credits panel, a link).
using UnityEngine;

public static partial class Scenes
{
    [Scene("MainMenu")]
    static void MainMenu()
    {
        Make.Camera();
        Make.Fader();
        GameObject menu = Make.UI("Menu");
        OverlayLoader(menu);
        menu.AddComponent<MainMenuController>();
        Make.Text("StartLabel", Make.Button("StartButton", menu.transform).transform, "Start");
        Make.Text("ResetLabel", Make.Button("ResetButton", menu.transform).transform, "Reset");
        Make.Text("CreditsLabel", Make.Button("CreditsButton", menu.transform).transform, "Credits");

        Credits credits = Make.Obj("Credits").AddComponent<Credits>();
        GameObject panel = Make.UI("CreditsPanel", credits.transform);
        panel.AddComponent<CanvasGroup>().alpha = 0;
        credits.creditPanel = panel.AddComponent<TweenAlpha>();
        credits.creditPanel.duration = 0.5f;
        Make.Text("CreditsText", panel.transform, "Credits: the game's team");
        Make.Text("LinkLabel", Make.Button("Link", menu.transform).gameObject.AddComponent<OpenURL>().transform, "Website");
    }
}
