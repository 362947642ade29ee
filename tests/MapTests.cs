/*
 * Exercises the Map scene and the location, tracker and touch handling reached from it, reading
 * results from profile values, printed lines, the camera and object transforms. Each test runs
 * Menu first so the overlay is in place, then Go to load scenes through the scene loader on the
 * same save. Profile keys starting with $ are written with Set and read with Get, which returns
 * null for a key never written, so Assert.Null checks that a value was not seeded. Map actions are
 * driven by named method commands such as MapController.LocationClick.
 */
using Calnoro.SkillArcade;
using UnityEngine;
using Xunit;
using static Play;

public class MapTests
{
    /// <summary>The main menu puts the overlay in place, as on every way into a scene; then the scene loads.</summary>
    internal static void Menu() { Play.Start("MainMenu"); Play.Do("wait 0.5"); }
    /// <summary>
    /// Loads through the scene loader rather than Play.Start, so the save and overlay from Menu
    /// carry over. The 0.2 s wait lets the new scene run its first frames.
    /// </summary>
    internal static void Go(string scene) { SceneLoader.Get().LoadScene(scene); Play.Do("wait 0.2"); }
    static GameObject Find(string name) => Commands.Find(name);
    /// <summary>
    /// Returns the state of the button's LocationButtonShow clip. Its speed is -1 while the
    /// locations are hidden and 1 once they are revealed, as the first test checks.
    /// </summary>
    static AnimationState Clip(string button) => Find(button).GetComponent<Animation>()["LocationButtonShow"];

    [Fact]
    public void SignInRevealsTheLocationsAndAClickOpensOne()
    {
        Menu();
        Go("Map");
        Assert.True(Find("GlobalClick").activeSelf);
        Play.Do("wait 0.6");
        Assert.Equal(-1, Clip("Office").speed);
        Assert.Equal(Vector3.zero, Find("Office").transform.localScale);
        Animator banner = SAO.Get().topPanelB.GetComponent<Animator>();
        // IsShow is reset to 0 before each click, so the following assert sees only what that
        // click set.
        banner.SetInteger("IsShow", 0);
        Play.Do("click GlobalClick", "screen");
        Assert.Equal(1, banner.GetInteger("IsShow"));
        Assert.True(Play.Printed("TopPanelBText: Sign in to visit the locations."));

        SAO.Get().isLoggedIn = true;
        // Two seconds after sign-in the click catcher is off, the clip plays forward and the
        // buttons reach full scale. A click on the map then leaves the banner down.
        Play.Do("wait 2");
        Assert.False(Find("Canvas").transform.Find("GlobalClick").gameObject.activeSelf);
        Assert.Equal(1, Clip("Trailer").speed);
        Assert.Equal(Vector3.one, Find("Trailer").transform.localScale);
        banner.SetInteger("IsShow", 0);
        Play.Do("click MapController.GlobalClick");
        Assert.Equal(0, banner.GetInteger("IsShow"));

        // Declaring the message expected lets its [error] line pass Play's watcher without failing
        // the test. The unknown name records no last visited location.
        Play.Expect("Unkown location: Nowhere");
        Play.Do("click MapController.LocationClick Nowhere");
        Assert.True(Play.Printed("[error] Unkown location: Nowhere"));
        Assert.Null(Get("$LastVisitedLocation"));

        Vector3 from = Camera.main.transform.position;
        // Choosing Construction moves the camera, hides the tracker, seeds John's counter at 1 and
        // Manuel's new-conversation flag, and records the location. The ConstructionMap scene
        // loads about 1.1 s after the click (0.5 + 0.6).
        Play.Do("click MapController.LocationClick Construction", "wait 0.5");
        Assert.NotEqual(from, Camera.main.transform.position);
        Assert.False(Find("Canvas").transform.Find("ConversationTracker").gameObject.activeSelf);
        Assert.Equal(1f, Get("$ConstructionJohnConversation").num);
        Assert.True(Get("$ConstructionManuelNewConversation").b);
        Assert.Equal("Construction", Get("$LastVisitedLocation").str);
        Play.Do("wait 0.6");
        Assert.True(Play.Printed("[scene] ConstructionMap"));
    }

    [Fact]
    public void OfficeAndTrailerSeedTheirCountersAndTheComputerOnlyOnceAllIsComplete()
    {
        Menu();
        Go("Map");
        // 1.1 s covers the click-to-scene delay seen in the first test.
        Play.Do("click MapController.LocationClick Office", "wait 1.1");
        Assert.Equal("Office", Get("$LastVisitedLocation").str);
        Assert.True(Play.Printed("[scene] OfficeTransition"));
        Assert.Equal(1f, Get("$OfficeFredConversation").num);
        Assert.Equal(1f, Get("$OfficeMariaConversation").num);
        Assert.False(Get("$OperatorVisited").b);
        Assert.False(Get("$OnePracticeTestTaken").b);
        // Before all conversations are complete, the office seeds Fred, Maria and the two flags
        // but leaves the computer's counter unset.
        Assert.Null(Get("$OfficeComputerConversation"));

        // With the completion flag set, the next office visit adds the computer's new-conversation
        // flag. The trailer visit then seeds Lisa and its own computer flag.
        Set("$AllConversationComplete", true);
        Go("Map");
        Play.Do("click MapController.LocationClick Office");
        Assert.True(Play.Printed("[log] Office"));
        Assert.True(Get("$OfficeComputerNewConversation").b);
        Go("Map");
        Play.Do("click MapController.LocationClick Trailer", "wait 1.1");
        Assert.True(Play.Printed("[scene] TrailerMap"));
        Assert.Equal(1f, Get("$TrailerLisaConversation").num);
        Assert.True(Get("$TrailerComputerNewConversation").b);
    }

    [Fact]
    public void WithOnlyJanLeftTheMapSendsThePlayerToTheTrailerThenTheEndPopupShowsOnce()
    {
        Menu();
        // OnlyJanLeft is set and the player signed in before the map loads, so the map itself
        // redirects to the trailer dialogue, pointing the profile at Jan and the TrailerJan1 node.
        Set("$OnlyJanLeft", true);
        SAO.Get().isLoggedIn = true;
        Go("Map");
        Play.Do("wait 1");
        Assert.True(Play.Printed("[scene] TrailerDialogue"));
        Assert.Equal("Jan", Get("$Character").str);
        Assert.Equal("TrailerJan1", Get("$StartNode").str);

        // Once Jan has been visited, the next map load shows the end popup and records that it was
        // seen. The two clicks open the website in the web view and then close the popup.
        Set("$TrailerJanVisitedOnce", true);
        Go("Map");
        Assert.True(Find("EndGamePopup").activeSelf);
        Assert.True(Get("$SawEndGamePopupOnce").b);
        Play.Do("click MapController.OpenWebsite", "click MapController.KeepPlaying");
        Assert.True(Play.Printed("[webview] https://university.example/construction-management"));
        Assert.False(Find("Canvas").transform.Find("EndGamePopup").gameObject.activeSelf);

        // Clearing the printed lines lets the last assert see only this third load, on which
        // neither the popup nor the trailer redirect comes back.
        World.Printed.Clear();
        Go("Map");
        Play.Do("wait 1.5");
        Assert.False(Find("Canvas").transform.Find("EndGamePopup").gameObject.activeSelf);
        Assert.False(Play.Printed("[scene] TrailerDialogue"));
    }

    [Fact]
    public void BadgesNeedJohnAndTheOtherFourButNotJan()
    {
        Menu();
        // Four characters complete without John is not enough, so loading the map writes neither
        // badge flag.
        foreach (string c in new[] { "Manuel", "Fred", "Maria", "Lisa" }) Set("$Is" + c + "Complete", true);
        SAO.Get().isLoggedIn = true;
        Go("Map");
        Assert.Null(Get("$OnlyJanLeft"));
        Assert.Null(Get("$AllConversationComplete"));

        // With John also complete, a badge check sets both flags even though Jan is not complete.
        // The map's Reset then removes the completion flags.
        Set("$IsJohnComplete", true);
        Play.Do("click MapController.CheckForBadges");
        Assert.True(Get("$OnlyJanLeft").b);
        Assert.True(Get("$AllConversationComplete").b);

        Play.Do("click MapController.ResetButton");
        Assert.Null(Get("$IsJohnComplete"));
    }

    [Fact]
    public void TrackerMarkersShowCompletionAndOneInfoPanelAtATime()
    {
        Menu();
        // John's completion turns his tracker head from grey to colour. Jan's head is coloured
        // without any flag being set.
        Set("$IsJohnComplete", true);
        Go("Map");
        Play.Do("wait 0.2");
        Assert.Equal("JohnColor", Find("John/Head").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("ManuelGrey", Find("Manuel/Head").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("JanColor", Find("Jan/Head").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // The screen command prints visible elements as "name: value". Opening Manuel's info
        // closes John's, so only one panel shows at a time, and the selected marker's circle turns
        // blue while the others are white.
        Play.Do("click John.OnClick", "screen");
        Assert.True(Play.Printed("Status: CONVERSATION COMPLETE"));
        Play.Do("click Manuel.OnClick", "screen");
        Assert.True(Play.Printed("Status: CONVERSATION INCOMPLETE"));
        Assert.False(Find("Canvas").transform.Find("ConversationTracker/John/InfoPanel").gameObject.activeSelf);
        Assert.Equal("WhiteCircle", Find("John").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("BlueCircle", Find("Manuel").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void SwipesAreLoggedDragTurnsTheCameraAndTheWaterMoves()
    {
        Menu();
        Go("Map");
        Quaternion start = Camera.main.transform.localRotation;
        // A touch that moves 400 px right is logged as a right swipe and turns the camera. A touch
        // that begins and ends in one place is logged as a tap. Meanwhile the water mesh moves a
        // vertex off zero height.
        Play.Do("touch 200 300 began", "touch 600 320 moved", "touch 600 320 ended", "touch 700 300 began", "touch 700 300 ended");
        Assert.True(Play.Printed("[log] Right Swipe"));
        Assert.True(Play.Printed("[log] Tap"));
        Assert.NotEqual(start, Camera.main.transform.localRotation);
        Assert.NotEqual(0f, Find("Water").GetComponent<MeshFilter>().mesh.vertices[3].z);
    }
}
