/*
 * Fetches badge assets through the shared API: JSON metadata that callers parse into
 * BadgeDataBody, and the badge picture as image content.
 */
using UnityEngine;
using Calnoro.Net;

namespace Calnoro.SkillArcade
{
    public class SAOAsset
    {
        /// <summary>
        /// Plain string fields filled from the badge JSON; image holds the URL that ShowBadge
        /// requests next.
        /// </summary>
        [System.Serializable]
        public class BadgeDataBody : SAOBody
        {
            public string title = string.Empty;
            public string description = string.Empty;
            public string image = string.Empty;
            public string locked = string.Empty;
        }

        public static string RootUrl = "https://assets.example/badges";

        public static void GetBadgeData(string url, API.OnFinish onFinish)
        {
            // Both requests are GETs that pass null and an empty JSON object string, and hand the
            // result to the caller's onFinish.
            API.Get().Call(new RequestModel(url, RequestModel.Method.GET, RequestModel.ContentType.TEXT, null, "{}"), onFinish);
        }

        public static void GetBadgeImage(string url, API.OnFinish onFinish)
        {
            API.Get().Call(new RequestModel(url, RequestModel.Method.GET, RequestModel.ContentType.IMAGE, null, "{}"), onFinish);
        }

    }
}
