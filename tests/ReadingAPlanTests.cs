using UnityEngine;
using Xunit;

public class ReadingAPlanTests
{
    // Pixels: the pieces wait at (240, 460) and (240, 260); the form's front centre is (640, 360).
    static void Start(float conversation) => Play.FromDialogue("ReadingAPlan", counter: "$CarpenterValConversation", value: conversation);

    static void Drag(int x, int y, int toX, int toY) =>
        Play.Do($"touch {x} {y}", $"touch {(x + toX) / 2} {(y + toY) / 2} moved", $"touch {toX} {toY} moved", $"touch {toX} {toY} ended");

    static float Turn() => GameObject.Find("Form").transform.rotation.eulerAngles.y;

    [Fact]
    public void ThreeLevelsBuiltInFullGiveGreatJobAndGoBackToValsNode()
    {
        Start(3);
        Play.Do("wait 1");
        Assert.Null(GameObject.Find("Form"));
        Play.Do("key", "wait 4.7");

        // Level 1: piece A dropped on B's target tweens back to its place, then both fit; piece B
        // passes over A's target, then over both, on its way to its own.
        Drag(240, 460, 690, 360);
        Play.Do("wait 1.1");
        Assert.Equal(new Vector3(-4, 1, -1), GameObject.Find("PieceA").transform.position);
        Play.Do("touch 240 260", "touch 590 360 moved", "touch 640 360 moved", "touch 690 360 moved", "touch 690 360 ended");
        Drag(240, 460, 590, 360);
        Play.Do("wait 1.5");
        Assert.Equal("2", Play.Text("CorrectParts"));
        Assert.Equal("2", Play.Text("TotalParts"));
        Play.Do("click ScorePanel.OnNextButtonClick", "wait 4.9");

        // Level 2: D is on the back; a left swipe and the left arrow turn the form 90 degrees each.
        Play.Do("touch 900 100", "touch 890 100 moved", "touch 300 100 moved", "touch 300 100 ended", "wait 0.6");
        Assert.Equal(90, Turn(), 1);
        Play.Do("key LeftArrow", "wait 0.6");
        Assert.Equal(180, Turn(), 1);
        Drag(240, 260, 640, 360);
        Play.Do("key RightArrow", "wait 0.6", "click RightButton", "wait 0.6");
        Assert.Equal(0, Turn(), 1);
        Drag(240, 460, 640, 360);
        Play.Do("wait 1.5", "click ScorePanel.OnNextButtonClick", "wait 4.9");

        // Level 3: F is on the right side, brought to the front by a right turn.
        Drag(240, 460, 640, 360);
        Play.Do("click LeftButton", "wait 0.6");
        Drag(240, 260, 640, 360);
        Play.Do("wait 1.5", "click ScorePanel.OnNextButtonClick", "wait 0.5");

        Assert.True(Play.Printed("[log] Game Over!"));
        Assert.Equal("3", Play.Text("FinalScore"));
        Assert.Equal("GREAT JOB!", Play.Text("FeedbackTitle"));
        Assert.Equal("You nailed it!", Play.Text("FeedbackText"));
        Play.Do("click FinalScorePanel.OnNextButtonClick", "wait 1");
        Assert.Equal("CarpenterVal3A1", Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));
    }

    [Fact]
    public void LevelsLeftUnfinishedWhenTimeRunsOutScoreNothing()
    {
        Start(5);
        Play.Do("key", "wait 4.7");
        Drag(240, 460, 590, 360);
        Play.Do("wait 14");
        Assert.False(GameObject.Find("ScorePanel").GetComponent<WidgetShowHide>().isShow);
        Play.Do("wait 2");
        Assert.True(GameObject.Find("ScorePanel").GetComponent<WidgetShowHide>().isShow);
        // Once the score is taken, the level's pieces take no more drags.
        Drag(240, 260, 690, 360);
        Assert.Equal("1", Play.Text("CorrectParts"));
        Play.Do("click ScorePanel.OnNextButtonClick", "wait 21", "click ScorePanel.OnNextButtonClick", "wait 21",
            "click ScorePanel.OnNextButtonClick", "wait 0.5");
        Assert.Equal("0", Play.Text("FinalScore"));
        Assert.Equal("NOT QUITE.", Play.Text("FeedbackTitle"));
        Play.Do("click FinalScorePanel.OnNextButtonClick", "wait 1");
        Assert.Equal("CarpenterValRepeat3A1", Profile.Get().GetValue("$StartNode").str);
    }
}
