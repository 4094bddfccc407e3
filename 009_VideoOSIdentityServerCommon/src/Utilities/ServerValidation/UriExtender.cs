/*
 * Checks a Uri against a fixed list of ten allowed schemes, and returns false for null.
 */
using System;

namespace VideoOS.IdentityServer.Common.Utilities.ServerValidation
{
    /// <summary>
    /// Uri extensions for validation.
    /// </summary>
    public static class UriExtender
    {
        private const string SchemeFile = "file";
        private const string SchemeFtp = "ftp";
        private const string SchemeGopher = "gopher";
        private const string SchemeHttp = "http";
        private const string SchemeHttps = "https";
        private const string SchemeMailTo = "mailto";
        private const string SchemeNetPipe = "net.pipe";
        private const string SchemeNetTcp = "net.tcp";
        private const string SchemeNews = "news";
        private const string SchemeNntp = "nntp";

        /// <summary>
        /// Determines if the given Uri is valid.
        /// </summary>
        /// <param name="uri">The uri to verify</param>
        /// <returns>true if the uri is valid; false otherwise.</returns>
        public static bool HasValidScheme(this Uri uri)
        {
            // A null Uri counts as invalid and does not throw.
            if (uri == null)
            {
                return false;
            }

            switch (uri.Scheme)
            {
                case SchemeFile:
                case SchemeHttp:
                case SchemeNews:
                case SchemeNntp:
                case SchemeFtp:
                case SchemeGopher:
                case SchemeMailTo:
                case SchemeHttps:
                case SchemeNetPipe:
                case SchemeNetTcp:
                    // Any of the ten listed schemes is accepted.
                    return true;
                default:
                    return false;
            }
        }
    }
}
