using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Calnoro.Net;
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The account service stand-in, run in-process on a free loopback port, and waits for its replies.</summary>
public static class Account
{
    /// <summary>A fresh service (no sessions, no events sent yet); returns its root address.</summary>
    public static string Start()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        AccountServer.Build(port, Path.Combine(AppContext.BaseDirectory, "accounts.json")).StartAsync().Wait();
        return "http://127.0.0.1:" + port;
    }

    /// <summary>Runs frames until the condition holds (replies arrive on the real clock), for at most frames / 100 s.</summary>
    public static void Until(Func<bool> done, int frames = 500)
    {
        for (int i = 0; i < frames && !done(); i++) { World.Frame1(); Thread.Sleep(10); }
    }

    public static void SignIn()
    {
        Play.Do("wait 0.2", "type EmailInput test@example.com", "type PasswordInput password", "click SAOGhost.SignInButtonClick");
        Until(() => SAO.Get().isLoggedIn);
    }

    public static string Text(string name) => Commands.Find(name).GetComponent<Text>().text;
    public static bool Shown(string name) => Commands.Find(name).GetComponent<Animator>().GetInteger("IsShow") == 1;
}

public class OverlayTests
{
    [Fact]
    public void SignInFailsOnEmptyAndWrongPasswordThenOpensPagesSendsTheCertificateAndSignsOut()
    {
        Play.Start("MainMenu", Account.Start());
        Play.Do("wait 0.2", "click SAOGhost.SkillArcadeButtonClick", "click SAOGhost.SignInButtonClick");
        Assert.True(Account.Shown("MainPanel"));
        Assert.Equal("Please enter both email address and password.", Account.Text("ErrorMessage"));
        Play.Do("type EmailInput test@example.com", "type PasswordInput wrong", "click SAOGhost.SignInButtonClick");
        Account.Until(() => Account.Text("ErrorMessage").StartsWith("[1"));
        Assert.Equal("[10504]: invalid password", Account.Text("ErrorMessage"));

        Play.Do("type PasswordInput password", "click SAOGhost.SignInButtonClick");
        Account.Until(() => SAO.Get().isLoggedIn);
        Assert.Equal("Test Player", Account.Text("BannerName"));
        Assert.Equal("TP", Account.Text("Initials"));

        Play.Do("click SAOGhost.ProfileButtonClick", "click SAOGhost.SignUpButtonClick", "click SAOGhost.ForgetPasswordButtonClick");
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/profile/" + SAO.Get().profile.accessToken + "?browser=plugin"));
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/signup?from=calnorogames.fcm"));
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/changepassword"));

        Play.Do("click SAOGhost.EmailCertificateButton_OnClick", "click SAOGhost.SendCertificateEmailButton_OnClick");
        Assert.Equal("Certificate sent to <b>test@example.com</b>", Account.Text("EmailSentLabel"));
        Account.Until(() => Account.Shown("EmailSent"));
        Assert.True(Account.Shown("EmailSent"));

        Play.Do("click SAOGhost.SignOutButtonClick", "wait 0.1");
        Assert.Equal(2, World.Printed.Count(l => l == "[scene] MainMenu"));
        Assert.False(SAO.Get().isLoggedIn);
        Assert.Equal("SIGN IN?", Account.Text("BannerName"));
        Assert.Equal("", SAO.Get().profile.refreshToken);
    }

    [Fact]
    public void RestartWithTheSameSaveRefreshesTheTokenSilentlyAndKeepsProgress()
    {
        string url = Account.Start(), save = Play.Start("MainMenu", url);
        Account.SignIn();
        Profile.Get().SetValue("$IsNonInteractiveIntroductionDone", new Yarn.Value(true));

        Boot.Start(save, url, "MainMenu");
        Play.Do("wait 0.2");
        Account.Until(() => SAO.Get() != null && SAO.Get().isLoggedIn);
        Play.Do("wait 1.5");
        Assert.Equal("TP", Account.Text("Initials"));
        Assert.Equal("Test Player", Account.Text("BannerName"));
        Play.Do("click Menu.CheckWhereToGo", "wait 0.6");
        Assert.True(Play.Printed("Map"));

        // A service that does not know the saved token refuses the refresh: the overlay asks for sign-in.
        Boot.Start(save, Account.Start(), "MainMenu");
        Play.Do("wait 0.2");
        Account.Until(() => Account.Shown("SkillArcadeIcon"));
        Play.Do("wait 1");
        Assert.False(SAO.Get().isLoggedIn);
        Assert.Equal("", Account.Text("Initials"));
    }

    [Fact]
    public void ContentTabsListTheItemsAndAnUnlockedItemOpensItsAddressAndSendsItsEvent()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        Play.Do("click Content.OpenContent Links", "screen");
        Assert.True(Play.Printed("LinkNewIcon: [NewIcon]") && Play.Printed("LinkNewIcon: [LockIcon]"));
        Assert.Equal(new[] { "Tap here to view", "Tap here to view", "Keep exploring to unlock" }, Commands.Find("LinksPanel").GetComponentsInChildren<RALTATIAContentLinkItem>().Select(i => i.link.text));
        Assert.Equal("1", Account.Text("LinksTabCount"));
        Play.Do("click LinkItem(Clone)#3.Click", "click LinkItem(Clone)#1.Click");
        Assert.True(Play.Printed("[error] click LinkItem(Clone)#3.Click: LinkItem(Clone) is not interactable"));
        Assert.True(Play.Printed("[webview] https://www.example.org/safety?threeDigitZip=94105"));
        Assert.Equal(0, Commands.Find("LinksTabCircle").GetComponent<CanvasGroup>().alpha);

        Play.Do("click Content.OpenContent Applications", "screen");
        Assert.Equal("Opportunities", Account.Text("ContentTitle"));
        Assert.True(Play.Printed("ApplicationLockIcon: [LockIcon]"));
        Assert.Equal(new[] { true, false, false }, Commands.Find("OpportunitiesPanel").GetComponentsInChildren<Button>().Select(b => b.interactable));
        Play.Do("click ApplicationItem(Clone)#1.Click");
        Assert.True(Play.Printed("[webview] https://www.example.org/apply/apprenticeship?threeDigitZip=94105"));

        // Opening the games tab unlocks every game.
        Play.Do("click Content.OpenContent Games", "click GameItem(Clone)#3.Click");
        Assert.True(Play.Printed("[webview] https://www.example.org/games/routegame"));
        Play.Do("click Content.OpenContent Badges");
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/profile/" + SAO.Get().profile.accessToken + "?game=calnorogames.fcm&browser=plugin"));

        // The three clicks' events reached the service: sending them again is no one's first time.
        string reply = null;
        var events = new[] { SAOProfile.InformationLinksEvent, SAOProfile.ApplicationLinksEvent, SAOProfile.GameLinksEvent }
            .Select(e => new SAOBackEnd.SendEventsPayload.Event(e, new List<SAOBackEnd.SendEventsPayload.EventData>())).ToList();
        SAOBackEnd.SendEvents(new SAOBackEnd.SendEventsPayload(SAO.Get().profile.accessToken, "YOUR_GAME_ID", events), r => reply = r.body);
        Account.Until(() => reply != null);
        Assert.Contains("\"firstTime\":[]", reply);
    }

    [Fact]
    public void ANotificationShowsItsMessageAndItsClickOpensItsTab()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        SAO.Get().ShowNotification("information", "A new link", "");
        Assert.True(Account.Shown("Notification"));
        Assert.Equal("A new link", Account.Text("NotificationText"));
        Play.Do("click Content.NotificationClick Notification");
        Assert.Equal("Links", Account.Text("ContentTitle"));
        Play.Do("wait 5");
        Assert.False(Account.Shown("Notification"));

        SAO.Get().ShowNotification("video", "Nothing", "");
        Assert.True(Play.Printed("[error] Unknown notification type: video"));
        Assert.False(Account.Shown("Notification"));
    }

    [Fact]
    public void EachBadgeEventShowsItsBadgeOnceAndClosingShowsTheNext()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        SAO.Get().SendEvent(SAOProfile.StartWithSafetyEvent, "true");
        SAO.Get().SendEvent(SAOProfile.ChattyEvent, "true");
        SAO.Get().SendEvent(SAOProfile.StartWithSafetyEvent, "true");
        Account.Until(() => Account.Shown("BadgePanel"));
        Assert.Equal("Start With Safety", Account.Text("BadgeTitle"));
        Assert.Equal(1, Commands.Find("BadgeImage").GetComponent<Image>().sprite.texture.width);

        Play.Do("click BadgePanel.Hide");
        Account.Until(() => Account.Shown("BadgePanel"));
        Assert.Equal("Chatty", Account.Text("BadgeTitle"));
        Play.Do("click BadgePanel.Hide");
        Account.Until(() => Account.Shown("BadgePanel"), 50);
        Assert.False(Account.Shown("BadgePanel"));
    }

    [Fact]
    public void TheServiceErrorCodesReachTheOverlaysCallbacks()
    {
        Play.Start("MainMenu", Account.Start());
        var codes = new List<int>();
        API.OnFinish add = r => codes.Add(SAOBody.FromJsonString<SAOBackEnd.RegisterGameBody>(r.body).code);
        SAOBackEnd.LogIn(new SAOBackEnd.LogInPayload("test@example.com", ""), add);
        SAOBackEnd.LogIn(new SAOBackEnd.LogInPayload("nobody@example.com", "password"), add);
        SAOBackEnd.RefreshToken(new SAOBackEnd.RefreshTokenPayload("old", "old"), add);
        SAOBackEnd.GetProfile(new SAOBackEnd.GetProfilePayload("old"), add);
        SAOBackEnd.RegisterGame(new SAOBackEnd.RegisterGamePayload("old", "YOUR_GAME_ID"), add);
        SAOBackEnd.SendEvents(new SAOBackEnd.SendEventsPayload("old", "YOUR_GAME_ID", new List<SAOBackEnd.SendEventsPayload.Event>()), add);
        SAOBackEnd.SendCertificateEmail(new SAOBackEnd.SendCertificateEmailPayload("nobody@example.com", "Test", "SK1"), add);
        Account.Until(() => codes.Count == 7);
        Assert.Equal(new[] { 10501, 10503, 10903, 10603, 10703, 10804, 12203 }, codes);
        Assert.All(codes, c => Assert.True(SAOBackEnd.GetResponseCode(c).isError));
    }
}
