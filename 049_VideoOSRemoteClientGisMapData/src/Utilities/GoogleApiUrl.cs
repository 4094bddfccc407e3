/*
 * Builds credentialed request URLs for a fixed static-map query and signs them with HMAC-SHA1.
 * AddClientId or AddApiKey fill the template's trailing placeholder with a credential parameter.
 * Sign can then append a signature computed over that URL's path and query.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    internal class GoogleApiUrl
    {
        private static readonly string _googleStaticMapsUri = "https://maps.googleapis.com/maps/api/staticmap?center=0,0&zoom=2&size=50x50&scale=1&maptype=roadmap&format=jpg-baseline&{0}";

        public static string Sign(string url, string signature)
        {
            url.NullCheck();
            signature.NullCheck();

            var encoding = new ASCIIEncoding();
            // The secret arrives in URL-safe base64, so '-' and '_' are turned back into '+' and
            // '/' before decoding; for example "ab-_" becomes "ab+/". A string that is still not
            // valid base64 makes FromBase64String throw.
            var urlString = signature.Replace("-", "+").Replace("_", "/");
            var key = Convert.FromBase64String(urlString);
            var uri = new Uri(url);
            // Only the path plus the query is hashed, and Query keeps its leading '?', so scheme
            // and host do not affect the signature.
            var encodedUri = encoding.GetBytes(uri.LocalPath + uri.Query);
            var hmacsha1 = new HMACSHA1(key);
            var hashBytes = hmacsha1.ComputeHash(encodedUri);
            var signedUrl = Convert.ToBase64String(hashBytes).Replace("+", "-").Replace("/", "_");

            // The URL is rebuilt from scheme, host, path and query, with the URL-safe signature
            // appended as the last parameter; the template always carries a query already, so '&'
            // is the right separator.
            return string.Format(CultureInfo.InvariantCulture, "{0}://{1}{2}{3}&signature={4}", uri.Scheme, uri.Host, uri.LocalPath, uri.Query, signedUrl);
        }

        /// <summary>
        /// Returns a Google static maps url using a client id
        /// </summary>
        public static string AddClientId(string clientId)
        {
            clientId.NullCheck();

            return string.Format(CultureInfo.InvariantCulture, _googleStaticMapsUri, "client=" + clientId);
        }

        /// <summary>
        /// Returns a Google static maps url using an API key
        /// </summary>
        public static string AddApiKey(string apiKey)
        {
            apiKey.NullCheck();

            return string.Format(CultureInfo.InvariantCulture, _googleStaticMapsUri, "key=" + apiKey);
        }
    }
}
