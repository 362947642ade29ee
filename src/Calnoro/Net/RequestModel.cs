/*
 * Describes one outgoing HTTP request that API reads when sending: the method, the expected
 * content type, a normalized URL, the headers and a JSON text payload. The constructor normalizes
 * the URL and stores the header dictionary it is given by reference, so a static header table
 * passed in is shared, not copied.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Calnoro.Net
{
    public class RequestModel
    {
        public enum Method { GET, POST }
        public enum ContentType { TEXT, IMAGE }

        public Method method;
        public ContentType contentType;
        public string url = string.Empty;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public string payload = "{}";

        public RequestModel(string url, Method method, ContentType contentType = ContentType.TEXT, Dictionary<string, string> headers = null, string payload = "{}")
        {
            this.url            = ParseUrl(url);
            this.method         = method;
            this.contentType    = contentType;
            // A null argument keeps the new empty dictionary.
            this.headers        = headers == null ? this.headers : headers;
            this.payload        = payload;
        }

        /// <summary>
        /// Encodes the payload as UTF-8 on every read, producing a new array each time.
        /// </summary>
        public byte[] payloadBytes { get { return new UTF8Encoding().GetBytes(payload); } }

        private string ParseUrl(string url)
        {
            // Filter out protocol
            Regex protocol = new Regex(@"^(https://|http://)");
            if (!protocol.IsMatch(url))
            {
                Debug.LogError("Invalid URL: " + url);
                return string.Empty;
            }
            string protocolString = protocol.Match(url).Value;
            url = protocol.Replace(url, string.Empty);

            // Filter out beginning '/'
            Regex slashAtBegin = new Regex(@"^/+");
            url = slashAtBegin.Replace(url, string.Empty);

            // Filter out ending '/'
            Regex slashAtEnd = new Regex(@"/+$");
            url = slashAtEnd.Replace(url, string.Empty);

            // Filer out multiple '/'
            Regex slash = new Regex(@"/+");
            url = protocolString + slash.Replace(url, "/");
            return url;
        }
    }
}
