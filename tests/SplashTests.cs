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
}
