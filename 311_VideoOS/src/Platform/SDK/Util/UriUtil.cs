/*
 * Compares and rewrites server URIs. UriEqual treats two addresses as the same server when their
 * hosts match ignoring case, or when one is a short name of the other. It then defers to
 * UriPortEqual, which tolerates default-port and zero-port differences. The remaining helpers
 * build a legacy service URI and add a missing scheme.
 */
using System;

namespace VideoOS.Platform.SDK.Util
{
    internal class UriUtil
    {
        /// <summary>
        /// Method that can compare URI.
        /// Important note: it should ignore difference between http://, https:// and no prefix.
        /// </summary>
        public static bool UriEqual(Uri uri1, Uri uri2, bool ignoreHttpHttpsDifference)
        {
            if (uri1 == null)
                throw new ArgumentNullException("uri1");
            if (uri2 == null)
                throw new ArgumentNullException("uri2");

            if (String.Compare(uri1.DnsSafeHost, uri2.DnsSafeHost, StringComparison.OrdinalIgnoreCase) == 0)
                return UriPortEqual(uri1, uri2, ignoreHttpHttpsDifference);

            // Check for short name
            var uri1Segements = uri1.DnsSafeHost.Split('.');
            var uri2Segements = uri2.DnsSafeHost.Split('.');

            // Short-name match: "srv" and "srv.corp.local" have 1 and 3 labels and the same first
            // label, so they match if the ports agree. Differing full names with equal label
            // counts never match here.
            return (uri1Segements.Length != uri2Segements.Length &&
                    String.Compare(uri2Segements[0], uri1Segements[0], StringComparison.OrdinalIgnoreCase) == 0 &&
                    UriPortEqual(uri1, uri2, ignoreHttpHttpsDifference));
        }

        public static bool UriPortEqual(Uri uri1, Uri uri2, bool ignoreHttpHttpsDifference)
        {
            if (ignoreHttpHttpsDifference && HasDefaultUriSchemeAndPort(uri1) && HasDefaultUriSchemeAndPort(uri2))
                return true;

            if (uri1.Port == uri2.Port)
                return true;
            // Port 0 pairs with 80 for any scheme, but with 443 only when the zero-port side is
            // https.
            if (uri1.Port == 80 && uri2.Port == 0)
                return true;
            if (uri1.Port == 0 && uri2.Port == 80)
                return true;
            if (uri1.Port == 443 && uri2.Port == 0 && uri2.Scheme == Uri.UriSchemeHttps)
                return true;
            if (uri2.Port == 443 && uri1.Port == 0 && uri1.Scheme == Uri.UriSchemeHttps)
                return true;

            return false;
        }

        private static bool HasDefaultUriSchemeAndPort(Uri uri)
        {
            return (uri.Port == 80 || uri.Port == 443) &&
                   (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);
        }

        public static Uri ConstructLegacyServiceUri(Uri uri, bool isBasicUser, string servicePath)
        {
            var port = uri.Port;
            if (isBasicUser && uri.Port == 80)
            {
                port = 443;
            }
            else if (!isBasicUser && uri.Port == 443)
            {
                port = 80;
            }

            var scheme = isBasicUser ? "https" : "http";
            return new UriBuilder(scheme, uri.DnsSafeHost) { Path = servicePath, Port = port }.Uri;
        }

        /// <summary>
        /// Method to ensure url contains the protocol (http/https).
        /// </summary>
        public static string EnsureHttpPrefix(string address, string defaultScheme)
        {
            if (address.StartsWith("http"))
            {
                return address;
            }

            return defaultScheme == Uri.UriSchemeHttps ? $"https://{address}" : $"http://{address}";
        }
    }
}
