/*
 * Defines the game's back-end calls: endpoint paths, the shared request headers, the table of
 * service result codes, and for each endpoint a payload class, a body class and a static method.
 * Each method turns its payload into JSON and queues a POST through API.Get().Call with the same
 * header table, so all of them share the one queue and complete in order. The callback's
 * ResponseModel body can be parsed into the matching Body class with SAOBody.FromJsonString, and
 * that body's code field can be looked up in responseCodeBook. SAOBody and SAOPayload hold the
 * shared JSON conversion.
 */
using Calnoro.Net;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Calnoro.SkillArcade
{
    [Serializable]
    public class SAOBackEnd
    {
        #region Endpoint URLs

        // URL                                                      // Parameters

        // Server
        public static string RootUrl                = "https://api3.game-service.example/skillers";

        // Login
        public const string LoginUrl                = "/login"; // email password
        // Register Game
        public const string RegisterGameUrl         = "/registergame"; // accessToken game
        // Refresh Token
        public const string RefreshTokenUrl         = "/refreshtoken"; // accessToken refreshToken
        // Player Profile
        public const string GetProfileUrl           = "/getprofile"; // accessToken
        // Events
        public const string EventUrl                = "/event"; //  accessToken game events // data is Type data[] { string key, string value, Type type { String, NonString }

        /// <summary>
        /// Takes email, firstName and skid, the fields of SendCertificateEmailPayload.
        /// </summary>
        public const string CertificateUrl          = "/sendcertificateemail";

        #endregion

        #region API Header and Response Code

        // API Header
        public static readonly Dictionary<string, string> apiHeaders = new Dictionary<string, string>()
        {
            { "Content-Type",   "application/json" },
            { "x-api-key",      "YOUR_API_KEY" }
        };

        // Response Code
        public class ResponseCode
        {
            /// <summary>
            /// One of the service's own result codes. It is read from a body's code field and is
            /// separate from the HTTP status in ResponseModel.
            /// </summary>
            public string message = string.Empty;
            public int code;
            public bool isError;

            public ResponseCode(int code, string message, bool isError)
            {
                this.code = code;
                this.message = message;
                this.isError = isError;
            }
        }

        /// <summary>
        /// Codes are grouped by endpoint in blocks of one hundred, and the block's 00 entry is its
        /// only success. For example, 10504 gives "invalid password" with isError true, while 10800
        /// gives "game event successful" with isError false.
        /// </summary>
        public static readonly Dictionary<int, ResponseCode> responseCodeBook = new Dictionary<int, ResponseCode>()
        {
            // Auth / Login Code
            { 10500, new ResponseCode(10500, "log in successful", false) },
            { 10501, new ResponseCode(10501, "missing required arguments", true) },
            { 10502, new ResponseCode(10502, "database error", true) },
            { 10503, new ResponseCode(10503, "invalid email", true) },
            { 10504, new ResponseCode(10504, "invalid password", true) },

            // Game Register Code
            { 10700, new ResponseCode(10700, "register game successful", false) },
            { 10701, new ResponseCode(10701, "missing required arguments", true) },
            { 10702, new ResponseCode(10702, "database error", true) },
            { 10703, new ResponseCode(10703, "invalid access token", true) },
            { 10704, new ResponseCode(10704, "game not found", true) },
            { 10705, new ResponseCode(10705, "game already registered", true) },

            // Get Player Profile Code
            { 10600, new ResponseCode(10600, "get profile successful", false) },
            { 10601, new ResponseCode(10601, "missing required arguments", true) },
            { 10602, new ResponseCode(10602, "database error", true) },
            { 10603, new ResponseCode(10603, "invalid access token", true) },
            { 10604, new ResponseCode(10604, "profile not found", true) },

            // Game Event Code
            { 10800, new ResponseCode(10800, "game event successful", false) },
            { 10801, new ResponseCode(10801, "missing required arguments", true) },
            { 10802, new ResponseCode(10802, "invalid arguments", true) },
            { 10803, new ResponseCode(10803, "database error", true) },
            { 10804, new ResponseCode(10804, "invalid access token", true) },
            { 10805, new ResponseCode(10805, "game not registered", true) },
            { 10806, new ResponseCode(10806, "no game event schemas", true) },
            { 10807, new ResponseCode(10807, "invalid game events", true) },
            { 10808, new ResponseCode(10808, "evaluation error", true) },

            // Refresh Client Login Token
            { 10900, new ResponseCode(10900, "token refresh successful", false) },
            { 10901, new ResponseCode(10901, "missing required arguments", true) },
            { 10902, new ResponseCode(10902, "database error", true) },
            { 10903, new ResponseCode(10903, "invalid access token", true) },
            { 10904, new ResponseCode(10904, "invalid refresh token", true) },

            // Send Certificate Email
            { 12200, new ResponseCode(12200, "send certificate email successful", false) },
            { 12201, new ResponseCode(12201, "missing required arguments", true) },
            { 12202, new ResponseCode(12202, "database error", true) },
            { 12203, new ResponseCode(12203, "invalid email", true) },
            { 12204, new ResponseCode(12204, "ses error", true) }
        };

        /// <summary>
        /// Unknown codes are logged and return null, so a caller must check for null before reading
        /// isError.
        /// </summary>
        public static ResponseCode GetResponseCode(int code)
        {
            if (responseCodeBook.ContainsKey(code))
            {
                return responseCodeBook[code];
            }
            else
            {
                Debug.LogError("Unknown response code: " + code);
                return null;
            }
        }

        #endregion

        #region Refresh Token

        /// <summary>
        /// Written by JsonUtility through SAOPayload.ToJsonString; for example, tokens "a" and "r"
        /// give {"accessToken":"a","refreshToken":"r"}.
        /// </summary>
        [Serializable]
        public class RefreshTokenPayload : SAOPayload
        {
            public string accessToken = string.Empty;
            public string refreshToken = string.Empty;

            public RefreshTokenPayload(string accessToken, string refreshToken)
            {
                this.accessToken = accessToken;
                this.refreshToken = refreshToken;
            }
        }

        /// <summary>
        /// JsonUtility fills the fields whose names match keys in the JSON body and leaves the
        /// others at their defaults.
        /// </summary>
        [Serializable]
        public class RefreshTokenBody : SAOBody
        {
            /// <summary>
            /// Holds the new expiry numbers, read straight from the JSON as longs.
            /// </summary>
            [Serializable]
            public class Data
            {
                public long expireDate;
                public long refreshTokenExpireDate;
            }

            public int code;
            public string message = string.Empty;
            public Data data;
        }

        /// <summary>
        /// RootUrl is static rather than const, so it can be changed at runtime, and every endpoint
        /// method reads it at call time. RequestModel collapses a doubled slash where it meets the
        /// path. apiHeaders is passed by reference to every request.
        /// </summary>
        public static void RefreshToken(RefreshTokenPayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + RefreshTokenUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion

        #region Log In

        /// <summary>
        /// JsonUtility escapes these strings when writing {"email":...,"password":...}.
        /// </summary>
        [Serializable]
        public class LogInPayload : SAOPayload
        {
            public string email = string.Empty;
            public string password = string.Empty;

            public LogInPayload(string email, string password)
            {
                this.email = email;
                this.password = password;
            }
        }

        /// <summary>
        /// Its Data field names match the SAOProfile fields with the same names.
        /// </summary>
        [Serializable]
        public class LogInBody : SAOBody
        {
            [Serializable]
            public class Data
            {
                public string accessToken = string.Empty;
                public string refreshToken = string.Empty;
                public long expireDate; // { "accessToken": <string>, "expireDate" : <number> }
                public long refreshTokenExpireDate; // { "refreshToken": <string>, "refreshTokenExpireDate": <number> }
            }

            public int code;
            public string message = string.Empty;
            public Data data;
        }

        /// <summary>
        /// Uses the same POST, header and queue path as every other endpoint; the tokens arrive in
        /// LogInBody.data.
        /// </summary>
        public static void LogIn(LogInPayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + LoginUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion

        #region Get Profile

        [Serializable]
        public class GetProfilePayload : SAOPayload
        {
            public string accessToken = string.Empty;

            public GetProfilePayload(string accessToken)
            {
                this.accessToken = accessToken;
            }
        }

        /// <summary>
        /// Its Data fields share names with the matching SAOProfile fields.
        /// </summary>
        [Serializable]
        public class GetProfileBody : SAOBody
        {
            [Serializable]
            public class Data
            {
                public string email = string.Empty;
                public string firstName = string.Empty;
                public string lastName = string.Empty;
                public string zipCode = string.Empty;
                public long createDate;
                public string skid = string.Empty;
            }

            public int code;
            public string message = string.Empty;
            public Data data;
        }

        /// <summary>
        /// The access token is sent in the POST body, unlike SAOFrontEnd's profile link, which puts
        /// it in the URL path.
        /// </summary>
        public static void GetProfile(GetProfilePayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + GetProfileUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion

        #region Register Game

        [Serializable]
        public class RegisterGamePayload : SAOPayload
        {
            public string accessToken = string.Empty;
            public string game = string.Empty;

            public RegisterGamePayload(string accessToken, string game)
            {
                this.accessToken = accessToken;
                this.game = game;
            }
        }

        /// <summary>
        /// Has no data section; code and message carry the whole result, such as 10705 for a game
        /// that is already registered.
        /// </summary>
        [Serializable]
        public class RegisterGameBody : SAOBody
        {
            public int code;
            public string message = string.Empty;
        }

        public static void RegisterGame(RegisterGamePayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + RegisterGameUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion

        #region Send Event

        /// <summary>
        /// Event and EventData are not marked Serializable, which JsonUtility needs for nested
        /// types, so this payload overrides ToJsonString and writes its JSON by hand. Each event's
        /// data becomes an object keyed by EventData.key.
        /// </summary>
        [Serializable]
        public class SendEventsPayload : SAOPayload
        {
            /// <summary>
            /// evt is written under the JSON key "event".
            /// </summary>
            public class Event
            {
                public string evt;
                public List<EventData> data;

                public Event(string evt, List<EventData> data)
                {
                    this.evt = evt;
                    this.data = data;
                }

                public string ToJsonString()
                {
                    var eventString = "{\"event\":\"" + evt + "\",\"data\":{";

                    // A comma goes before every entry but the first, and the closing brace after
                    // the last. When there are no entries, the next line supplies that brace.
                    for (int j = 0; j < data.Count; j++)
                    {
                        eventString += (j == 0 ? string.Empty : ",") + data[j].ToJsonString() + (j == data.Count - 1 ? "}" : string.Empty);
                    }
                    // For example, evt "a" with one NonString entry score 7 gives
                    // {"event":"a","data":{"score":7}}, and with no entries it gives
                    // {"event":"a","data":{}}.
                    eventString += (data.Count == 0 ? "}" : string.Empty) + "}";
                    return eventString;
                }
            }

            /// <summary>
            /// Type decides whether the value is quoted. NonString values are inserted exactly as
            /// given, so they must already be valid JSON, such as 7, true or null.
            /// </summary>
            public class EventData
            {
                public enum Type { String, NonString }

                public string key;
                public string value;
                public Type type;

                public EventData(string key, string value, Type type)
                {
                    this.key = key;
                    this.value = value;
                    this.type = type;
                }

                public string ToJsonString()
                {
                    // Keys and String values are escaped; NonString values stay raw. For example,
                    // key "score", value "7", NonString gives "score":7.
                    return "\"" + Escape(key) + "\":" + (type == Type.String ? "\"" + Escape(value) + "\"" : value);
                }

                static string Escape(string text)
                {
                    // Backslashes are escaped first, so the backslash added before each quote is
                    // not doubled. Only backslashes and double quotes are escaped.
                    return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
                }
            }

            public string accessToken = string.Empty;
            public string game = string.Empty;
            public List<Event> events;

            public SendEventsPayload(string accessToken, string game, List<Event> events)
            {
                this.accessToken = accessToken;
                this.game = game;
                this.events = events;
            }

            /// <summary>
            /// Follows the same comma and bracket scheme as Event.ToJsonString. For example, with
            /// no events it gives {"accessToken":"t","game":"g","events":[]}.
            /// </summary>
            public override string ToJsonString()
            {
                var eventsString = "{\"accessToken\":\"" + accessToken + "\",\"game\":\"" + game + "\",\"events\":[";

                for (int i = 0; i < events.Count; i++)
                {
                    eventsString += (i == 0 ? string.Empty : ",") + events[i].ToJsonString() + (i == events.Count - 1 ? "]" : string.Empty);
                }
                eventsString += (events.Count == 0 ? "]" : string.Empty) + "}";
                return eventsString;
            }
        }

        [Serializable]
        public class SendEventsBody : SAOBody
        {
            public int code;
            public string message = string.Empty;
        }

        /// <summary>
        /// Sends the hand-built JSON from SendEventsPayload; the result codes fall in the 108xx
        /// block.
        /// </summary>
        public static void SendEvents(SendEventsPayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + EventUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion

        #region Send Certificate Email

        [Serializable]
        public class SendCertificateEmailPayload : SAOPayload
        {
            public string email = string.Empty;
            public string firstName = string.Empty;
            public string skid = string.Empty;

            public SendCertificateEmailPayload(string email, string firstName, string skid)
            {
                this.email = email;
                this.firstName = firstName;
                this.skid = skid;
            }
        }

        [Serializable]
        public class SendCertificateEmailBody : SAOBody
        {
            public int code;
            public string message = string.Empty;
        }

        /// <summary>
        /// No access token is sent, only the email, first name and skid from the payload.
        /// </summary>
        public static void SendCertificateEmail(SendCertificateEmailPayload payload, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(RootUrl + CertificateUrl, RequestModel.Method.POST, RequestModel.ContentType.TEXT, apiHeaders, payload.ToJsonString()), onFinish);
        }

        #endregion
    }

    #region Class Type

    /// <summary>
    /// Base class for response bodies; its static helper is where JSON bodies are parsed.
    /// </summary>
    [Serializable]
    public class SAOBody
    {
        public SAOBody()
        {

        }

        /// <summary>
        /// For example, FromJsonString&lt;LogInBody&gt;(response.body) fills a LogInBody from the
        /// response text.
        /// </summary>
        public static T FromJsonString<T>(string body)
        {
            return JsonUtility.FromJson<T>(body);
        }
    }

    /// <summary>
    /// Base class for request payloads. Its subclasses declare the public fields that JsonUtility
    /// writes.
    /// </summary>
    [Serializable]
    public class SAOPayload
    {
        public SAOPayload()
        {

        }

        /// <summary>
        /// JsonUtility writes the public fields of the runtime type, so each subclass gets its own
        /// JSON without overriding this. SendEventsPayload overrides it.
        /// </summary>
        public virtual string ToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    #endregion
}
