/*
 * Holds the outcome that API passes to callbacks: a Status built from the numeric HTTP code, the
 * response headers, the body text, and a texture that API fills only for image requests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnoro.Net
{
    public class ResponseModel
    {
        public class Status
        {
            // Message
            public static readonly Dictionary<int, string> StatusCodeBook = new Dictionary<int, string>()
            {
                { 100, "Continue" },
                { 200, "OK" },
                { 403, "Forbidden" },
                { 404, "Not Found" },
                { 408, "Request Timeout" },
                { 500, "Internal Server Error" }
            };

            public int     code;
            public string  message = string.Empty;
            public bool    isError;

            /// <summary>
            /// The message comes from StatusCodeBook, or is "Unknown Code" when the code is not
            /// listed.
            /// </summary>
            public Status(int code)
            {
                this.code       = code;

                if (StatusCodeBook.ContainsKey(code))
                {
                    message = StatusCodeBook[code];
                }
                else
                {
                    message = "Unknown Code";
                }

                // Depends only on the code, not on the book. Thus 201 is an error with "Unknown
                // Code", and so is 0.
                isError         = code != 200;
            }
        }

        public Status status;
        public Dictionary<string, string> headers = new Dictionary<string, string>();

        public string body = string.Empty;
        public Texture2D texture;

        public ResponseModel(Status status, Dictionary<string, string> headers = null, string body = "", Texture2D texture = null)
        {
            this.status     = status;
            this.headers    = headers == null ? this.headers : headers;
            this.body       = body;
            this.texture    = texture;
        }
    }
}
