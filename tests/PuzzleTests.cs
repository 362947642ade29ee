/*
 * Tests the practice-test puzzles reached from the office computer. The tests cover a full
 * ten-question run that sends its score to the account service, the star thresholds and the kept
 * best score, the camel-case splitter, and the feedback texts with their badge flags. All tests
 * share one in-process service, started on first use. Open loads the office on a given or new save
 * and clicks the computer to reach the PuzzleController. The first test routes the service's
 * console output into a synchronized writer so it can wait for the request lines the service
 * prints.
 */
using System;
using System.IO;
using System.Linq;
using Calnoro.SkillArcade;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Collects the service's console lines; all writes go through the synchronized ServiceOut.
    /// </summary>
    static readonly StringWriter ServiceLog = new StringWriter();
    static readonly TextWriter ServiceOut = TextWriter.Synchronized(ServiceLog);
    /// <summary>What the in-process service printed, read under the writer's own lock.</summary>
    static string Log() { lock (ServiceOut) return ServiceLog.ToString(); }
    /// <summary>
    /// Lazy starts one service for the whole class on first use and reuses its address in every
    /// test.
    /// </summary>
    static readonly Lazy<string> Service = new Lazy<string>(Account.Start);

    /// <summary>The practice tests opened from the office's computer (the office loads the overlay).</summary>
    static PuzzleController Open(string save = null)
    {
        Play.Start("OfficeMap", Service.Value, save);
        Play.Set("$Location", "Office");
        Play.Do("wait 0.1", "click LocationController.ComputerClick", "wait 0.6");
        return UnityEngine.Object.FindObjectOfType<PuzzleController>();
    }

    static string[] Sprites(UnityEngine.UI.Image[] stars) => stars.Select(s => s.sprite.name).ToArray();

    [Fact]
    public void ATestRunsTenQuestionsKeepsItsStarsAndSendsTheScore()
    {
        TextWriter console = Console.Out;
        // The console stays redirected for the whole test and is restored in finally, even when an
        // assert fails.
        Console.SetOut(ServiceOut);
        try
        {
            string save = Play.Start("OfficeMap", Service.Value);
            Play.Set("$Location", "Office");
            Play.Do("wait 0.1", "click SAOGhost.SkillArcadeButtonClick", "wait 0.5", "type EmailInput test@example.com", "type PasswordInput password", "click SAOGhost.SignInButtonClick");
            // Waits both for sign-in and for the service to log a 200 reply to /registergame, so
            // registration has finished before the test starts.
            Play.Until(() => SAO.Get().isLoggedIn && Log().Contains("/registergame 200"));
            Play.Do("click LocationController.ComputerClick", "wait 0.6", "click PuzzleController.ButtonClick Geometry");
            PuzzleController c = UnityEngine.Object.FindObjectOfType<PuzzleController>();
            Play.Do("screen");
            Assert.True(Play.Printed("Title: Geometry : Question 1 of 10"));
            for (int q = 0; q < 10; q++)
            {
                // Each question looks up the correct button. Question 5 (q = 4) gets the next
                // index mod 3 instead, so exactly one answer is wrong and the score is 9 of 10.
                int right = Array.FindIndex(c.answerButtons, a => a.isCorrect);
                Play.Do("click PuzzleController.AnswerButtonClick " + (q == 4 ? (right + 1) % 3 : right), "wait 0.6");
            }
            Play.Do("screen");
            Assert.True(Play.Printed("ScoreValue: 9"));
            Assert.True(Play.Printed("FeedbackText: Good work on geometry: only a few slips left."));
            // Nine correct gives two stars, and that value is sent as the GeometryHighScore event.
            // The test then waits for the service to log its reply.
            Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, Sprites(c.stars));
            Assert.True(Play.Printed("[log] GeometryHighScoreEvent 2"));
            Play.Until(() => Log().Contains("/event 200 10800"));
            Assert.Contains("POST /event 200 10800", Log());

            // After a restart the menu button shows the saved stars; back leaves a running test for the menu, the menu for the office.
            c = Open(save);
            // Opening on the same save restarts with the stored profile, so the geometry button
            // shows the two stars kept from the run.
            Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, Sprites(c.gButton.stars));
            // Back during a running test returns to the menu. Back from the menu reloads the
            // office map, printing its scene line a second time.
            Play.Do("click PuzzleController.ButtonClick Conversions", "click PuzzleController.BackButtonClick", "wait 0.6");
            Assert.True(c.menu.isShow && !c.game.isShow);
            Play.Do("click PuzzleController.BackButtonClick", "wait 0.1");
            Assert.Equal(2, UnityEngine.World.Printed.Count(l => l == "[scene] OfficeMap"));
        }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void StarsFollowTheCorrectCountAndTheBestIsKept()
    {
        PuzzleController c = Open();
        c.currentPuzzleName = "AllTogetherNow";
        // Correct answers mapped to stars: 4 gives 0, 5 and 7 give 1, 8 and 9 give 2, 10 gives 3.
        // The last round of 9 scores 2, yet the saved best stays 3.
        foreach (var (correct, stars) in new[] { (4, 0), (5, 1), (7, 1), (8, 2), (10, 3), (9, 2) })
        {
            c.correctCount = correct;
            c.CalculateStars();
            Assert.Equal(stars, c.currentRoundStars);
        }
        Assert.Equal(3, Profile.Get().GetValue("$AllTogetherNow").num);
        Assert.Equal(new[] { "StarOn", "StarOn", "StarOn" }, Sprites(c.atnButton.stars));
    }

    [Fact]
    public void SplitCamelCaseSplitsBeforeEachCapitalButTheFirst()
    {
        PuzzleController c = Open();
        Assert.Equal(new[] { "Perimeter", "And", "Area" }, c.SplitCamelCase("PerimeterAndArea"));
        Assert.Equal(new[] { "Geometry" }, c.SplitCamelCase("Geometry"));
    }

    [Fact]
    public void FeedbackFollowsTheStarsWithFormulaHintsAndBadgeFlagsOnlyRise()
    {
        FeedbackData f = Open().feedbackData;
        FeedbackData.Feedback conversions = f.data.First(d => d.puzzleName == "Conversions");
        // Low star counts for Geometry and PerimeterAndArea open with formula hints.
        f.SetFeedback("Geometry", 1);
        Assert.StartsWith("Volume = length x width x height", f.feedback.text);
        f.SetFeedback("PerimeterAndArea", 1);
        Assert.StartsWith("Perimeter = the sum of all sides", f.feedback.text);
        // Two stars for Conversions sets twoStar. A later 0 leaves it set, and only initialising
        // with 3 raises threeStar. A star count of 4 has no feedback string.
        f.SetFeedback("Conversions", 2);
        Assert.Equal(conversions.feedback2, f.feedback.text);
        Assert.True(conversions.twoStar && !conversions.threeStar);
        f.SetFeedback("Conversions", 0);
        Assert.Equal(conversions.feedback0, f.feedback.text);
        Assert.True(conversions.twoStar);
        f.InitializeStarsForBadge("Conversions", 3);
        Assert.True(conversions.threeStar);
        Assert.Null(f.GetStringFromStars(conversions, 4));
    }
}
