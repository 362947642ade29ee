// Scene builder: RouteGame, the laborer's route game. The grid is 5 by 5 tiles of 100 pixels around
// the screen's centre: tile (x, y) lies at pixel (440 + 100 x, 560 - 100 y), row 0 at the top.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    [Scene("RouteGame")]
    static void RouteGame()
    {
        // The manager sits on the camera's object, and the timers, texts and grid built below are
        // handed to it.
        LaborerGameManager manager = Make.Camera().gameObject.AddComponent<LaborerGameManager>();
        // Roads are lists of tile (x, y) coordinates, one tile per step. Both roads span columns 0
        // to 4; level one runs from (0, 0) at the top left to (4, 3).
        manager.levels = new[]
        {
            new LaborerGameManager.Level { road = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(1, 2), new Vector2(2, 2), new Vector2(3, 2), new Vector2(3, 3), new Vector2(4, 3) } },
            new LaborerGameManager.Level { road = new[] { new Vector2(0, 4), new Vector2(1, 4), new Vector2(2, 4), new Vector2(2, 3), new Vector2(2, 2), new Vector2(2, 1), new Vector2(3, 1), new Vector2(4, 1) } },
        };
        Make.Text("RouteLabel", null, "Remember the road, then trace it over the tiles.");
        manager.missedText = Make.Text("MissedText", null);

        // Builds a 500 by 30 bar centred at x 640 with a fill image child, and links the bar back
        // to the manager.
        Timer Timer(string name, float y)
        {
            GameObject g = Make.UI(name, null, 640, y, 500, 30);
            Timer timer = g.AddComponent<Timer>();
            timer.fillImage = Make.Image(name + "Fill", g.transform);
            timer.laborerGameManager = manager;
            return timer;
        }
        manager.planTimer = Timer("PlanTimer", 680);
        manager.levelTimer = Timer("LevelTimer", 640);

        // A 500 by 500 rectangle at (640, 360) covers exactly the tile centres 440 to 840 and 160
        // to 560, plus half a tile on each side.
        GameObject grid = Make.UI("Grid", null, 640, 360, 500, 500);
        grid.AddComponent<GridLayoutGroup>();
        manager.grid = grid.AddComponent<DynamicGrid>();
        // These must match the 5 by 5 loops below.
        manager.grid.row = manager.grid.col = 5;
        for (int y = 0; y < 5; y++)
            for (int x = 0; x < 5; x++)
            {
                // The name joins the two digits, so the tile at x 3, y 1 is Tile31, at pixel (740,
                // 460).
                GameObject g = Make.UI("Tile" + x + y, grid.transform, 440 + 100 * x, 560 - 100 * y, 100, 100);
                Image image = g.AddComponent<Image>();
                // The tile is clear but still an Image, so the pointer can hit it.
                image.color = new Color(1, 1, 1, 0);
                Tile tile = g.AddComponent<Tile>();
                tile.x = x;
                tile.y = y;
                tile.yellow = Make.Sprite("yellow");
                tile.green = Make.Sprite("green");
                tile.red = Make.Sprite("red");
                tile.roadNotHit = Make.Sprite("roadNotHit");
                EventTrigger.Entry enter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                enter.callback.AddListener(d => tile.OnPointerEnter());
                g.AddComponent<EventTrigger>().triggers.Add(enter);
            }
    }
}
