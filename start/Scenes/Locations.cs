// Scene builders: ConstructionMap, OfficeMap and TrailerMap. The controller sits on
// "LocationController": `click LocationController.CharacterClick John`, `.ComputerClick`, `.GoBackToMap`.
using UnityEngine;

public static partial class Scenes
{
    [Scene("ConstructionMap")]
    static void ConstructionMap() => Location("Construction", "John", "Manuel");

    [Scene("OfficeMap")]
    static void OfficeMap() => Location("Office", "Fred", "Maria", "Computer");

    [Scene("TrailerMap")]
    static void TrailerMap() => Location("Trailer", "Lisa", "Jan", "Computer");

    /// <summary>A location: a button per character (the computer is one too, shown once its conversation is seeded) and back.</summary>
    static void Location(string location, params string[] characters)
    {
        Make.Camera();
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);
        LocationSceneController controller = Make.Obj("LocationController").AddComponent<LocationSceneController>();
        OverlayLoader(controller.gameObject);
        controller.location = location;
        controller.characterButtons = new LocationButton[characters.Length];
        for (int i = 0; i < characters.Length; i++)
        {
            LocationButton b = Make.UI(characters[i], canvas.transform, 300 + 300 * i, 360).AddComponent<LocationButton>();
            b.characterName = characters[i];
            Make.Text("Name", b.transform, characters[i]);
            b.image = Make.Image("Icon", b.transform);
            b.gameSprite = Make.Sprite("Game");
            b.videoSprite = Make.Sprite("Video");
            b.exclaimSprite = Make.Sprite("Exclaim");
            b.emptySprite = Make.Sprite("Empty");
            controller.characterButtons[i] = b;
        }
        Make.Text("Back", canvas.transform, "Back");
    }
}
