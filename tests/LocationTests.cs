/*
 * Drives the location maps. Visit sets $Location and any given profile values, then loads that
 * location's map, so the values are in place when the map starts. The tests check each character
 * button's icon, the order of its show animation, what a click stores before the dialogue scene
 * loads, the completion flags derived from conversation counters, and when the computer unlocks.
 * Button, Icon and Triggered read a button's LocationButton, its sprite name, and whether its
 * Animator's parameters contain the given name.
 */
using UnityEngine;
using Xunit;
using static MapTests;
using static Play;

public class LocationTests
{
    static LocationButton Button(string name) => Commands.Find(name).GetComponent<LocationButton>();
    static string Icon(string name) => Button(name).image.sprite.name;
    static bool Triggered(string name, string trigger) => Button(name).GetComponent<Animator>().parameters.ContainsKey(trigger);

    static void Visit(string location, params (string key, object value)[] values)
    {
        Set("$Location", location);
        foreach (var (key, value) in values) Set(key, value);
        Go(location + "Map");
    }

    [Fact]
    public void ButtonsShowTheirIconsAndAClickOpensTheDialogueAtLocationCharacterAndCounter()
    {
        Menu();
        Visit("Construction", ("$ConstructionJohnConversation", 1), ("$ConstructionJohnNewConversation", true), ("$ConstructionJohnUnlockVideo", true),
            ("$ConstructionManuelConversation", 1), ("$ConstructionManuelUnlockGame", true), ("$ConstructionManuelUnlockVideo", true));
        Assert.Equal(new[] { "ConstructionMap", "Map" }, SceneLoader.Get().scenes);
        // John has a new conversation, so he shows Exclaim. Manuel shows Video while his video is
        // unlocked, and Game once only his game is unlocked.
        Assert.Equal("Exclaim", Icon("John"));
        Assert.Equal("Video", Icon("Manuel"));
        // Manuel starts at scale zero, hidden until his own show trigger.
        Assert.Equal(Vector3.zero, Button("Manuel").transform.localScale);

        // The new conversation shows first, the others after.
        Play.Do("wait 0.5");
        Assert.True(Triggered("John", "Show"));
        Assert.Equal(Vector3.zero, Button("Manuel").transform.localScale);
        Play.Do("wait 1");
        // By 1.5 seconds Manuel has his NotImportantShow trigger and full scale, half a second or
        // more after John's Show.
        Assert.True(Triggered("Manuel", "NotImportantShow"));
        Assert.Equal(Vector3.one, Button("Manuel").transform.localScale);

        // The click hides the other buttons. After 0.6 seconds it has stored the node, built from
        // location, character and counter (Construction + Manuel + 1 gives ConstructionManuel1),
        // and the character, and has loaded the dialogue.
        Play.Do("click LocationController.CharacterClick Manuel");
        Assert.True(Triggered("John", "Hide"));
        Play.Do("wait 0.6");
        Assert.Equal("ConstructionManuel1", Get("$StartNode").str);
        Assert.Equal("Manuel", Get("$Character").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));

        // Without the video unlock, the game unlock decides the icon.
        Set("$ConstructionManuelUnlockVideo", false);
        Go("ConstructionMap");
        Assert.Equal("Game", Icon("Manuel"));
        Play.Do("click LocationController.GoBackToMap", "wait 0.6");
        Assert.True(Play.Printed("[scene] Map"));
    }

    [Fact]
    public void CountersAtTheirCompletionValuesSetTheFlagsAndAllButJanCompletesTheGame()
    {
        Menu();
        // John is complete at 2. Manuel at 1 leaves his flag unset, which reads as null rather
        // than false.
        Visit("Construction", ("$ConstructionJohnConversation", 2), ("$ConstructionManuelConversation", 1));
        Assert.True(Get("$IsJohnComplete").b);
        Assert.Null(Get("$IsManuelComplete"));

        Visit("Office", ("$OfficeFredConversation", 2), ("$OfficeMariaConversation", 2));
        Assert.True(Get("$IsFredComplete").b);
        Assert.True(Get("$IsMariaComplete").b);

        Visit("Trailer", ("$TrailerLisaConversation", 2), ("$TrailerJanConversation", 1));
        // Lisa completes only at 3, while Fred and Maria complete at 2.
        Assert.Null(Get("$IsLisaComplete"));
        Visit("Trailer", ("$TrailerLisaConversation", 3));
        Assert.True(Get("$IsLisaComplete").b);
        Assert.Null(Get("$IsJanComplete"));
        Assert.Null(Get("$AllConversationComplete"));

        // Manuel's flag was the last one missing apart from Jan's, so OnlyJanLeft and
        // AllConversationComplete are set while Jan is still at 1.
        Visit("Construction", ("$ConstructionManuelConversation", 2));
        Assert.True(Get("$IsManuelComplete").b);
        Assert.True(Get("$OnlyJanLeft").b);
        Assert.True(Get("$AllConversationComplete").b);

        Visit("Trailer", ("$TrailerJanConversation", 2));
        Assert.True(Get("$IsJanComplete").b);
    }

    [Fact]
    public void TheComputerUnlocksOnceAllIsCompleteAndOpensThePracticeTests()
    {
        Menu();
        // Before everything is complete, the computer button is disabled, its counter is unset and
        // its name is not printed.
        Visit("Office", ("$OfficeMariaConversation", 1));
        Play.Do("wait 2", "screen");
        Assert.False(Button("Computer").isEnabled);
        Assert.Null(Get("$TrailerComputerConversation"));
        Assert.Equal("MainMenu", SceneLoader.Get().scenes[1]);
        // Maria at 1, with no new conversation or unlocks set, shows the Empty icon.
        Assert.Equal("Empty", Icon("Maria"));
        Assert.True(Play.Printed("Name: Maria"));
        Assert.False(Play.Printed("Name: Computer"));

        // AllConversationComplete alone is enough: the trailer map then sets the computer counter
        // to 1, enables its button and shows Exclaim.
        Visit("Trailer", ("$AllConversationComplete", true));
        Assert.Equal(1f, Get("$TrailerComputerConversation").num);
        Assert.True(Button("Computer").isEnabled);
        Assert.Equal("Exclaim", Icon("Computer"));
        Play.Do("wait 1", "screen");
        Assert.True(Play.Printed("Name: Computer"));
        Play.Do("click LocationController.ComputerClick", "wait 0.6");
        Assert.True(Play.Printed("[scene] Puzzle"));
    }
}
