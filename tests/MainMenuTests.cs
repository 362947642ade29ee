/*
 * Drives the main menu and checks its effects on the saved profile. Reset removes saved progress,
 * both in memory and in profile.json, and marks viewed links as new again. After a reset, Start
 * leads to the introduction whether or not the player is signed in. The credits panel fades in and
 * out through its CanvasGroup alpha.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void SignedOutStartGoesToTheIntroductionResetClearsProgressCreditsShowAndHideALinkOpens()
    {
        Play.Start("MainMenu");
        Play.Do("wait 0.2");
        // The flag is set only so Reset has progress to clear. The next two asserts check it is
        // gone from memory and from the save file.
        Profile.Get().SetValue("$IsNonInteractiveIntroductionDone", new Yarn.Value(true));
        Play.Do("click ResetButton");
        Assert.False(Profile.Get().HasValue("$IsNonInteractiveIntroductionDone"));
        Assert.DoesNotContain("IsNonInteractiveIntroductionDone", System.IO.File.ReadAllText(Application.persistentDataPath + "/profile.json"));

        GameObject panel = Commands.Find("Credits").GetComponent<Credits>().creditPanel.gameObject;
        Assert.False(panel.activeSelf);
        // Each 0.6 s wait lets the fade finish, so alpha reads its end value: 1 after opening and
        // 0 after Back.
        Play.Do("click CreditsButton", "wait 0.6");
        Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
        Play.Do("click CreditsBackButton", "wait 0.6");
        Assert.Equal(0, panel.GetComponent<CanvasGroup>().alpha);

        Play.Do("click Link", "click StartButton", "wait 0.6");
        Assert.True(Play.Printed("[open] https://university.example/construction-management"));
        Assert.True(Play.Printed("NonInteractiveIntroduction"));
    }

    [Fact]
    public void AfterResetASignedInPlayerStartsAtTheIntroductionAgain()
    {
        Play.Start("MainMenu");
        Play.Do("wait 0.2");
        Profile.Get().SetValue("$IsNonInteractiveIntroductionDone", new Yarn.Value(true));
        Calnoro.SkillArcade.SAO.Get().isLoggedIn = true;
        Play.Do("click ResetButton", "click StartButton", "wait 0.6");
        Assert.True(Play.Printed("[scene] NonInteractiveIntroduction"));
    }

    [Fact]
    public void ResetGivesBackAViewedLinkAsNew()
    {
        // Signs in against a fresh account service before the links tab is opened. Clicking the
        // first link item clears its new flag, and Reset sets it again.
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        Play.Do("click Content.OpenContent Links", "click LinkItem(Clone)#1.Click");
        Assert.False(Profile.Get().informations[0].isNew);
        Play.Do("click Menu.ResetButton");
        Assert.True(Profile.Get().informations[0].isNew);
    }
}
