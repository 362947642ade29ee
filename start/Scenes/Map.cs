// Scene builder: Map, the hub with the three locations, the sign-in gate, the end-game popup and
// the conversation tracker. The controller sits on "MapController": its buttons' clicks are
// `click MapController.LocationClick Construction` and the like.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("Map")]
    static void Map()
    {
        Camera cam = Make.Camera(0, 20, -40);
        Make.Fader();
        GameObject canvas = Make.UI("Canvas", null, w: 1280, h: 720);

        // The camera drag sits under everything else on the canvas.
        WidgetCameraRotate drag = Make.Image("CameraDrag", canvas.transform).gameObject.AddComponent<WidgetCameraRotate>();
        ((RectTransform)drag.transform).sizeDelta = new Vector2(1280, 720);
        drag.myCamera = cam;

        MapSceneController map = Make.Obj("MapController").AddComponent<MapSceneController>();
        OverlayLoader(map.gameObject);
        map.mainCamera = cam;
        map.cameraSpeed = 40;

        // The locations stand in the world; the camera flies to the one clicked.
        map.buttons = new[]
        {
            LocationMarker("Construction", "Construction Site", new Vector3(-30, 0, 0)),
            LocationMarker("Office", "Office", new Vector3(0, 0, 10)),
            LocationMarker("Trailer", "Trailer", new Vector3(30, 0, 0)),
        };

        map.globalClick = Make.Button("GlobalClick", canvas.transform, active: false);
        map.globalClick.onClick.AddListener(map.GlobalClick);
        ((RectTransform)map.globalClick.transform).sizeDelta = new Vector2(1280, 720);

        map.endGamePopup = Make.Image("EndGamePopup", canvas.transform, active: false).gameObject;
        Make.Text("Message", map.endGamePopup.transform, "You have talked with everyone on the site!");
        Make.Text("KeepPlaying", map.endGamePopup.transform, "Keep playing");
        Make.Text("Website", map.endGamePopup.transform, "Visit the website");
        Make.Text("Reset", canvas.transform, "Reset");

        ConversationTracker tracker = Make.UI("ConversationTracker", canvas.transform).AddComponent<ConversationTracker>();
        map.convoTracker = tracker.gameObject;
        tracker.characters = new[]
        {
            Marker(tracker.transform, "John", "Superintendent", "Construction Site"),
            Marker(tracker.transform, "Manuel", "Foreman", "Construction Site"),
            Marker(tracker.transform, "Fred", "Estimator", "Office"),
            Marker(tracker.transform, "Maria", "Project Engineer", "Office"),
            Marker(tracker.transform, "Lisa", "Project Manager", "Trailer"),
            Marker(tracker.transform, "Jan", "Construction Manager", "Trailer"),
        };

        GameObject water = Make.Obj("Water");
        water.transform.position = new Vector3(0, -5, 0);
        water.AddComponent<WaterWave>().GetComponent<MeshFilter>().mesh = new Mesh
        {
            vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) },
            triangles = new[] { 0, 2, 1, 2, 3, 1 }
        };
        water.AddComponent<MeshRenderer>();

        Make.Obj("SwipeManager").AddComponent<SwipeManager>();
    }

    /// <summary>A location on the map: its name is what the camera looks for, its clip shows and hides it.</summary>
    static Animation LocationMarker(string name, string label, Vector3 position)
    {
        GameObject g = Make.Obj(name);
        g.transform.position = position;
        Make.Text("Label", g.transform, label);
        Animation a = Make.Animation(g, "LocationButtonShow", 0.5f);
        foreach (string axis in new[] { "x", "y", "z" }) a.clip.SetCurve("", typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0, 0, 0.5f, 1));
        return a;
    }

    /// <summary>A tracker marker: child 0 the head, child 1 the info panel whose fifth child is the status text.</summary>
    static CharacterStatus Marker(Transform tracker, string name, string role, string place)
    {
        Image circle = Make.Image(name, tracker);
        CharacterStatus status = circle.gameObject.AddComponent<CharacterStatus>();
        status.characterName = name;
        Make.Image("Head", circle.transform);
        GameObject panel = Make.Image("InfoPanel", circle.transform).gameObject;
        Make.Text("Name", panel.transform, name);
        Make.Text("Role", panel.transform, role);
        Make.Text("Place", panel.transform, place);
        Make.Text("Close", panel.transform, "X");
        Make.Text("Status", panel.transform);
        status.greyBackground = Make.Sprite("GreyCircle");
        status.whiteBackground = Make.Sprite("WhiteCircle");
        status.blueBackground = Make.Sprite("BlueCircle");
        status.greyHead = Make.Sprite(name + "Grey");
        status.colorHead = Make.Sprite(name + "Color");
        return status;
    }
}
