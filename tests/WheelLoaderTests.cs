using UnityEngine;
using Xunit;

public class WheelLoaderTests
{
    // The loader drives at 3 units a second from x 0 once ready (about 1.2 s after start). Rocks:
    // x 6 and 9 in the middle lane, 12 in the upper one; the obstacle at 16 in the middle lane, the
    // stopper at 22.
    static void Start()
    {
        Play.FromDialogue("WheelLoader");
        Play.Do("key", "click Controller.StartClick");
    }

    // The drag begins 10 pixels on, where its travel is measured from.
    static void Swipe(int dy) => Play.Do("touch 640 300", $"touch 640 {300 + System.Math.Sign(dy) * 10} moved", $"touch 640 {300 + dy} moved", $"touch 640 {300 + dy} ended");

    static WheelLoader Loader => Object.FindObjectOfType<WheelLoader>();

    [Fact]
    public void RocksScoopedAndDumpedAtTheStopperSendTheWinNode()
    {
        Start();
        // The loader picks up speed over frames: its first move is a fraction of a full step.
        while (Loader.transform.position.x == 0) Play.Do("wait 0.034");
        Assert.InRange(Loader.transform.position.x, 0.01f, 0.05f);

        Play.Do("wait 2.2");
        Assert.Equal(2, Loader.scoop.numberOfRocksCollected);
        Swipe(100);
        Play.Do("wait 1.5");
        Assert.Equal(3, Loader.scoop.numberOfRocksCollected);
        Play.Do("wait 4.5");
        Assert.Equal(3, Loader.scoop.transform.childCount);
        Play.Do("wait 2.5");
        Assert.Null(GameObject.Find("Rock"));
        Assert.Equal("GREAT!", Play.Text("FeedbackTitle"));
        Assert.Equal("Rocks delivered: 3", Play.Text("FeedbackBody"));
        Play.Do("wait 3.1");
        Assert.Equal("OperatorShannon2A1", Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));
    }

    [Fact]
    public void TheObstacleCrashesAndSendsTheFailNode()
    {
        Start();
        Play.Do("wait 6.5");
        Assert.Equal("YOU CRASHED!", Play.Text("FeedbackTitle"));
        Assert.False(GameObject.Find("Body").GetComponent<BoxCollider>().enabled);
        Assert.Equal("crash3", GameObject.Find("Accident").GetComponent<SpriteRenderer>().sprite.name);
        Play.Do("wait 3.1");
        Assert.Equal("OperatorShannon2A2", Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));
    }

    [Fact]
    public void LanesStayInBoundsShortSwipesDoNothingAndNoRocksFails()
    {
        Start();
        Swipe(100);
        Assert.Equal(1, Loader.currentPos);
        Play.Do("wait 1.3");
        Swipe(40);
        Assert.Equal(1, Loader.currentPos);
        Swipe(-100);
        Swipe(-100);
        Assert.Equal(0, Loader.currentPos);
        Play.Do("wait 9.5");
        Assert.Equal("NO ROCKS COLLECTED", Play.Text("FeedbackTitle"));

        // Restart reloads the scene: a fresh loader, which also stops at the top lane.
        Play.Do("click Feedback.RestartWheelLoader", "wait 0.1");
        Assert.Equal(0, Loader.transform.position.x);
        Play.Do("click Controller.StartClick", "wait 1.3");
        Swipe(100);
        Swipe(100);
        Swipe(100);
        Assert.Equal(2, Loader.currentPos);
        Assert.False(Profile.Get().HasValue("$StartNode"));
    }

    [Fact]
    public void ATapScoopsAndASwipeDoesNot()
    {
        Start();
        Play.Do("wait 1.3");
        Swipe(100);
        Assert.False(Loader.loaderAnim.GetBool("scoop"));
        Play.Do("touch 640 300", "touch 640 300 ended");
        Assert.True(Loader.loaderAnim.GetBool("scoop"));
    }
}
