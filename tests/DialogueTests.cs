/*
 * Plays dialogue scenes through the Play driver and checks what the dialogue view shows, what
 * dialogue commands do to the scene and the profile, and that the dialogue files agree with the
 * code. Talk clicks through a running dialogue and answers each option set from its list in order.
 * Saved drops the cached profile so that later reads come from what was stored. Most tests start a
 * scene, set $StartNode or counters, click on, then assert on printed output, found objects and
 * profile values.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Yarn.Unity;
using static Play;

public class DialogueTests
{
    /// <summary>Clicks on through the lines and picks the given answers (1 to 3) in turn, until the runner stops.</summary>
    static void Talk(params int[] answers)
    {
        // Index into answers; it moves on only when an option set is on screen. If answers has
        // fewer entries than the option sets met, answers[next++] throws.
        int next = 0;
        Play.Do("wait 2.1");
        // The loop ends after 60 rounds, or once no DialogueRunner is found or it has stopped
        // running; the ?. with == true counts a missing runner as stopped. An Answer1 object means
        // options are showing, so an answer is clicked instead of the global click.
        for (int i = 0; i < 60 && Object.FindObjectOfType<DialogueRunner>()?.isDialogueRunning == true; i++)
            Play.Do(GameObject.Find("Answer1") != null ? "click Answer" + answers[next++] : "click Dialogue.GlobalClick", "wait 2");
    }

    /// <summary>The profile as saved, read back from its file.</summary>
    static Profile Saved()
    {
        // Clearing the cached instance makes Profile.Get build the profile again instead of
        // returning the copy held in memory.
        Profile.instance = null;
        return Profile.Get();
    }

    [Fact]
    public void IntroductionTypesSkipsMovesTheSpeakerOffersOptionsAndEndsAtTheDroneFlight()
    {
        Play.Start("Introduction");
        Set("$StartNode", "IntroductionJan1");
        // At 1.4 seconds the line is still being typed, so the screen shows only its beginning and
        // not the whole line.
        Play.Do("wait 1.4", "screen");
        Assert.True(Play.Printed("RightBubbleText: Hi, I'm Jan"));
        Assert.False(Play.Printed("RightBubbleText: Hi, I'm Jan, the project manager. Welcome to the team!"));
        // The first click shows the rest, the second goes on.
        Play.Do("click Dialogue.GlobalClick");
        Assert.Equal("Hi, I'm Jan, the project manager. Welcome to the team!", Text("RightBubbleText"));
        Play.Do("click Dialogue.GlobalClick", "wait 2");
        Assert.Equal("First things first: this hard hat is yours.", Text("RightBubbleText"));
        Assert.NotNull(GameObject.Find("Models/HardHat(Clone)"));
        Play.Do("click Dialogue.GlobalClick", "wait 2");
        Assert.Equal("Thanks, it fits!", Text("LeftBubbleText"));
        Play.Do("click Dialogue.GlobalClick", "wait 2", "click Dialogue.GlobalClick", "wait 1");
        Assert.Equal("What does a manager do?", Text("Answer1Text"));
        Assert.Equal("Let's go to the site!", Text("Answer2Text"));
        // GameObject.Find also returns null for an inactive object, so this only proves that no
        // active third answer exists for this two-option node.
        Assert.Null(GameObject.Find("Answer3"));
        Assert.NotNull(GameObject.Find("Character/wave"));
        Play.Do("click Answer1", "wait 2.5");
        Assert.Null(GameObject.Find("Answer1"));
        Assert.Equal("We plan the work and keep crews, tools and time in order.", Text("RightBubbleText"));
        // Talk is given no answers, so any later option set would throw; the rest of this path
        // must offer none.
        Talk();
        Assert.True(Play.Printed("[scene] IntroTransition_02"));
        // These values come from the reloaded profile, so they must have been written out, not
        // just held in memory.
        Profile saved = Saved();
        Assert.True(saved.GetValue("$IsIntroductionDone").b);
        Assert.Equal("Construction", saved.GetValue("$Location").str);
        Assert.Equal(1, saved.GetValue("$ConstructionManuelConversation").num);
    }

    [Fact]
    public void LisaOpensThePhoneAMoviePlaysAndEndsThenTheDialogueGoesBack()
    {
        Play.Start("TrailerMap");
        Set("$Location", "Trailer");
        Set("$TrailerLisaConversation", 1);
        Play.Do("wait 2", "click LocationController.CharacterClick Lisa", "wait 1");
        Assert.True(Play.Printed("[scene] TrailerDialogue"));
        // The phone and its buttons are on screen only from <<ui|phone>> to its closing.
        Play.Do("wait 2", "screen");
        Assert.False(Play.Printed("Label: HardHats"));
        Play.Do("click Dialogue.GlobalClick", "wait 2", "click Dialogue.GlobalClick", "wait 0.6", "screen");
        Assert.True(Play.Printed("Back: Back") && Play.Printed("Label: Ladders"));
        DialoguePhone phone = Object.FindObjectOfType<DialoguePhone>();
        // The phone's clear mask is showing while the phone is open.
        Assert.True(phone.clearMask.isShow);
        Play.Do("click HardHats", "wait 0.1");
        Assert.True(Play.Printed("[movie] HardHats"));
        // While a movie plays, the phone's list cannot be scrolled; the wait that follows is long
        // enough for the movie to end and scrolling to return.
        Assert.True(phone.isPlaying && !phone.scrollView.interactable);
        Play.Do("wait 3.1");
        Assert.False(phone.isPlaying);
        Assert.True(phone.scrollView.interactable);
        // Back while a movie plays stops it and keeps the phone open, as does a tap outside held
        // over two frames; another tap outside closes it.
        Play.Do("click Ladders", "wait 0.5", "click Phone.BackClick");
        Assert.True(Play.Printed("[movie] Ladders"));
        Assert.True(!phone.isPlaying && phone.clearMask.isShow);
        Play.Do("click HardHats", "wait 0.5", "touch 10 10", "touch 10 10 stationary");
        Assert.True(!phone.isPlaying && phone.clearMask.isShow);
        Play.Do("touch 10 10");
        Assert.False(phone.clearMask.isShow);
        // The number of lines printed so far, so the next check looks only at what the following
        // screen prints.
        int shown = World.Printed.Count;
        Play.Do("wait 0.6", "screen");
        Assert.DoesNotContain(World.Printed.Skip(shown), l => l.Contains("Label: HardHats"));
        Talk();
        Play.Do("wait 0.1");
        // The dialogue must have returned to TrailerMap, which makes the second printed load of
        // that scene.
        Assert.Equal(2, World.Printed.Count(l => l == "[scene] TrailerMap"));
        // Saved() has replaced the cached profile, so the Profile.Get on the next line reads that
        // same reloaded profile.
        Assert.Equal(2, Saved().GetValue("$TrailerLisaConversation").num);
        Assert.True(Profile.Get().GetValue("$TrailerLisaUnlockVideo").b);
    }

    [Fact]
    public void AProfileCommandUnlocksItsItemAndShowsTheNotification()
    {
        Play.Start("TrailerDialogue");
        Set("$StartNode", "TrailerJan1");
        // The item is checked as locked before the dialogue, so its unlocked state afterwards
        // shows that the command unlocked it.
        Assert.True(Data.Get().GetItem("information", "management").isLocked);
        Talk();
        var note = Object.FindObjectOfType<RALTATIANotification>();
        Assert.True(note.isShowing);
        Assert.Equal("information", note.type);
        Assert.Equal("Becoming a Construction Manager", note.messageText.text);
        // The saved copy must hold the item both unlocked and marked new.
        Data.Item item = Saved().informations.First(i => i.id == "management");
        Assert.True(!item.isLocked && item.isNew);
        Assert.True(Profile.Get().GetValue("$TrailerJanVisitedOnce").b);
    }

    [Fact]
    public void ATradeSetsItsCounterAndNextSceneBeforeItsGameAndClearsItAfter()
    {
        Play.Start("ConstructionDialogue");
        Set("$StartNode", "ConstructionJohn1");
        Set("$NextScene", "IntroTransition_02");
        // The second answer is picked at the first option set and the first answer at the next.
        Talk(2, 1);
        Assert.Equal(2, Get("$ConstructionJohnConversation").num);
        Assert.Equal(2, Get("$CarpenterJordanConversation").num);
        Assert.Equal("LayoutSquareToolSelection", Get("$NextScene").str);
        Assert.True(Get("$CarpenterVisited").b);

        // The saw game's result node ends the trade: counter 3, no next scene.
        Play.Start("ConstructionDialogue");
        // Before this run the profile holds the counter and next scene that the saw game left, and
        // the dialogue starts at its result node.
        Set("$StartNode", "CarpenterJordan2B2");
        Set("$CarpenterJordanConversation", 2);
        Set("$NextScene", "SawToolSelection");
        Talk();
        Assert.Equal(3, Get("$CarpenterJordanConversation").num);
        Assert.Equal("", Get("$NextScene").str);
        Assert.Equal(2, World.Printed.Count(l => l == "[scene] MainMenu"));
    }

    [Fact]
    public void EveryNodeTheCodeNamesAndEveryJumpTargetExists()
    {
        // The repository root is taken to be four levels above the test binaries' folder, and it
        // holds src.
        string root = Path.GetFullPath(Path.Combine(System.AppContext.BaseDirectory, "../../../.."));
        string[] files = Directory.GetFiles(Path.Combine(root, "src/Resources/Dialogue"), "*.txt");
        // The stub parser keeps only nodes closed by "===", so a node without that line is neither
        // listed nor counted.
        var nodes = files.SelectMany(f => Yarn.Parser.Parse(File.ReadAllText(f))).ToList();
        var names = nodes.Select(n => n.name).ToHashSet();
        // A duplicate title would shrink the set, so equal counts mean every node title is
        // distinct.
        Assert.Equal(nodes.Count, names.Count);
        // Collects every node name that must exist. It takes string literals passed to Value(...)
        // in the source that start with a capital letter and contain a digit, for example
        // Value("TrailerJan1") gives TrailerJan1. It adds nodes 1 and 2 of five characters, since
        // "OfficeFred" + 1 gives "OfficeFred1", and three fixed names. It also adds the target of
        // each [[...]] line: the word after the last bar, or the whole text when there is no bar.
        var wanted = Directory.GetFiles(Path.Combine(root, "src"), "*.cs")
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Value\(""([A-Z]\w+\d\w*)""\)").Select(m => m.Groups[1].Value))
            .Concat(new[] { "ConstructionJohn", "ConstructionManuel", "OfficeFred", "OfficeMaria", "TrailerJan" }.SelectMany(c => new[] { c + 1, c + 2 }))
            .Concat(new[] { "TrailerLisa3", "LaborerJamie2A1", "LaborerJamieRepeat2A1" })
            .Concat(nodes.SelectMany(n => n.lines).Select(l => Regex.Match(l, @"^\[\[(?:.*\|)?(\w+)\]\]$")).Where(m => m.Success).Select(m => m.Groups[1].Value));
        // Each missing name is listed once, so a failure shows exactly what is absent.
        Assert.Empty(wanted.Where(n => !names.Contains(n)).Distinct());
    }
}
