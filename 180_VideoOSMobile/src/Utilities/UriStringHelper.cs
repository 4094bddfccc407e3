using System;

namespace VideoOS.Mobile.Utilities
{
    public static class UriStringHelper
    {
        private static readonly string HttpPrefix = Uri.UriSchemeHttp + "://";
        private static readonly string HttpsPrefix = Uri.UriSchemeHttps + "://";

        /// <summary>
        /// Prepend scheme which is a string like http to a Uri if this scheme is missing.
        /// </summary>
        public static string PrependSchemeIfMissing(string uri, string scheme)
        {
            var result = string.Empty;
            // A null or empty input is treated as empty, so the result becomes just the scheme
            // plus "://".
            if (!string.IsNullOrEmpty(uri))
            {
                result = uri;
            }
            // Only http and https count as present, compared case-insensitively. Any other text,
            // even with a scheme, gets the prefix.
            if (!result.StartsWith(HttpPrefix, StringComparison.CurrentCultureIgnoreCase) &&
                !result.StartsWith(HttpsPrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                result = scheme + "://" + uri;
            }

            return result;
        }

        /// <summary>
        /// Prepend http scheme to uri if it's missing.
        /// </summary>
        public static string PrependHttpSchemeIfMissing(string uri)
        {
            return PrependSchemeIfMissing(uri, Uri.UriSchemeHttp);
        }
    }
}
