/*
 * Drives the route mini-game opened from a dialogue. A plan shows the road for a few seconds, the
 * player then traces it by touch, and each tile is marked by how it was hovered. Hover turns tile
 * coordinates into pixels by the rule in the comment above Start. It sends one touch that begins
 * on the first tile, a move over every tile, and an end at pixel (0, 0), left of column 0. The
 * return node written to the profile depends on the counter seeded at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RouteTests
{
    // Tile (x, y) lies at pixel (440 + 100 x, 560 - 100 y). Level 1's road: (0,0) (1,0) (1,1) (1,2)
    // (2,2) (3,2) (3,3) (4,3). The plan shows it for 1 + 3 s, the level lasts 1 + 10 s.
    static void Start(float conversation) => Play.FromDialogue("RouteGame", counter: "$LaborerJamieConversation", value: conversation);

    static Image Tile(int x, int y) => GameObject.Find("Tile" + x + y).GetComponent<Image>();

    static void Hover(params (int x, int y)[] tiles)
    {
        Play.Do($"touch {440 + 100 * tiles[0].x} {560 - 100 * tiles[0].y}");
        foreach (var t in tiles) Play.Do($"touch {440 + 100 * t.x} {560 - 100 * t.y} moved");
        Play.Do("touch 0 0 ended");
    }

    static string Missed() => GameObject.Find("MissedText").GetComponent<Text>().text;

    [Fact]
    public void PlanThenTracedLevelsThenBackToJamiesNode()
    {
        Start(2);
        Play.Do("wait 1");
        // At 1 s the plan shows road tile (1, 1) but not off-road tile (2, 1). At 4.2 s, past the
        // 1 + 3 s plan, the road is hidden again.
        Assert.Equal(1, Tile(1, 1).color.a);
        Assert.Equal(0, Tile(2, 1).color.a);
        Play.Do("wait 3.2");
        Assert.Equal(0, Tile(1, 1).color.a);

        Hover((0, 0), (1, 0), (1, 1), (1, 2), (2, 2), (3, 2), (3, 3), (4, 3));
        // Tracing all eight road tiles leaves none missed; the next level, left untouched, misses
        // all eight.
        Play.Do("wait 11");
        Assert.Equal("Road missed: 0", Missed());

        Play.Do("wait 3", "wait 15");
        Assert.Equal("Road missed: 8", Missed());
        Play.Do("wait 3.6");
        Assert.Equal("LaborerJamie2A1", Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));
    }

    [Fact]
    public void HoveredRoadIsGreenOffRoadRedAndUntracedRoadIsCountedMissed()
    {
        Start(4);
        // Hovering during the plan marks nothing.
        Play.Do("wait 1");
        // A hover during the plan leaves tile (4, 4) unmarked.
        Hover((4, 4));
        Play.Do("wait 3.2");
        // Two road tiles hovered turn green and two off-road tiles red. The six road tiles never
        // hovered are counted missed and show roadNotHit.
        Hover((0, 0), (1, 0), (2, 0), (2, 1));
        Play.Do("wait 11");

        Assert.Equal("green", Tile(0, 0).sprite.name);
        Assert.Equal("green", Tile(1, 0).sprite.name);
        Assert.Equal("red", Tile(2, 0).sprite.name);
        Assert.Equal("red", Tile(2, 1).sprite.name);
        Assert.Equal("roadNotHit", Tile(1, 1).sprite.name);
        Assert.Equal(1, Tile(4, 3).color.a);
        Assert.Equal(0, Tile(4, 4).color.a);
        Assert.Equal("Road missed: 6", Missed());

        Play.Do("wait 21.6");
        Assert.Equal("LaborerJamieRepeat2A1", Profile.Get().GetValue("$StartNode").str);
    }
}
