/*
 * Times the scripted intro scenes: each check starts a scene, waits until just short of the moment
 * the next scene should load and then just past it, and compares the printed scene lines and the
 * profile values set on the way. The first test also drives the non-interactive intro with key
 * presses.
 */
using Xunit;

public class IntroTests
{
    [Fact]
    public void ImagesAdvanceOnKeysThenJackieSpeaksAndTheCarRideFollows()
    {
        Play.Start("NonInteractiveIntroduction");
        Play.Do("wait 2.1", "key", "wait 3", "key", "wait 1.5");
        // Half typed: a key shows the rest of the line at once.
        Play.Do("key", "screen", "wait 0.5");
        Assert.True(Play.Printed("JackieText: Hi, I'm Jackie. Welcome to the construction site!"));
        Play.Do("key", "wait 2", "key", "wait 0.9");
        // Just before the switch, the done flag is already stored but the next scene is not yet
        // printed; 0.2 seconds more brings it.
        Assert.False(Play.Printed("[scene] IntroTransition_01"));
        Assert.True(Profile.Get().GetValue("$IsNonInteractiveIntroductionDone").b);
        Play.Do("wait 0.2");
        Assert.True(Play.Printed("[scene] IntroTransition_01"));
    }

    [Fact]
    public void CarRideDroneFlightAndOfficeTransitionMoveOnAfterTheirTimes()
    {
        Play.Start("IntroTransition_01");
        Play.Do("wait 11.9");
        Assert.False(Play.Printed("[scene] Introduction"));
        Play.Do("wait 0.2");
        Assert.True(Play.Printed("[scene] Introduction"));
        // The car ride leaves the first introduction node in $StartNode for the Introduction
        // scene.
        Assert.Equal("IntroductionJan1", Profile.Get().GetValue("$StartNode").str);

        Play.Start("IntroTransition_01");
        // With the introduction marked done, the same transition goes to Map instead.
        Profile.Get().SetValue("$IsIntroductionDone", new Yarn.Value(true));
        Play.Do("wait 12.1");
        Assert.True(Play.Printed("[scene] Map"));

        Play.Start("IntroTransition_02");
        Play.Set("$Location", "Construction");
        Play.Do("wait 13.9");
        Assert.False(Play.Printed("[scene] ConstructionMap"));
        Play.Do("wait 0.2");
        Assert.True(Play.Printed("[scene] ConstructionMap"));

        // Four seconds, then the load's own one-second delay.
        Play.Start("OfficeTransition");
        Play.Set("$Location", "Office");
        Play.Do("wait 4.9");
        Assert.False(Play.Printed("[scene] OfficeMap"));
        Play.Do("wait 0.2");
        Assert.True(Play.Printed("[scene] OfficeMap"));
    }
}
