#region Namespaces

using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using VideoOS.Common.Interfaces.Communication;

#endregion

namespace VideoOS.Common.Integration.Communication
{
    internal sealed class HttpPost : IHttpPost
    {
        private const string MethodPost = "POST";

        #region Implementation of IHttpPost

        /// <summary>
        /// Sends an HTTP post request to the specified url with the given content, optional timeout, optional additional headers/content type.
        /// A string containing the response is returned, which may be the empty string if the response is empty.
        /// </summary>
        /// <param name="url">The HTTP url to post to.</param>
        /// <param name="dataToPost">The data to post.</param>
        /// <param name="timeout">The timeout in seconds.</param>
        /// <param name="additionalHeaders">The additional headers that may not have a static property on the web request class.</param>
        /// <param name="userAgent">The user agent identifier.</param>
        /// <param name="contentType">The content type of the data to post.</param>
        /// <returns>The response.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="url"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="url"/> is not absolute.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="dataToPost"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If <paramref name="timeout"/> is less than 1 second or more than 30 minutes.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="userAgent"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="contentType"/> is <c>null</c> or empty.</exception>
        /// <exception cref="WebException">If the request itself fails in any way.</exception>
        public string Post(Uri url, string dataToPost, int timeout, System.Collections.Specialized.NameValueCollection additionalHeaders, string userAgent, string contentType)
        {
            if (url == null)
                throw new ArgumentNullException("url");

            if (!url.IsAbsoluteUri)
                throw new ArgumentException("url must be absolute", "url");

            if (dataToPost == null)
                throw new ArgumentNullException("dataToPost");

            // The accepted range is 1 to 1800 seconds, although the message only names the lower
            // bound.
            if (timeout < 1 || timeout > 1800)
                throw new ArgumentOutOfRangeException("timeout", "timeout must be at least 1 second");

            // An empty user agent or content type is rejected with ArgumentNullException as well,
            // not ArgumentException.
            if (string.IsNullOrEmpty(userAgent))
                throw new ArgumentNullException("userAgent");

            if (string.IsNullOrEmpty(contentType))
                throw new ArgumentNullException("contentType");

            return PostData(url, dataToPost, timeout, additionalHeaders, userAgent, contentType);
        }

        #endregion Implementation of IHttpPost

        #region Private methods

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string PostData(Uri url, string dataToPost, int timeout, System.Collections.Specialized.NameValueCollection additionalHeaders, string userAgent, string contentType)
        {
            // ASCII encoding replaces every character above 0x7F with '?', so non-ASCII data is
            // not sent unchanged. ContentLength is taken from these bytes, not from the string
            // length.
            var payload = Encoding.ASCII.GetBytes(dataToPost);

            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = MethodPost;
            // HttpWebRequest.Timeout is in milliseconds; for example 30 seconds becomes 30000.
            webRequest.Timeout = timeout * 1000;
            webRequest.UserAgent = userAgent;
            webRequest.ContentType = contentType;
            webRequest.ContentLength = payload.Length;

            if (additionalHeaders != null)
            {
                foreach (string key in additionalHeaders)
                {
                    // Headers.Add throws for restricted headers such as Content-Type or
                    // User-Agent; those must go through their own properties.
                    webRequest.Headers.Add(key, additionalHeaders[key]);
                }
            }

            // The request stream is closed before GetResponse is called, so the whole body has
            // been written by the time the response is read.
            using (var requestStream = webRequest.GetRequestStream())
            {
                requestStream.Write(payload, 0, payload.Length);
            }

            // A non-success status makes GetResponse throw WebException, so this method only
            // returns the body of a successful response.
            using (var response = (HttpWebResponse)webRequest.GetResponse())
            {
                // StreamReader without an explicit encoding reads UTF-8 unless a byte order mark
                // says otherwise; the response's charset header is not used.
                using (var responseStreamReader = new StreamReader(response.GetResponseStream()))
                {
                    return responseStreamReader.ReadToEnd();
                }
            }
        }
        #endregion Private methods
    }
}
