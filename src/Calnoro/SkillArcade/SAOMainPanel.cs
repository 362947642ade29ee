/*
 * Coordinates the main panel. Show and Hide also drive mainMask, and Show refreshes profilePanel
 * and sets the title from SAOProfile.GameName. LoggedIn swaps between the sign-in and profile
 * panels, and ShowLoading and HideLoading toggle the loading panel with isRunning kept in step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade
{
    public class SAOMainPanel : SAOAnimatorShowHide
    {
        public Text gameTitle;
        public SAOAnimatorShowHide mainMask;
        public SAOAlphaTween signInPanel;
        public SAOProfilePanel profilePanel;
        public SAOAlphaTween loadingPanel;

        /// <summary>
        /// Set by Show and cleared by Hide; it records the last call, not the progress of the
        /// animation.
        /// </summary>
        public bool isActive;
        /// <summary>
        /// Set by ShowLoading and cleared by HideLoading.
        /// </summary>
        public bool isRunning;

        public SAOMainPanel()
        {

        }

        public override void Show()
        {
            base.Show();
            profilePanel.Refresh();
            mainMask.Show();
            isActive = true;

            gameTitle.text = SAOProfile.GameName;
        }

        public override void Hide()
        {
            base.Hide();
            mainMask.Hide();
            isActive = false;
        }

        /// <summary>
        /// A true value hides sign-in and refreshes the profile before showing it; false does the
        /// reverse.
        /// </summary>
        public void LoggedIn(bool isLoggedIn)
        {
            if (isLoggedIn)
            {
                signInPanel.Hide();
                profilePanel.Refresh();
                profilePanel.Show();
            }
            else
            {
                signInPanel.Show();
                profilePanel.Hide();
            }
        }

        public void ShowLoading()
        {
            loadingPanel.Show();
            isRunning = true;
        }

        public void HideLoading()
        {
            loadingPanel.Hide();
            isRunning = false;
        }
    }
}
