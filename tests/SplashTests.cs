/*
 * Drives the splash scene with timed waits and checks two things: when the MainMenu scene line is
 * printed, and how the Fader image's alpha and raycast blocking change around that switch.
 */
using UnityEngine.UI;
using Xunit;

public class SplashTests
{
    [Fact]
    public void SplashOpensTheMainMenuAfterTwoSeconds()
    {
        Play.Start();
        Play.Do("wait 1.9");
        Assert.False(Play.Printed("[scene] MainMenu"));
        Play.Do("wait 1");
        Assert.True(Play.Printed("[scene] MainMenu"));
    }

    [Fact]
    public void TheFaderDarkensWhileTheSceneChangesAndTheNextSceneClearsIt()
    {
        Play.Start();
        // At 2.3 s the fader is already darkening and blocking input. The MainMenu line is only
        // asserted once 2.6 s have passed.
        Play.Do("wait 2.3");
        RawImage fader = Commands.Find("Fader").GetComponent<RawImage>();
        Assert.True(fader.color.a > 0.3f && fader.raycastTarget);
        Play.Do("wait 0.3");
        Assert.True(Play.Printed("[scene] MainMenu"));
        Assert.True(Commands.Find("Fader").GetComponent<RawImage>().color.a > 0.5f);
        Play.Do("wait 0.5");
        fader = Commands.Find("Fader").GetComponent<RawImage>();
        Assert.True(fader.color.a == 0 && !fader.raycastTarget);
    }
}
