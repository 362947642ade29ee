/*
 * Drives the location map: it holds the location buttons back behind a sign-in check, routes
 * location clicks to their scenes while seeding dialogue state in the profile, and sets completion
 * flags. Initialize runs the loader, the sign-in check, end-scene routing and the badge check in
 * that order. While the player is logged out, Update polls until login and then reveals the
 * buttons. Location and end-scene moves share one pattern: seed missing conversation keys, play
 * the button animations in reverse, glide the camera toward the button named after the destination
 * with MoveCamera, and call GoToScene. Progress lives in profile keys, and boolean flags read
 * false when absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

public class MapSceneController : BaseSceneController
{
    public Camera mainCamera;
    public float cameraSpeed;
    public Animation[] buttons;
    public Button globalClick;
    public GameObject endGamePopup;
    public GameObject convoTracker;
    /// <summary>
    /// Set while the sign-in prompt is up; Update and GlobalClick act only while it is true.
    /// </summary>
    private bool waitingForLogin = false;

    public override void Initialize()
    {
        base.Initialize();

        convoTracker.SetActive(true);

        GetComponent<SAOLoader>().Load();

        // When already logged in, this send takes the place of the one Update makes after a late
        // login, since CheckForSignIn then leaves waitingForLogin false.
        if ( SAO.Get().isLoggedIn )
        {
            SAO.Get().SendEvent("startWithSafetyCompletedChange", "true");
        }

        CheckForSignIn();

        // GoToEndScene runs before CheckForBadges, so an $OnlyJanLeft value written by this
        // CheckForBadges call is acted on only in a later Initialize.
        if (SAO.Get().isLoggedIn)
        {
            GoToEndScene();
            CheckForBadges();
        }
    }

    void Update()
    {
        // Polled each frame; clearing the flag first makes the reveal and the event happen on the
        // first logged-in frame only.
        if( waitingForLogin && SAO.Get().isLoggedIn )
        {
            waitingForLogin = false;
            SAO.Get().SendEvent("startWithSafetyCompletedChange", "true");
            StartCoroutine(ShowButtons());
            globalClick.gameObject.SetActive( false );
        }
    }

    public void CheckForSignIn()
    {
        // When logged out, the globalClick button and the banner are shown and the buttons are
        // animated out until Update sees a login.
        if (!SAO.Get().isLoggedIn) {
            globalClick.gameObject.SetActive(true);
            SAO.Get().ShowBannerVersionB();
            waitingForLogin = true;
            HideButtons();
        }
        else
            globalClick.gameObject.SetActive(false);
    }

    public void GlobalClick()
    {
        // Clicks on the globalClick button reopen the banner only while still waiting for login.
        if (waitingForLogin)
        {
            globalClick.gameObject.SetActive(true);
            SAO.Get().ShowBannerVersionB();
        }
    }

    public void OpenWebsite()
    {
        SAO.Get().webView.OpenUrl("https://university.example/construction-management");
    }

    /// <summary>
    /// Closes the end popup; GoToEndScene will not reopen it once $SawEndGamePopupOnce is set.
    /// </summary>
    public void KeepPlaying()
    {
        endGamePopup.SetActive(false);
        CheckForBadges();
    }

    public void GoToEndScene()
    {
        // Each flag is false when its key is absent. Case order matters: visited=true with
        // saw=false shows the popup once and records it, and visited=true with saw=true does
        // nothing. Only when $TrailerJanVisitedOnce is false does $OnlyJanLeft send the player to
        // the trailer.
        bool onlyJanLeft = profile.HasValue("$OnlyJanLeft") ? profile.GetValue("$OnlyJanLeft").b : false;
        bool trailerJanVisitedOnce = profile.HasValue("$TrailerJanVisitedOnce") ? profile.GetValue("$TrailerJanVisitedOnce").b : false;
        bool sawEndGameOnce = profile.HasValue("$SawEndGamePopupOnce") ? profile.GetValue("$SawEndGamePopupOnce").b : false;

        if (trailerJanVisitedOnce && !sawEndGameOnce)
        {
            endGamePopup.SetActive(true);
            if( ! profile.HasValue("$SawEndGamePopupOnce") )
            {
                profile.SetValue("$SawEndGamePopupOnce", new Yarn.Value(true));
            }
        }
        else if (trailerJanVisitedOnce)
        {
            return;
        }
        else if (onlyJanLeft)
        {
            string key = "$TrailerJan";

            // Conversation starts at 1 only when absent, so existing progress is kept.
            if( ! this.profile.HasValue(key + "Conversation") )
            {
                profile.SetValue(key + "Conversation", new Yarn.Value(1f));
                profile.SetValue(key + "NewConversation", new Yarn.Value(true));
            }

            HideButtons();
            StartCoroutine(MoveCamera("Trailer"));
            profile.SetValue("$Character", new Yarn.Value("Jan"));
            // The start node name appends the stored conversation number, e.g. 1 gives
            // "TrailerJan1".
            profile.SetValue("$StartNode", new Yarn.Value("TrailerJan" + profile.GetValue("$TrailerJanConversation").num));
            GoToScene("TrailerDialogue", 1f);
        }
    }

    /// <summary>
    /// Records the location and a visited flag named after it before any branching, e.g. "Office"
    /// sets "$OfficeVisited", so even an unknown name writes both keys.
    /// </summary>
    public void LocationClick(string location)
    {
        profile.SetValue("$Location", new Yarn.Value(location));
        profile.SetValue("$"+location+"Visited", new Yarn.Value(true));

        if (location == "Construction")
        {
            profile.SetValue("$LastVisitedLocation", new Yarn.Value(location));

            string key = "$ConstructionJohn";

            // Seeding only when the Conversation key is missing keeps each character's progress
            // across revisits; new characters start at conversation 1 flagged as new.
            if( ! this.profile.HasValue(key + "Conversation") )
            {
                profile.SetValue(key + "Conversation", new Yarn.Value(1f));
                profile.SetValue(key + "NewConversation", new Yarn.Value(true));
            }

            key = "$ConstructionManuel";

            if( ! this.profile.HasValue(key + "Conversation") )
            {
                profile.SetValue(key + "Conversation", new Yarn.Value(1f));
                profile.SetValue(key + "NewConversation", new Yarn.Value(true));
            }

            HideButtons();
            StartCoroutine(MoveCamera(location));
            GoToScene(location + "Map", 1f);
        }
        else if (location == "Office")
        {
            // Office records itself as the last location only when none is stored yet, unlike
            // Construction, which always overwrites it.
            if (!profile.HasValue("$LastVisitedLocation"))
            {
                profile.SetValue("$LastVisitedLocation", new Yarn.Value("Office"));
            }

            else
            {
                Debug.Log(profile.GetValue("$LastVisitedLocation").str);
            }

            // These two calls create any missing badge keys and save the profile before the scene
            // change.
            InitializeLocationVisitedKeys();
            InitializeOnePracticeTestTakenKey();

            string key = "$OfficeFred";

            if( ! this.profile.HasValue(key+"Conversation") )
            {
                profile.SetValue(key+"Conversation", new Yarn.Value(1f));
                profile.SetValue(key+"NewConversation", new Yarn.Value(true));
            }

            key = "$OfficeMaria";

            if( ! this.profile.HasValue(key+"Conversation") )
            {
                profile.SetValue(key+"Conversation", new Yarn.Value(1f));
                profile.SetValue(key+"NewConversation", new Yarn.Value(true));
            }

            key = "$OfficeComputer";

            // The computer conversation is seeded only after $AllConversationComplete is true,
            // which CheckForBadges sets.
            if( ! this.profile.HasValue(key+"Conversation") &&  profile.HasValue("$AllConversationComplete") && profile.GetValue("$AllConversationComplete").b)
            {
                profile.SetValue(key + "Conversation", new Yarn.Value(1f));
                profile.SetValue(key + "NewConversation", new Yarn.Value(true));
            }

            HideButtons();
            StartCoroutine(MoveCamera(location));
            GoToScene("OfficeTransition", 1f);
        }
        else if (location == "Trailer")
        {
            // Trailer does not update $LastVisitedLocation.
            string key = "$TrailerLisa";

            if( ! this.profile.HasValue(key+"Conversation") )
            {
                profile.SetValue(key+"Conversation", new Yarn.Value(1f));
                profile.SetValue(key+"NewConversation", new Yarn.Value(true));
            }

            key = "$TrailerComputer";

            if( ! this.profile.HasValue(key+"Conversation") &&  profile.HasValue("$AllConversationComplete") && profile.GetValue("$AllConversationComplete").b)
            {
                profile.SetValue(key + "Conversation", new Yarn.Value(1f));
                profile.SetValue(key + "NewConversation", new Yarn.Value(true));
            }

            HideButtons();
            StartCoroutine(MoveCamera(location));
            GoToScene(location + "Map", 1f);
        }
        else
        {
            // Unknown names log and stay on the map with the buttons still shown.
            Debug.LogError("Unkown location: " + location);
        }
    }

    /// <summary>
    /// Initializes the visited location. Used for badges. 
    /// </summary>
    private void InitializeLocationVisitedKeys()
    {

        // Only missing keys get false, so a true value already earned is never reset.
        if (!profile.HasValue("$OperatorVisited"))
        {
            profile.SetValue("$OperatorVisited", new Yarn.Value(false));
        }

        if (!profile.HasValue("$CarpenterVisited"))
        {
            profile.SetValue("$CarpenterVisited", new Yarn.Value(false));
        }

        if (!profile.HasValue("$MasonVisited"))
        {
            profile.SetValue("$MasonVisited", new Yarn.Value(false));
        }

        if (!profile.HasValue("$LaborerVisited"))
        {
            profile.SetValue("$LaborerVisited", new Yarn.Value(false));
        }

        Profile.Save();
    }

    /// <summary>
    /// Missing flags count as false. $OnlyJanLeft, $AllConversationComplete and the completion
    /// event all need the four flags in the first check plus $IsJohnComplete. Neither key is set
    /// back to false when they are not met.
    /// </summary>
    public void CheckForBadges()
    {
        bool allCompleted = false;
        bool johnComplete = profile.HasValue("$IsJohnComplete") ? profile.GetValue("$IsJohnComplete").b : false;
        bool manuelComplete = profile.HasValue("$IsManuelComplete") ? profile.GetValue("$IsManuelComplete").b : false;
        bool fredComplete = profile.HasValue("$IsFredComplete") ? profile.GetValue("$IsFredComplete").b : false;
        bool mariaComplete = profile.HasValue("$IsMariaComplete") ? profile.GetValue("$IsMariaComplete").b : false;
        bool lisaComplete = profile.HasValue("$IsLisaComplete") ? profile.GetValue("$IsLisaComplete").b : false;
        bool janComplete = profile.HasValue("$IsJanComplete") ? profile.GetValue("$IsJanComplete").b : false;

        if (manuelComplete && fredComplete && mariaComplete && lisaComplete)
        {
            allCompleted = true;
        }

        if(allCompleted && johnComplete)
        {
            profile.SetValue("$OnlyJanLeft", new Yarn.Value(true));
        }

        //3 - ALL CONVERSATIONS COMPLETE
    
        if (allCompleted && johnComplete)
        {
            SAO.Get().SendEvent("futureConstructionManagerCompletedChange", "true");
            profile.SetValue("$AllConversationComplete", new Yarn.Value(true));
        }

        Profile.Save();
    }

    private void InitializeOnePracticeTestTakenKey()
    {
        // initialize one practice test taken
        if (!profile.HasValue("$OnePracticeTestTaken")) {
            profile.SetValue("$OnePracticeTestTaken", new Yarn.Value(false));
        }

        Profile.Save();
    }

    public void ResetButton()
    {
        Profile.Reset();
    }

    /// <summary>
    /// Collapses every button to zero scale, waits 0.5 s, then plays each intro animation forward
    /// from its start, 0.25 s apart; with four buttons the last starts at 0.5 + 3 × 0.25 = 1.25 s.
    /// </summary>
    IEnumerator ShowButtons()
    {
        foreach( Animation buttonAnim in buttons )
        {
            buttonAnim.transform.localScale = Vector3.zero;
        }

        yield return new WaitForSeconds(0.5f);

        foreach( Animation buttonAnim in buttons )
        {
            buttonAnim[buttonAnim.clip.name].speed = 1;
            buttonAnim[buttonAnim.clip.name].time = 0;
            buttonAnim.Play();
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Plays each button animation backward from its end, reversing the intro for all buttons at
    /// once.
    /// </summary>
    void HideButtons()
    {
        foreach( Animation buttonAnim in buttons )
        {
            buttonAnim[buttonAnim.clip.name].speed = -1;
            buttonAnim[buttonAnim.clip.name].time = buttonAnim[buttonAnim.clip.name].length;
            buttonAnim.Play();
        }
    }

    /// <summary>
    /// Only the button whose GameObject name equals location is targeted; with no match the camera
    /// stays put. Speed ramps up by cameraSpeed per second and is capped at cameraSpeed, so
    /// cameraSpeed 20 reaches full speed after one second. The loop stops once the camera is within
    /// 10 units.
    /// </summary>
    IEnumerator MoveCamera(string location)
    {
        // Hides convoTracker for the move; in this class only Initialize turns it back on.
        convoTracker.SetActive(false);
        foreach (Animation buttonAnim in buttons) {
            if (buttonAnim.gameObject.name == location) {
                float speed = 0f;
                while (Vector3.Distance(mainCamera.transform.position, buttonAnim.transform.position) > 10) {
                    speed += Time.deltaTime * cameraSpeed;
                    speed = Mathf.Min(speed, cameraSpeed);
                    mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, buttonAnim.transform.position, Time.deltaTime * speed);
                    yield return null;
                }
                break;
            }
        }
    }
}
