// Scene builder: MainMenu (the menu controller with the overlay's loader, the credits panel, a link).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("MainMenu")]
    static void MainMenu()
    {
        Make.Camera();
        Make.Fader();
        GameObject menu = Make.UI("Menu");
        OverlayLoader(menu);
        // The menu controller shares its object with the overlay's loader, and the Start and Reset
        // buttons call its CheckWhereToGo and ResetButton directly.
        MainMenuController controller = menu.AddComponent<MainMenuController>();
        Button start = Make.Button("StartButton", menu.transform), reset = Make.Button("ResetButton", menu.transform);
        start.onClick.AddListener(controller.CheckWhereToGo);
        reset.onClick.AddListener(controller.ResetButton);
        Make.Text("StartLabel", start.transform, "Start");
        Make.Text("ResetLabel", reset.transform, "Reset");
        Button creditsButton = Make.Button("CreditsButton", menu.transform);
        Make.Text("CreditsLabel", creditsButton.transform, "Credits");

        Credits credits = Make.Obj("Credits").AddComponent<Credits>();
        GameObject panel = Make.UI("CreditsPanel", credits.transform);
        // The credits panel starts fully transparent; the TweenAlpha on the same object, with a
        // half-second duration, is what fades it in and out.
        panel.AddComponent<CanvasGroup>().alpha = 0;
        credits.creditPanel = panel.AddComponent<TweenAlpha>();
        credits.creditPanel.duration = 0.5f;
        Make.Text("CreditsText", panel.transform, "Credits: the game's team");
        // A click on the credits button runs both listeners in the order they were added:
        // TurnOnCredits first, then ShowCredits.
        creditsButton.onClick.AddListener(credits.TurnOnCredits);
        creditsButton.onClick.AddListener(credits.ShowCredits);
        Button back = Make.Button("CreditsBackButton", panel.transform);
        back.onClick.AddListener(credits.HideCredits);
        Make.Text("CreditsBackLabel", back.transform, "Back");

        // The website the map's end-game popup opens too.
        Button link = Make.Button("Link", menu.transform);
        OpenURL url = link.gameObject.AddComponent<OpenURL>();
        // The lambda captures the OpenURL on the button's own object and passes it the same fixed
        // address on every click.
        link.onClick.AddListener(() => url.OpenLink("https://university.example/construction-management"));
        Make.Text("LinkLabel", link.transform, "Website");
    }
}
