/*
 * Runs the overlay's session and UI as one persistent instance. On start it loads the stored
 * profile and tries to renew the session with the saved refresh token; otherwise it plays the
 * signed-out intro. Manual sign-in and token renewal both lead to a profile fetch plus a game
 * registration, and the profile callbacks fill and save the profile, then update the button,
 * banner and main panel. SendEvent responses can trigger a badge lookup. Fetched badge data is
 * queued and Update shows one badge at a time. The flags badgesAvailable and showingBadge are
 * shared by the callbacks, the frame loop and the panel close handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calnoro.Net;
using Calnoro.Util;

namespace Calnoro.SkillArcade
{
    public class SAO : MonoBehaviour
    {
        /// <summary>
        /// Seconds the sign-in coroutines wait before swapping the loading icon for
        /// skillArcadeIcon.
        /// </summary>
        public const float AnimationDuration = 0.25f;
        /// <summary>
        /// Seconds the sign-in banner stays up at the end of NeedSignIn and NoNeedSignIn before it
        /// is hidden.
        /// </summary>
        public const float SignInBannerWaitTime = 3f;

        /// <summary>
        /// Holds tokens, expiry times and user data. If unassigned, Initialize takes the SAOProfile
        /// on the same GameObject. Sign-in and renewal callbacks write the token fields, and
        /// sign-out clears them.
        /// </summary>
        public SAOProfile profile;

        public InputField emailInput;
        public InputField passwordInput;

        public SAOAlphaTween iconPanel;
        public SAOAlphaTween loadingIcon;
        public SAOAnimatorShowHide skillArcadeIcon;
        public SAOSkillArcadeButton skillArcadeButton;
        public SAOSignInBanner signInBanner;

        public SAOTopPanel topPanelA;
        public SAOTopPanel topPanelB;

        public SAOMainPanel mainPanel;
        public SAOErrorPanel errorPanel;
        public SAOBadgePanel badgePanel;
        public SAONotification notification;

        public SAOAnimatorShowHide emailSentNotification;
        public Text emailChickenBoxLabel;
        public Text emailNotificationLabel;

        public SAOWebView webView;

        /// <summary>
        /// Set true by NoNeedSignIn and by a successful profile fetch after manual sign-in, and
        /// false by SignOutButtonClick.
        /// </summary>
        public bool isLoggedIn;
        /// <summary>
        /// Gates DebugLog only; the Debug.Log and Debug.LogWarning calls in PrintValues and
        /// ShowBadge print regardless.
        /// </summary>
        public bool isDebug;

        /// <summary>
        /// Written by Show and Hide. Initialize also sets it true on every call, even when it skips
        /// setup.
        /// </summary>
        public bool isShow = true;

        /// <summary>
        /// Badge data waiting to be shown, filled by OnBadgeDataFinish and drained one entry per
        /// call by ShowBadge.
        /// </summary>
        private Queue<SAOAsset.BadgeDataBody> badgeQueue = new Queue<SAOAsset.BadgeDataBody>();
        /// <summary>
        /// Tells Update the queue has something to show. OnBadgeDataFinish and BadgePanel_OnClose
        /// raise it, and Update clears it after starting a badge.
        /// </summary>
        public bool badgesAvailable = false;
        /// <summary>
        /// True from the moment ShowBadge dequeues until BadgePanel_OnClose runs, so Update never
        /// opens a second badge over an open one.
        /// </summary>
        public bool showingBadge = false;

        /// <summary>
        /// Set by the first SAO whose Initialize runs; later instances calling Initialize leave it
        /// unchanged and skip setup.
        /// </summary>
        public static SAO instance;

        /// <summary>
        /// Returns null until some SAO has completed Initialize.
        /// </summary>
        public static SAO Get()
        {
            return instance;
        }

        /// <summary>
        /// Keeping the object across scene loads lets one instance hold the UI and session for the
        /// whole run.
        /// </summary>
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            Initialize();
        }

        /// <summary>
        /// Setup runs only while no instance is registered. It loads the profile, prefills the
        /// email field, shows the loading icon and starts token renewal. When no renewal request is
        /// sent, the signed-out intro starts at once.
        /// </summary>
        public void Initialize()
        {
            if (instance == null)
            {
                // Falls back to a sibling component only when nothing was assigned in the
                // Inspector.
                if (profile == null && GetComponent<SAOProfile>() != null)
                {
                    profile = GetComponent<SAOProfile>();
                }
                profile.Load();

                emailInput.text = profile.email;

                loadingIcon.Show();

                // RefreshToken returns true only when it has sent a request. The outcome then
                // arrives in OnRefreshTokenFinish, which chooses between NeedSignIn and the
                // profile fetch.
                if (!RefreshToken())
                {
                    StartCoroutine(NeedSignIn());
                }

                instance = this;
            }
            isShow = true;
        }

        /// <summary>
        /// Logs each queued badge title; iterating a Queue with foreach does not remove entries.
        /// </summary>
        public static void PrintValues(Queue<SAOAsset.BadgeDataBody> myCollection)
        {
            foreach (SAOAsset.BadgeDataBody badge in myCollection)
            {
                Debug.Log(badge.title);
            }
        }

        /// <summary>
        /// Each notification also refreshes the button number from profile.GetIconNumber.
        /// </summary>
        public void ShowNotification(string type, string message, string action)
        {
            notification.Show(type, message, action);
            skillArcadeButton.SetNumber(profile.GetIconNumber());
        }

        /// <summary>
        /// Toggles the main panel and ignores clicks while mainPanel.isRunning is true.
        /// StopAllCoroutines cancels a running sign-in coroutine, so its delayed signInBanner.Hide
        /// cannot fire after this click.
        /// </summary>
        public void SkillArcadeButtonClick()
        {
            if (!mainPanel.isActive && !mainPanel.isRunning)
            {
                StopAllCoroutines();
                signInBanner.Show();
                mainPanel.Show();
            }
            else if (mainPanel.isActive && !mainPanel.isRunning)
            {
                StopAllCoroutines();
                signInBanner.Hide();
                mainPanel.Hide();
            }
        }

        /// <summary>
        /// Blank fields stop here with an error panel. Otherwise the loading state stays on until
        /// OnSignInFinish or OnGetProfileFinishWithSignIn hides it.
        /// </summary>
        public void SignInButtonClick()
        {
            if (emailInput.text == string.Empty || passwordInput.text == string.Empty)
            {
                errorPanel.Show("Sign in failed...", "Please enter both email address and password.");
            }
            else
            {
                mainPanel.ShowLoading();
                SAOBackEnd.LogIn(new SAOBackEnd.LogInPayload(emailInput.text, passwordInput.text), OnSignInFinish);
            }
        }

        /// <summary>
        /// Both tokens and their expiry times are cleared and saved, so the next RefreshToken check
        /// compares against an expiry of 0.
        /// </summary>
        public void SignOutButtonClick()
        {
            profile.accessToken = string.Empty;
            profile.expireDate = 0;
            profile.refreshToken = string.Empty;
            profile.refreshTokenExpireDate = 0;
            profile.Save();

            mainPanel.LoggedIn(false);

            skillArcadeButton.ResetInitials();
            skillArcadeButton.ResetNumber();

            signInBanner.ResetName();
            signInBanner.Show();

            isLoggedIn = false;

            // Returning to the main menu and closing the panel happen only when a
            // BaseSceneController exists; the panel closes only if it is open and not animating.
            if (FindObjectOfType<BaseSceneController>() != null)
            {
                FindObjectOfType<BaseSceneController>().GoToScene("MainMenu", 0);

                if (mainPanel.isActive && !mainPanel.isRunning)
                {
                    StopAllCoroutines();
                    signInBanner.Hide();
                    mainPanel.Hide();
                }
            }
        }

        /// <summary>
        /// Only prepares the confirmation and notification text by replacing the {address} token
        /// with profile.email. Sending is left to SendCertificateEmailButton_OnClick.
        /// </summary>
        public void EmailCertificateButton_OnClick()
        {
            emailNotificationLabel.text = "Certificate sent to <b>{address}</b>";

            emailChickenBoxLabel.text = "You are about to send your Skill Arcade Certificate to <b>{address}</b>.\n\nContinue?";
            emailChickenBoxLabel.text = emailChickenBoxLabel.text.Replace("{address}", profile.email);

            emailNotificationLabel.text = emailNotificationLabel.text.Replace("{address}", profile.email);
        }

        public void SendCertificateEmailButton_OnClick()
        {
            // Uses the stored email, first name and skid; the reply goes to
            // OnCertificateEmailFinish.
            SAOBackEnd.SendCertificateEmail(new SAOBackEnd.SendCertificateEmailPayload(profile.email, profile.firstName, profile.skid), OnCertificateEmailFinish);
        }

        /// <summary>
        /// Only the transport status is checked here; the response body is not parsed.
        /// </summary>
        private void OnCertificateEmailFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                errorPanel.Show("Certificate email failed...", "[" + response.status.code + "]: " + response.status.message);
                mainPanel.HideLoading();
            }
            else
            {
                emailSentNotification.Show();
            }
        }

        /// <summary>
        /// Clicking the backdrop only closes an open, idle panel; unlike SkillArcadeButtonClick it
        /// never opens it.
        /// </summary>
        public void MainMaskClick()
        {
            if (mainPanel.isActive && !mainPanel.isRunning)
            {
                StopAllCoroutines();
                signInBanner.Hide();
                mainPanel.Hide();
            }
        }

        public void ForgetPasswordButtonClick()
        {
            OpenUrl(SAOFrontEnd.GetChangePasswordUrl(), "Change Password");
        }

        public void SignUpButtonClick()
        {
            OpenUrl(SAOFrontEnd.GetSignUpUrl(), "Skill Arcade Sign Up");
        }

        public void ProfileButtonClick()
        {
            OpenUrl(SAOFrontEnd.GetPlayerProfileUrl(profile.accessToken, true), "Skill Arcade Profile");
        }

        public void Show()
        {
            iconPanel.GetComponent<SAOAlphaTween>().Show();
            isShow = true;
        }

        /// <summary>
        /// An open, idle main panel is closed first and one still animating is left alone, then the
        /// icon panel fades out.
        /// </summary>
        public void Hide()
        {
            if (mainPanel.isActive && !mainPanel.isRunning)
            {
                mainPanel.Hide();
            }

            iconPanel.GetComponent<SAOAlphaTween>().Hide();
            isShow = false;
        }

        /// <summary>
        /// Does nothing when no web view is assigned, so the sign-up, password and profile buttons
        /// then have no effect.
        /// </summary>
        public void OpenUrl(string url, string title)
        {
            if (webView != null)
            {
                webView.OpenUrl(url, title);
            }
        }

        /// <summary>
        /// Shows one of two top-panel variants; neither call hides the other variant.
        /// </summary>
        public void ShowBannerVersionA()
        {
            topPanelA.Show();
        }

        public void ShowBannerVersionB()
        {
            topPanelB.Show();
        }

        /// <summary>
        /// Builds a payload with one event carrying one data entry. The entry is keyed by the
        /// eventKey that profile registers for eventName and is sent with the current access token.
        /// OnSendEventFinish then decides whether a badge was earned.
        /// </summary>
        public void SendEvent(string eventName, string eventValue)
        {
            List<SAOBackEnd.SendEventsPayload.EventData> data = new List<SAOBackEnd.SendEventsPayload.EventData>();
            data.Add(new SAOBackEnd.SendEventsPayload.EventData(profile.GetEvent(eventName).eventKey, eventValue, SAOBackEnd.SendEventsPayload.EventData.Type.NonString));

            List<SAOBackEnd.SendEventsPayload.Event> events = new List<SAOBackEnd.SendEventsPayload.Event>();
            events.Add(new SAOBackEnd.SendEventsPayload.Event(eventName, data));

            SAOBackEnd.SendEventsPayload payload = new SAOBackEnd.SendEventsPayload(profile.accessToken, "YOUR_GAME_ID", events);

            SAOBackEnd.SendEvents(payload, OnSendEventFinish);
        }

        /// <summary>
        /// Signed-out intro. After AnimationDuration the loading icon gives way to skillArcadeIcon,
        /// after 0.75 s more the button appears with blank initials, and the banner stays for
        /// SignInBannerWaitTime. That is 0.25 + 0.75 + 3 = 4 seconds in total.
        /// </summary>
        IEnumerator NeedSignIn()
        {
            yield return new WaitForSeconds(AnimationDuration);

            loadingIcon.Hide();
            skillArcadeIcon.Show();

            yield return new WaitForSeconds(0.75f);

            skillArcadeButton.ResetInitials();
            skillArcadeButton.Show();
            skillArcadeIcon.Hide();

            signInBanner.Show();

            yield return new WaitForSeconds(SignInBannerWaitTime);

            signInBanner.Hide();
        }

        /// <summary>
        /// Same timeline as NeedSignIn, but fills initials, count and full name from profile and
        /// switches the main panel to its logged-in state.
        /// </summary>
        IEnumerator NoNeedSignIn()
        {
            // Set before the first wait, so it stays true even if StopAllCoroutines cuts the
            // animation short.
            isLoggedIn = true;

            yield return new WaitForSeconds(AnimationDuration);

            loadingIcon.Hide();
            skillArcadeIcon.Show();

            yield return new WaitForSeconds(0.75f);

            // The initials are the first letter of each name, upper-cased: first name "jo" and
            // last name "smith" give "JS".
            skillArcadeButton.SetInitials((profile.firstName[0].ToString() + profile.lastName[0].ToString()).ToUpper());
            skillArcadeButton.Show();
            skillArcadeButton.SetNumber(profile.GetIconNumber());
            skillArcadeIcon.Hide();

            signInBanner.SetName(profile.firstName + " " + profile.lastName);
            signInBanner.Show();

            mainPanel.LoggedIn(true);

            yield return new WaitForSeconds(SignInBannerWaitTime);

            signInBanner.Hide();
        }

        /// <summary>
        /// Sends a renewal request only while the stored refresh-token expiry is greater than
        /// Epoch.Milliseconds, and returns whether it sent one.
        /// </summary>
        private bool RefreshToken()
        {
            if (profile.refreshTokenExpireDate > Epoch.Milliseconds())
            {
                SAOBackEnd.RefreshToken(new SAOBackEnd.RefreshTokenPayload(profile.accessToken, profile.refreshToken), OnRefreshTokenFinish);
                return true;
            }

            return false;
        }

        private void RegisterGame()
        {
            SAOBackEnd.RegisterGame(new SAOBackEnd.RegisterGamePayload(profile.accessToken, "YOUR_GAME_ID"), OnRegisterGameFinish);
        }

        /// <summary>
        /// Only requests the badge's JSON from RootUrl under the game folder. OnBadgeDataFinish
        /// queues the data, and Update shows it later.
        /// </summary>
        private void ShowBadge(string badge)
        {
            SAOAsset.GetBadgeData(SAOAsset.RootUrl + "/YOUR_GAME_ID/" + badge + ".json", OnBadgeDataFinish);
        }

        /// <summary>
        /// A transport error or an error code in the body sends the user to NeedSignIn. On success
        /// only the two expiry times are updated and saved; the stored tokens are reused for the
        /// follow-up calls.
        /// </summary>
        private void OnRefreshTokenFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                StartCoroutine(NeedSignIn());
            }
            else
            {
                SAOBackEnd.RefreshTokenBody body = SAOBody.FromJsonString<SAOBackEnd.RefreshTokenBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    StartCoroutine(NeedSignIn());
                }
                else
                {
                    profile.expireDate = body.data.expireDate;
                    profile.refreshTokenExpireDate = body.data.refreshTokenExpireDate;
                    profile.Save();

                    // Both requests go out back to back without waiting on each other; the profile
                    // callback drives the UI, while registration only logs.
                    SAOBackEnd.GetProfile(new SAOBackEnd.GetProfilePayload(profile.accessToken), OnGetProfileFinishWithoutSignIn);
                    SAOBackEnd.RegisterGame(new SAOBackEnd.RegisterGamePayload(profile.accessToken, "YOUR_GAME_ID"), OnRegisterGameFinish);
                }
            }
        }

        /// <summary>
        /// Errors at either level show the error panel and end the loading state. On success all
        /// four token fields are saved before the profile fetch, which needs the new access token.
        /// </summary>
        private void OnSignInFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                errorPanel.Show("Sign in failed...", "[" + response.status.code + "]: " + response.status.message);
                mainPanel.HideLoading();
            }
            else
            {
                SAOBackEnd.LogInBody body = SAOBody.FromJsonString<SAOBackEnd.LogInBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    errorPanel.Show("Sign in failed...", "[" + body.code + "]: " + body.message);
                    mainPanel.HideLoading();
                }
                else
                {
                    profile.accessToken = body.data.accessToken;
                    profile.expireDate = body.data.expireDate;
                    profile.refreshToken = body.data.refreshToken;
                    profile.refreshTokenExpireDate = body.data.refreshTokenExpireDate;
                    profile.Save();

                    SAOBackEnd.GetProfile(new SAOBackEnd.GetProfilePayload(profile.accessToken), OnGetProfileFinishWithSignIn);
                    SAOBackEnd.RegisterGame(new SAOBackEnd.RegisterGamePayload(profile.accessToken, "YOUR_GAME_ID"), OnRegisterGameFinish);
                }
            }
        }

        /// <summary>
        /// Used after manual sign-in while the panel is open. It updates labels, button and loading
        /// state directly instead of running the NoNeedSignIn animation.
        /// </summary>
        private void OnGetProfileFinishWithSignIn(ResponseModel response)
        {
            if (response.status.isError)
            {
                errorPanel.Show("Get profile failed...", "[" + response.status.code + "]: " + response.status.message);
                mainPanel.HideLoading();
            }
            else
            {
                SAOBackEnd.GetProfileBody body = SAOBody.FromJsonString<SAOBackEnd.GetProfileBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    errorPanel.Show("Get profile failed...", "[" + body.code + "]: " + body.message);
                    mainPanel.HideLoading();
                }
                else
                {
                    mainPanel.LoggedIn(true);

                    profile.email = body.data.email;
                    profile.firstName = body.data.firstName;
                    profile.lastName = body.data.lastName;
                    profile.createDate = body.data.createDate;
                    profile.skid = body.data.skid;
                    profile.zipCode = body.data.zipCode;
                    profile.Save();

                    signInBanner.SetName(profile.firstName + " " + profile.lastName);
                    skillArcadeButton.SetInitials((profile.firstName[0].ToString() + profile.lastName[0].ToString()).ToUpper());
                    skillArcadeButton.SetNumber(profile.GetIconNumber());

                    mainPanel.HideLoading();
                    isLoggedIn = true;
                }
            }
        }

        /// <summary>
        /// Used after token renewal at start-up. Failure falls back to the signed-out intro;
        /// success saves the profile and starts NoNeedSignIn, which reads the fields just stored.
        /// </summary>
        private void OnGetProfileFinishWithoutSignIn(ResponseModel response)
        {
            if (response.status.isError)
            {
                errorPanel.Show("Get profile failed...", "[" + response.status.code + "]: " + response.status.message);
                mainPanel.HideLoading();
                StartCoroutine(NeedSignIn());
            }
            else
            {
                SAOBackEnd.GetProfileBody body = SAOBody.FromJsonString<SAOBackEnd.GetProfileBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    errorPanel.Show("Get profile failed...", "[" + body.code + "]: " + body.message);
                    mainPanel.HideLoading();
                    StartCoroutine(NeedSignIn());
                }
                else
                {
                    profile.email = body.data.email;
                    profile.firstName = body.data.firstName;
                    profile.lastName = body.data.lastName;
                    profile.createDate = body.data.createDate;
                    profile.skid = body.data.skid;
                    profile.zipCode = body.data.zipCode;
                    profile.Save();

                    StartCoroutine(NoNeedSignIn());
                }
            }
        }

        /// <summary>
        /// Registration failures are only logged, and only when isDebug is on; no UI state depends
        /// on this reply.
        /// </summary>
        private void OnRegisterGameFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                DebugLog("Register game error: " + response.status.code + ": " + response.status.message);
            }
            else
            {
                SAOBackEnd.RegisterGameBody body = SAOBody.FromJsonString<SAOBackEnd.RegisterGameBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    DebugLog("Register game error: " + body.code + ": " + body.message);
                }
            }
        }

        /// <summary>
        /// Queues the parsed badge and raises badgesAvailable. If a badge is already open, Update
        /// holds off until BadgePanel_OnClose clears showingBadge.
        /// </summary>
        private void OnBadgeDataFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                DebugLog("Get badge data error: " + response.status.code + ": " + response.status.message);
            }
            else
            {
                SAOAsset.BadgeDataBody body = SAOBody.FromJsonString<SAOAsset.BadgeDataBody>(response.body);
                badgeQueue.Enqueue(body);

                PrintValues(badgeQueue);

                badgesAvailable = true;
            }
        }

        /// <summary>
        /// Clears the queue entry before its image loads; if the image fails, the badge is skipped
        /// as if its panel were closed, so the next one can show.
        /// </summary>
        public void ShowBadge()
        {
            if (badgeQueue.Count > 0)
            {
                // Raised before the image request, so Update cannot start another badge while this
                // image downloads.
                showingBadge = true;
                Debug.LogWarning("Badge Queue Count: " + badgeQueue.Count);
                SAOAsset.BadgeDataBody body = badgeQueue.Dequeue();
                badgePanel.SetBadgeData(body.title, body.description);
                SAOAsset.GetBadgeImage(body.image, OnBadgeImageFinish);
            }
        }

        public void OnBadgeImageFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                DebugLog("Get badge image error: " + response.status.code + ": " + response.status.message);
                BadgePanel_OnClose();
            }
            else
            {
                // The panel appears only once the image has arrived, with the title and
                // description already set by ShowBadge.
                badgePanel.SetBadgeImage(response.texture);
                badgePanel.Show();
            }
        }

        private void OnSendEventFinish(ResponseModel response)
        {
            if (response.status.isError)
            {
                DebugLog("Send event error: " + response.status.code + ": " + response.status.message);
            }
            else
            {
                SAOBackEnd.SendEventsBody body = SAOBody.FromJsonString<SAOBackEnd.SendEventsBody>(response.body);
                if (SAOBackEnd.GetResponseCode(body.code).isError)
                {
                    DebugLog("Send events error: " + body.code + ": " + body.message);
                    DebugLog(response.body);
                }
                else
                {
                    // Scans profile.events in order and requests the badge of the first badge
                    // event whose name appears anywhere in the raw response text; at most one
                    // badge per response.
                    for (int i = 0; i < profile.events.Length; ++i)
                    {
                        if (profile.events[i].isBadgeEvent && response.body.Contains(profile.events[i].eventName))
                        {
                            DebugLog("EventFinish: " + response.body);
                            ShowBadge(profile.events[i].badgeName);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starting badges from the frame loop rather than from callbacks keeps them one at a time.
        /// If the queue is empty, ShowBadge does nothing and the flag is simply dropped.
        /// </summary>
        void Update()
        {
            if (badgesAvailable && !showingBadge)
            {
                ShowBadge();
                badgesAvailable = false;
            }
        }

        /// <summary>
        /// badgesAvailable is raised again only when more badges wait, so the next one starts on a
        /// following frame.
        /// </summary>
        public void BadgePanel_OnClose()
        {
            showingBadge = false;
            if (badgeQueue.Count > 0)
            {
                badgesAvailable = true;
            }
        }

        private void DebugLog(string message)
        {
            if (isDebug)
            {
                Debug.Log(message);
            }
        }
    }
}
