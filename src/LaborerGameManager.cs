using System.Collections;
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one route round per entry in levels: the road is shown during the plan timer, then hidden
/// while the player traces it over the tiles until the level timer runs out.
/// </summary>
public class LaborerGameManager : MonoBehaviour
{
    [System.Serializable]
    public class Level
    {
        // Grid positions (x, y) of the road tiles.
        public Vector2[] road;
    }

    public Level[] levels;
    public int currentLevel;

    public DynamicGrid grid;
    public Timer planTimer;
    public Timer levelTimer;
    public float planTime = 3f;
    public float levelTime = 10f;

    public Text missedText;

    public bool canInteract;
    public int roadMissedCount;

    Tile[] tiles;

    public void Awake()
    {
        // The shared overlay is hidden so it does not cover the mini-game while this scene is
        // active.
        SAO.Get().Hide();
    }

    void Start()
    {
        tiles = grid.GetComponentsInChildren<Tile>();

        StartLevel();
    }

    public void StartLevel()
    {
        canInteract = false;
        roadMissedCount = 0;
        missedText.text = "";

        foreach (Tile tile in tiles)
        {
            tile.isRoad = false;
            tile.finalColor = ColorResult.@default;
            SetAlpha(tile, 0);
        }

        // The road is marked and shown only for the plan phase.
        foreach (Vector2 p in levels[currentLevel].road)
        {
            foreach (Tile tile in tiles)
            {
                if (tile.x == (int)p.x && tile.y == (int)p.y)
                {
                    tile.SetIsRoad();
                    tile.GetComponent<Image>().sprite = tile.roadNotHit;
                    SetAlpha(tile, 1);
                }
            }
        }

        planTimer.StartTimer(planTime, OnCompleted.plan);
    }

    public void OnPlanFinished()
    {
        foreach (Tile tile in tiles)
        {
            SetAlpha(tile, 0);
        }

        canInteract = true;

        levelTimer.StartTimer(levelTime, OnCompleted.level);
    }

    /// <summary>
    /// A hovered tile is green on the road and red off it; it keeps that result until the level
    /// ends.
    /// </summary>
    public void GridHit(int x, int y, Tile tile)
    {
        tile.finalColor = tile.isRoad ? ColorResult.green : ColorResult.red;
    }

    public void OnLevelFinished()
    {
        canInteract = false;

        // Each road tile never hovered adds one to roadMissedCount.
        foreach (Tile tile in tiles)
        {
            tile.SetFinalColor();
        }

        missedText.text = "Road missed: " + roadMissedCount;

        StartCoroutine(NextLevel());
    }

    IEnumerator NextLevel()
    {
        // The final colours stay on screen for a moment before the next level or the return.
        yield return new WaitForSeconds(3f);

        if (currentLevel < levels.Length - 1)
        {
            currentLevel++;

            StartLevel();
        }
        else
        {
            SetConversation();
        }
    }

    /// <summary>
    /// Chooses the dialogue start node from Jamie's conversation progress (2 or 4), then returns to
    /// the previous scene.
    /// </summary>
    public void SetConversation()
    {
        Profile profile = Profile.Get();
        int lastConv = (int)profile.GetValue("$LaborerJamieConversation").num;

        if (lastConv == 2)
        {
            profile.SetValue("$StartNode", new Yarn.Value("LaborerJamie2A1"));
        }
        else if (lastConv == 4)
        {
            profile.SetValue("$StartNode", new Yarn.Value("LaborerJamieRepeat2A1"));
        }

        SceneLoader.Get().LoadLastScene();
    }

    void SetAlpha(Tile tile, float alpha)
    {
        Color color = tile.GetComponent<Image>().color;
        color.a = alpha;
        tile.GetComponent<Image>().color = color;
    }
}
