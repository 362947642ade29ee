/*
 * Keeps the signed-in player's details and tokens in memory and copies them to and from
 * PlayerPrefs, one string per field under the key constants below. Save writes every field, Load
 * reads them back, and Reset clears the fields and then saves, which wipes the stored copy. It
 * also holds the game's fixed name and ID, the event name strings, and an Inspector-set array of
 * Event entries found by name through GetEvent.
 */
using System;
using UnityEngine;

namespace Calnoro.SkillArcade
{
    public class SAOProfile : MonoBehaviour
    {
        #region Const

        public const bool IsGameHorizontal = true;
        public const string GameName = "FUTURE CONSTRUCTION MANAGERS";
        public const string GameID = "calnorogames.fcm";

        // Player Prefs Key
        public const string Email = "email";
        /// <summary>
        /// These PlayerPrefs keys match the field names below and the Data field names in
        /// SAOBackEnd's bodies.
        /// </summary>
        public const string FirstName = "firstName";
        public const string LastName = "lastName";
        public const string ZipCode = "zipCode";
        public const string CreateDate = "createDate";
        public const string Skid = "skid";
        public const string AccessToken = "accessToken";
        public const string ExpireDate = "expireDate";
        public const string RefreshToken = "refreshToken";
        public const string RefreshTokenExpireDate = "refreshTokenExpireDate";

        // Game events
        public const string SessionUpdateEvent = "sessionsUpdate";
        public const string LongestPlaySessionEvent = "longestPlaySessionChange";
        public const string StartWithSafetyEvent = "startWithSafetyCompletedChange";
        public const string ChattyEvent = "chattyCompletedChange";
        public const string FutureConstructionManagerEvent = "futureConstructionManagerCompletedChange";
        public const string InformationLinksEvent = "informationLinksChange";
        public const string GameLinksEvent = "gameLinksChange";
        public const string ApplicationLinksEvent = "applicationLinksChange";
        public const string NumberSequencesHighScoreEvent = "numberSequencesHighScoreChange";
        public const string ArithmeticComputationHighScoreEvent = "arithmeticComputationHighScoreChange";
        public const string ConversionsHighScoreEvent = "conversionsHighScoreChange";
        public const string PerimeterAndAreaHighScoreEvent = "perimeterAndAreaHighScoreChange";
        public const string ArithmeticReasoningHighScoreEvent = "arithmeticReasoningHighScoreChange";
        public const string MechanicalComprehensionHighScoreEvent = "mechanicalComprehensionHighScoreChange";
        public const string GeometryHighScoreEvent = "geometryHighScoreChange";

        // 3 Digit ZIP
        public const string ThreeDigitQuery = "?threeDigitZip=";

        #endregion

        /// <summary>
        /// One Inspector entry for a game event. GetEvent matches entries by eventName.
        /// </summary>
        [Serializable]
        public class Event
        {
            public string eventName;
            public bool isBadgeEvent;
            public string badgeName;
            public string eventKey;
        }

        public string skid = string.Empty;
        public string email = string.Empty;
        public string firstName = string.Empty;
        public string lastName = string.Empty;
        public string zipCode = string.Empty;
        public long createDate;
        public string accessToken = string.Empty;
        public long expireDate;
        public string refreshToken = string.Empty;
        public long refreshTokenExpireDate;

        /// <summary>
        /// Filled in the Inspector; GetEvent searches it in array order.
        /// </summary>
        public Event[] events;

        public SAOProfile()
        {

        }

        /// <summary>
        /// Numbers are stored as decimal text because PlayerPrefs has no long setter; for example,
        /// a createDate of 90061 is stored as "90061".
        /// </summary>
        public virtual void Save()
        {
            PlayerPrefs.SetString(SAOProfile.Skid, skid);
            PlayerPrefs.SetString(SAOProfile.Email, email);
            PlayerPrefs.SetString(SAOProfile.FirstName, firstName);
            PlayerPrefs.SetString(SAOProfile.LastName, lastName);
            PlayerPrefs.SetString(SAOProfile.ZipCode, zipCode);
            PlayerPrefs.SetString(SAOProfile.CreateDate, createDate.ToString());
            PlayerPrefs.SetString(SAOProfile.AccessToken, accessToken);
            PlayerPrefs.SetString(SAOProfile.ExpireDate, expireDate.ToString());
            PlayerPrefs.SetString(SAOProfile.RefreshToken, refreshToken);
            PlayerPrefs.SetString(SAOProfile.RefreshTokenExpireDate, refreshTokenExpireDate.ToString());
        }

        /// <summary>
        /// A key that was never saved reads back as an empty string. TryParse then fails and sets
        /// the number to 0, so a fresh install loads empty strings and zeros.
        /// </summary>
        public virtual void Load()
        {
            skid = PlayerPrefs.GetString(SAOProfile.Skid);
            email = PlayerPrefs.GetString(SAOProfile.Email);
            firstName = PlayerPrefs.GetString(SAOProfile.FirstName);
            lastName = PlayerPrefs.GetString(SAOProfile.LastName);
            zipCode = PlayerPrefs.GetString(SAOProfile.ZipCode);
            long.TryParse(PlayerPrefs.GetString(SAOProfile.CreateDate), out createDate);
            accessToken = PlayerPrefs.GetString(SAOProfile.AccessToken);
            long.TryParse(PlayerPrefs.GetString(SAOProfile.ExpireDate), out expireDate);
            refreshToken = PlayerPrefs.GetString(SAOProfile.RefreshToken);
            long.TryParse(PlayerPrefs.GetString(SAOProfile.RefreshTokenExpireDate), out refreshTokenExpireDate);
        }

        /// <summary>
        /// Unity's editor also calls a MonoBehaviour method named Reset when the component is added
        /// or reset in the Inspector, so the stored PlayerPrefs values are cleared then too.
        /// </summary>
        public virtual void Reset()
        {
            accessToken = string.Empty;
            expireDate = 0; // milliseconds
            refreshToken = string.Empty;
            refreshTokenExpireDate = 0;
            skid = string.Empty;
            email = string.Empty;
            firstName = string.Empty;
            lastName = string.Empty;
            zipCode = string.Empty;
            createDate = 0;

            // Saving the cleared values means a later Load cannot bring back the previous login.
            Save();
        }

        #region BadgeNumber

        /// <summary>
        /// Returns 0 in this class; since it is virtual, a subclass can return another value.
        /// </summary>
        public virtual int GetIconNumber()
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// A linear search, so if names repeat the first match wins. No match logs an error and
        /// returns null.
        /// </summary>
        public Event GetEvent(string eventName)
        {
            foreach (Event e in events)
            {
                if (e.eventName == eventName)
                {
                    return e;
                }
            }

            Debug.LogError("Unknown event in profile: " + eventName);
            return null;
        }
    }
}
