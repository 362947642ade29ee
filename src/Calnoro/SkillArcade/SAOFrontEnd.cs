/*
 * Builds links to the service's web pages for sign-up, password change, the player profile and a
 * game's badges. Each link joins RootUrl, a path and query text exactly as given, with no URL
 * encoding.
 */
using System;
using UnityEngine;

namespace Calnoro.SkillArcade
{
    [Serializable]
    public class SAOFrontEnd
    {
        public const string RootUrl = "https://profile.game-service.example";
        public const string SignUpUrl = "/signup";
        public const string ChangePasswordUrl = "/changepassword";
        public const string ProfileUrl = "/profile";
        public const string SignUpTitle = "Skill Arcade Sign Up";
        public const string ChangePasswordTitle = "Change Password";
        public const string ProfileTitle = "Skill Arcade Profile";

        public static string GetSignUpUrl()
        {
            // The from value is the same text as SAOProfile.GameID.
            return RootUrl + SignUpUrl + "?from=calnorogames.fcm";
        }

        public static string GetChangePasswordUrl()
        {
            return RootUrl + ChangePasswordUrl;
        }

        public static string GetPlayerProfileUrl(string accessToken, bool isPlugin = true)
        {
            // For example, token "abc" gives RootUrl + "/profile/abc?browser=plugin"; with
            // isPlugin false, the query is left off.
            return RootUrl + ProfileUrl + "/" + accessToken + (isPlugin ? "?browser=plugin" : string.Empty);
        }

        public static string GetGameBadgesUrl(string accessToken, string game, bool isPlugin = true)
        {
            // With isPlugin false the link ends in "&", for example ".../profile/abc?game=g&".
            return RootUrl + ProfileUrl + "/" + accessToken + "?game=" + game + "&" + (isPlugin ? "browser=plugin" : string.Empty);
        }
    }
}
