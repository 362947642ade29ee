/*
 * Runs the overlay's sign-in, content, notification and badge flows against an account service
 * started inside the test process on a loopback port. The address Account.Start returns is passed
 * to Play.Start or Boot.Start so the game sends its requests there. SignIn types the credentials
 * and runs frames until the overlay reports a signed-in player. Replies arrive on the real clock,
 * so tests wait with Play.Until rather than fixed simulated waits. A panel counts as shown when
 * its Animator's IsShow is 1, which Account.Shown reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Calnoro.SkillArcade;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The account service stand-in, run in-process on a free loopback port, and waits for its replies.</summary>
public static class Account
{
    /// <summary>A fresh service (no sessions, no events sent yet); returns its root address.</summary>
    public static string Start()
    {
        // Port 0 lets the system choose a free port. The listener is stopped at once so the
        // service can bind that same number.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        // Builds a new service from accounts.json beside the test binaries and blocks until it has
        // started, so the game's first request finds it listening.
        AccountServer.Build(port, Path.Combine(AppContext.BaseDirectory, "accounts.json")).StartAsync().Wait();
        return "http://127.0.0.1:" + port;
    }

    public static void SignIn()
    {
        Play.Do("wait 0.2", "type EmailInput test@example.com", "type PasswordInput password", "click SAOGhost.SignInButtonClick");
        // Sign-in goes over the network, so frames run until the flag flips, for at most 500
        // frames of 10 ms, about 5 s, by Until's default.
        Play.Until(() => SAO.Get().isLoggedIn);
    }

    /// <summary>
    /// IsShow 1 is the shown state of the overlay's animated panels; any other value counts as
    /// hidden.
    /// </summary>
    public static bool Shown(string name) => Commands.Find(name).GetComponent<Animator>().GetInteger("IsShow") == 1;
}

public class OverlayTests
{
    [Fact]
    public void SignInFailsOnEmptyAndWrongPasswordThenOpensPagesSendsTheCertificateAndSignsOut()
    {
        Play.Start("MainMenu", Account.Start());
        // With both fields empty, the fixed prompt appears at once, with no wait. A wrong password
        // goes to the service, and its error comes back as "[code]: message".
        Play.Do("wait 0.2", "click SAOGhost.SkillArcadeButtonClick", "click SAOGhost.SignInButtonClick");
        Assert.True(Account.Shown("MainPanel"));
        Assert.Equal("Please enter both email address and password.", Play.Text("ErrorMessage"));
        Play.Do("type EmailInput test@example.com", "type PasswordInput wrong", "click SAOGhost.SignInButtonClick");
        // Waiting for text that starts with "[1" keeps the earlier prompt from ending the wait,
        // since the codes here, such as 10504, begin that way.
        Play.Until(() => Play.Text("ErrorMessage").StartsWith("[1"));
        Assert.Equal("[10504]: invalid password", Play.Text("ErrorMessage"));

        Play.Do("type PasswordInput password", "click SAOGhost.SignInButtonClick");
        Play.Until(() => SAO.Get().isLoggedIn);
        // The initials come from the profile name: Test Player gives TP.
        Assert.Equal("Test Player", Play.Text("BannerName"));
        Assert.Equal("TP", Play.Text("Initials"));

        // The profile page address carries the current access token and the sign-up page carries
        // the game ID. All three pages open in the web view, which prints [webview] lines.
        Play.Do("click SAOGhost.ProfileButtonClick", "click SAOGhost.SignUpButtonClick", "click SAOGhost.ForgetPasswordButtonClick");
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/profile/" + SAO.Get().profile.accessToken + "?browser=plugin"));
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/signup?from=" + SAOProfile.GameID));
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/changepassword"));

        // The label naming the player's email is set at once. The EmailSent panel appears only
        // after the reply, hence the Until.
        Play.Do("click SAOGhost.EmailCertificateButton_OnClick", "click SAOGhost.SendCertificateEmailButton_OnClick");
        Assert.Equal("Certificate sent to <b>test@example.com</b>", Play.Text("EmailSentLabel"));
        Play.Until(() => Account.Shown("EmailSent"));
        Assert.True(Account.Shown("EmailSent"));

        // Sign-out reloads the main menu, so its scene line is printed a second time, and the
        // stored refresh token becomes empty.
        Play.Do("click SAOGhost.SignOutButtonClick", "wait 0.1");
        Assert.Equal(2, World.Printed.Count(l => l == "[scene] MainMenu"));
        Assert.False(SAO.Get().isLoggedIn);
        Assert.Equal("SIGN IN?", Play.Text("BannerName"));
        Assert.Equal("", SAO.Get().profile.refreshToken);
    }

    [Fact]
    public void RestartWithTheSameSaveRefreshesTheTokenSilentlyAndKeepsProgress()
    {
        // The save folder is kept so each Boot.Start below restarts the game on the same profile
        // against a different service.
        string url = Account.Start(), save = Play.Start("MainMenu", url);
        Account.SignIn();
        Profile.Get().SetValue("$IsNonInteractiveIntroductionDone", new Yarn.Value(true));

        // Restarting against the same service refreshes the saved token without typing, and the
        // banner fills in. Because the introduction was marked done, CheckWhereToGo then goes to
        // the map.
        Boot.Start(save, url, "MainMenu");
        Play.Do("wait 0.2");
        Play.Until(() => SAO.Get() != null && SAO.Get().isLoggedIn);
        Play.Do("wait 1.5");
        Assert.Equal("TP", Play.Text("Initials"));
        Assert.Equal("Test Player", Play.Text("BannerName"));
        Play.Do("click Menu.CheckWhereToGo", "wait 0.6");
        Assert.True(Play.Printed("Map"));

        // A service that takes the refresh but refuses the profile: the overlay still offers sign-in.
        var refusing = WebApplication.CreateSlimBuilder();
        // The host picks the port itself; the bound address is read back from service.Urls.
        refusing.WebHost.UseUrls("http://127.0.0.1:0");
        var service = refusing.Build();
        // Both expiry dates are set at long.MaxValue, so only the profile request answers with an
        // error, code 10603.
        service.MapPost("/refreshtoken", () => Results.Json(new { code = 10900, data = new { expireDate = long.MaxValue, refreshTokenExpireDate = long.MaxValue } }));
        service.MapPost("/getprofile", () => Results.Json(new { code = 10603, message = "invalid access token" }));
        service.StartAsync().Wait();
        Boot.Start(save, service.Urls.First(), "MainMenu");
        Play.Do("wait 0.2");
        Play.Until(() => Play.Text("ErrorMessage").StartsWith("[1"));
        Play.Do("wait 1.5");
        Assert.Equal("[10603]: invalid access token", Play.Text("ErrorMessage"));
        // After the refused profile, the loading icon is faded out, the sign-in button faded back
        // in, and the player stays signed out.
        Assert.Equal(0, Commands.Find("LoadingIcon").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, Commands.Find("SkillArcadeButton").GetComponent<CanvasGroup>().alpha);
        Assert.False(SAO.Get().isLoggedIn);

        // A service that does not know the saved token refuses the refresh: the overlay asks for sign-in.
        Boot.Start(save, Account.Start(), "MainMenu");
        // The extra second after the sign-in icon appears gives any late reply time to arrive
        // before the asserts check that nobody is signed in.
        Play.Do("wait 0.2");
        Play.Until(() => Account.Shown("SkillArcadeIcon"));
        Play.Do("wait 1");
        Assert.False(SAO.Get().isLoggedIn);
        Assert.Equal("", Play.Text("Initials"));
    }

    [Fact]
    public void ContentTabsListTheItemsAndAnUnlockedItemOpensItsAddressAndSendsItsEvent()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        // Unlocked links show a new icon and the third shows a lock. Clicking a locked item is an
        // expected error from the command runner.
        Play.Do("click Content.OpenContent Links", "screen");
        Assert.True(Play.Printed("LinkNewIcon: [NewIcon]") && Play.Printed("LinkNewIcon: [LockIcon]"));
        Assert.Equal(new[] { "Tap here to view", "Tap here to view", "Keep exploring to unlock" }, Commands.Find("LinksPanel").GetComponentsInChildren<RALTATIAContentLinkItem>().Select(i => i.link.text));
        Assert.Equal("1", Play.Text("LinksTabCount"));
        Play.Expect("LinkItem(Clone)#3 cannot be pressed");
        Play.Do("click LinkItem(Clone)#3", "click LinkItem(Clone)#1");
        Assert.True(Play.Printed("[error] click LinkItem(Clone)#3: LinkItem(Clone)#3 cannot be pressed"));
        // The first link opens its address with the player's three-digit zip appended, after which
        // the tab's circle is faded out.
        Assert.True(Play.Printed("[webview] https://www.example.org/safety?threeDigitZip=94105"));
        Assert.Equal(0, Commands.Find("LinksTabCircle").GetComponent<CanvasGroup>().alpha);

        Play.Do("click Content.OpenContent Applications", "screen");
        Assert.Equal("Opportunities", Play.Text("ContentTitle"));
        Assert.True(Play.Printed("ApplicationLockIcon: [LockIcon]"));
        // In the opportunities tab only the first button is interactable.
        Assert.Equal(new[] { true, false, false }, Commands.Find("OpportunitiesPanel").GetComponentsInChildren<Button>().Select(b => b.interactable));
        Play.Do("click ApplicationItem(Clone)#1");
        Assert.True(Play.Printed("[webview] https://www.example.org/apply/apprenticeship?threeDigitZip=94105"));

        // Opening the games tab unlocks every game.
        Play.Do("click Content.OpenContent Games", "click GameItem(Clone)#3");
        // Game addresses carry no zip. The Badges tab opens the profile page with the access token
        // and game ID.
        Assert.True(Play.Printed("[webview] https://www.example.org/games/routegame"));
        Play.Do("click Content.OpenContent Badges");
        Assert.True(Play.Printed("[webview] https://profile.game-service.example/profile/" + SAO.Get().profile.accessToken + "?game=" + SAOProfile.GameID + "&browser=plugin"));
    }

    [Fact]
    public void ANotificationShowsItsMessageAndItsClickOpensItsTab()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        // An "information" notification shows its text, and clicking it opens the Links tab.
        // Within 5 s it has hidden itself.
        SAO.Get().ShowNotification("information", "A new link", "");
        Assert.True(Account.Shown("Notification"));
        Assert.Equal("A new link", Play.Text("NotificationText"));
        Play.Do("click Content.NotificationClick Notification");
        Assert.Equal("Links", Play.Text("ContentTitle"));
        Play.Do("wait 5");
        Assert.False(Account.Shown("Notification"));

        // An unknown type is an expected error and shows no notification.
        Play.Expect("Unknown notification type: video");
        SAO.Get().ShowNotification("video", "Nothing", "");
        Assert.True(Play.Printed("[error] Unknown notification type: video"));
        Assert.False(Account.Shown("Notification"));
    }

    [Fact]
    public void EachBadgeEventShowsItsBadgeOnceAndClosingShowsTheNext()
    {
        Play.Start("MainMenu", Account.Start());
        Account.SignIn();
        // StartWithSafety is sent twice and Chatty once. Badges are shown one at a time in arrival
        // order, each only once, and hiding one brings up the next.
        SAO.Get().SendEvent(SAOProfile.StartWithSafetyEvent, "true");
        SAO.Get().SendEvent(SAOProfile.ChattyEvent, "true");
        SAO.Get().SendEvent(SAOProfile.StartWithSafetyEvent, "true");
        Play.Until(() => Account.Shown("BadgePanel"));
        Assert.Equal("Start With Safety", Play.Text("BadgeTitle"));
        // A texture width of 1 shows that a badge image was put on the panel.
        Assert.Equal(1, Commands.Find("BadgeImage").GetComponent<Image>().sprite.texture.width);

        Play.Do("click BadgePanel.Hide");
        Play.Until(() => Account.Shown("BadgePanel"));
        Assert.Equal("Chatty", Play.Text("BadgeTitle"));
        Play.Do("click BadgePanel.Hide");
        // Only 50 frames, about 0.5 s, are waited because the panel should stay hidden: the
        // repeated event brings no third badge.
        Play.Until(() => Account.Shown("BadgePanel"), 50);
        Assert.False(Account.Shown("BadgePanel"));
    }
}
