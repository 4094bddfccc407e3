using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Static utility class to manage common usage patterns around <see cref="Uri" /> handling.
    /// </summary>
    /// <remarks>
    /// This class contains methods to easily create http and https URIs, including IPv6 support.
    /// It also contains methods that converts string intoto <see cref="int"/> port values
    /// </remarks>
    public static class UriHandling
    {
        private const string NoEndpointsAvailableMessage = "The URI must have either a secure or unsecure endpoint available";
        private const string UnsecureNotAllowedMessage = "The URI only has an unsecure endpoint, but unsecure is not allowed";
        /// <summary>
        /// 60000 milliseconds, that is one minute.
        /// </summary>
        private const int DefaultTimeout = 60000;

        #region CreatingUri

        /// <summary>
        /// Method that creates and http <see cref="Uri"/> from an url string. 
        /// </summary>
        /// <param name="url">Url to create an <see cref="Uri"/> from.</param>
        /// <param name="useDefaultPort">Flag to specify if default port should be used.</param>
        /// <returns>A new <see cref="Uri"/> with specificed parameters.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="url"/> is <c>null</c>, <see cref="string.Empty"/> or whitespace.</exception>
        public static Uri CreateHttpUri(string url, bool useDefaultPort)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            // Do not attempt to use the supplied port when asked to use the default port
            return CreateUriWithScheme(url, Uri.UriSchemeHttp, useDefaultPort);
        }

        /// <summary>
        /// Method that creates and http <see cref="Uri"/> from an url string. 
        /// </summary>
        /// <param name="url">Url to create an <see cref="Uri"/> from.</param>
        /// <param name="port">Port number.</param>
        /// <returns>A new <see cref="Uri"/> with specificed parameters.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="url"/> is <c>null</c>, <see cref="string.Empty"/> or whitespace.</exception>
        public static Uri CreateHttpUri(string url, int port)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            ValidatePort(port);

            return CreateUriWithSchemeAndPort(url, Uri.UriSchemeHttp, port);
        }

        /// <summary>
        /// Method that creates and https <see cref="Uri"/> from an url string. 
        /// </summary>
        /// <param name="url">Url to create an <see cref="Uri"/> from.</param>
        /// <param name="useDefaultPort">Flag to specify if default port should be used.</param>
        /// <returns>A new <see cref="Uri"/> with specificed parameters.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="url"/> is <c>null</c>, <see cref="string.Empty"/> or whitespace.</exception>
        public static Uri CreateHttpsUri(string url, bool useDefaultPort)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            return CreateUriWithScheme(url, Uri.UriSchemeHttps, useDefaultPort);
        }

        /// <summary>
        /// Method that creates and https <see cref="Uri"/> from an url string. 
        /// </summary>
        /// <param name="url">Url to create an <see cref="Uri"/> from.</param>
        /// <param name="port">Port number.</param>
        /// <returns>A new <see cref="Uri"/> with specificed parameters.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="url"/> is <c>null</c>, <see cref="string.Empty"/> or whitespace.</exception>
        public static Uri CreateHttpsUri(string url, int port)
        {
            if (String.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException(nameof(url));
            }

            ValidatePort(port);

            return CreateUriWithSchemeAndPort(url, Uri.UriSchemeHttps, port);
        }

        /// <summary>
        /// Converts a <see cref="string"/> to <see cref="int"/> port number.
        /// </summary>
        /// <param name="value"><see cref="string"/> to convert.</param>
        /// <returns>An <see cref="int"/> port number.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is <c>null</c>.</exception>
        /// <exception cref="FormatException">Thrown when invalid format for <paramref name="value"/>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when value of <paramref name="value"/> is invalid port number.</exception>
        /// <remarks>
        /// This is a very naive implementation, as the value is parsed using <see cref="Int32.Parse(string, IFormatProvider)" />
        /// with <see cref="CultureInfo.InvariantCulture" />.
        /// You may craft invalid <see cref="string"/> and this parse will fail.
        /// </remarks>
        public static int ConvertStringToPort(string value)
        {
            var port = Int32.Parse(value, CultureInfo.InvariantCulture);

            ValidatePort(port);

            return port;
        }

        #endregion

        #region Transforming Uri

        /// <summary>
        /// Method that converts an existing <see cref="Uri"/> into a secure <see cref="Uri"/>.
        /// </summary>
        /// <param name="uri">Existing <see cref="Uri"/> to convert into secure <see cref="Uri"/>.</param>
        /// <returns>A secure <see cref="Uri"/> based on <paramref name="uri"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="uri"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="uri"/> has none valid schemes</exception>
        public static Uri GetSecureUri(Uri uri)
        {
            if (uri is null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // This validates scheme and throws invalid operation if issues occur
            // Do not make any assumptions on scheme and port
            uri = EnsureUriHasValidScheme(uri);

            var secureUri = new UriBuilder(uri)
            {
                Scheme = Uri.UriSchemeHttps,
                Port = IsStandardPort(uri.Port) ? 443 : uri.Port
            };
            
            return secureUri.Uri;
        }

        /// <summary>
        /// Method that converts an existing <see cref="Uri"/> into an unsecure <see cref="Uri"/>.
        /// </summary>
        /// <param name="uri">Existing <see cref="Uri"/> to convert into unsecure <see cref="Uri"/>.</param>
        /// <returns>An unsecure <see cref="Uri"/> based on <paramref name="uri"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="uri"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="uri"/> has none valid schemes</exception>
        public static Uri GetUnsecureUri(Uri uri)
        {
            if (uri is null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // This validates scheme and throws invalid operation if issues occur
            // Do not make any assumptions on scheme and port
            uri = EnsureUriHasValidScheme(uri);

            var unsecureUri = new UriBuilder(uri)
            {
                Scheme = Uri.UriSchemeHttp,
                Port = IsStandardPort(uri.Port) ? 80 : uri.Port
            };

            return unsecureUri.Uri;
        }

        /// <summary>
        /// Helper function to ensure <see cref="Uri"/> has a valid scheme.
        /// </summary>
        /// <param name="uri"><see cref="Uri"/> to verify or set scheme for.</param>
        /// <returns>Returns new <see cref="Uri"/> with scheme attached.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="uri"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="uri"/> has none valid schemes</exception>
        public static Uri EnsureUriHasValidScheme(Uri uri)
        {
            if ( uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // Always preceed with checking for valid schemes, checks through all valid schemes in Uri class
            if (UriHasValidScheme(uri) == true)
            {
                // Only standard schemes are allowed
                if (IsStandardScheme(uri.Scheme))
                {
                    // Valid http or https scheme
                    return uri;
                }

                throw new InvalidOperationException($"Only URIs with a scheme of {Uri.UriSchemeHttps} or {Uri.UriSchemeHttp} are allowed");
            }

            // Input with no recognized scheme, for example a scheme-less host, is rebuilt with a
            // scheme added.
            return AddValidScheme(uri);
        }

        // Method which adds a valid scheme, always returns an https url
        private static Uri AddValidScheme(Uri uri)
        {
            // Default to https if no valid scheme was present
            // this part of the method also supports urls which contains ip-addresses
            // in both version 4 and 6 notation
            uri = new Uri($"{Uri.UriSchemeHttps}://{uri}");
            
            // If default port was used on non supplied scheme assume it's http
            if (uri.Port == 80)
            {
                uri = new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp }.Uri;
            }

            return uri;
        }

        #endregion

        #region Specialized Creation

        private static Uri CreateUriWithScheme(string url, string scheme, bool useDefaultPort)
        {
            var ipv6modify = DoesUrlNeedModification(url);
            // Only a bare IPv6 literal is bracketed, because UriBuilder cannot parse it otherwise;
            // IPv4 and host names pass through unchanged.
            if (ipv6modify.HasValue && true == ipv6modify.Value)
            {
                url = ModifyUrlToIPv6(url).ToString();
            }
            // Try and create uri from url string supplied
            var uri = new UriBuilder(url).Uri;

            // Make sure to deal with secure and not secure versions of uris supplied

            if (UriHasValidScheme(uri))
            {
                // A port of -1 makes UriBuilder drop the port so the scheme default applies; an
                // explicit non-default port is kept unless useDefaultPort is set.
                return new UriBuilder(uri){ Scheme = scheme, Port = (useDefaultPort || uri.IsDefaultPort) ? -1 : uri.Port }.Uri;
            }
            else
            {
                // For input without a valid scheme, the scheme is prepended to the built URI's
                // text and the string is parsed again.
                uri = new UriBuilder(String.Format(CultureInfo.InvariantCulture, "{0}://{1}", scheme, uri)).Uri;

                return new UriBuilder(uri){Port = (useDefaultPort || uri.IsDefaultPort) ? -1 : uri.Port}.Uri;
            }
        }

        // Add a [] to the Url
        // Patching this issue in Uri: https://github.com/dotnet/runtime/issues/31924
        // Which breaks the url as it appears as invalid URI with UriBuilders.
        // By checking if the URL is an ipv6 address and patching it, the issue is bypassed.
        private static StringBuilder ModifyUrlToIPv6(string currentUrl)
        {
            var builder = new StringBuilder();
            builder.Append("[").Append(currentUrl).Append("]");
            return builder;
        }

        // Find out if the Url should be patched to avoid Uri issue: https://github.com/dotnet/runtime/issues/31924
        // Returns null if url is not an IP-address.
        // Returns true if Url is an IPv6 address.
        // Returns false if Url is an IPv4 address.
        private static bool? DoesUrlNeedModification(string url)
        {
            // Returns null for host names and for anything else that does not parse as an IP
            // address, so callers must tell null apart from false.
            if (IPAddress.TryParse(url, out IPAddress ipAddress))
            {
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return false;
                }
                else if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    return true;
                }
            }
            return null;
        }

        /// <summary>
        /// This path brackets IPv6 literals the same way CreateUriWithScheme does.
        /// </summary>
        private static Uri CreateUriWithSchemeAndPort(string url, string scheme, int port)
        {
            var ipv6modify = DoesUrlNeedModification(url);
            if (ipv6modify.HasValue && true == ipv6modify.Value)
            {
                url = ModifyUrlToIPv6(url).ToString();
            }
            // Try and create uri from url string supplied
            var uri = new UriBuilder(url).Uri;

            if (UriHasValidScheme(uri))
            {
                // Apply scheme and port to supplied uri
                return new UriBuilder(uri){ Scheme = scheme, Port = port }.Uri;
            }

            // Create url with scheme and suplied url, then apply port.
            return new UriBuilder(String.Format(CultureInfo.InvariantCulture, "{0}://{1}", scheme, uri)){Port = port}.Uri;
        }

        #endregion

        #region Utils

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsStandardPort(int port)
        {
            return port == 443 || port == 80;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsStandardScheme(string scheme)
        {
            // The comparison is case-insensitive, whereas UriHasValidScheme compares exactly; Uri
            // already lowercases its Scheme.
            return scheme.ToLowerInvariant() == Uri.UriSchemeHttps ||
                   scheme.ToLowerInvariant() == Uri.UriSchemeHttp;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void ValidatePort(int port)
        {
            // The valid range is 0 to 65535 inclusive, so port 0 passes this check.
            if (port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
            {
                // The message goes into the paramName argument of this constructor overload.
                throw new ArgumentOutOfRangeException($"Invalid port number '{port}': The valid range of ports is from {IPEndPoint.MinPort} to {IPEndPoint.MaxPort}");
            }
        }

        private static bool UriHasValidScheme(Uri uri)
        {
            return uri.Scheme == Uri.UriSchemeHttp ||
                   uri.Scheme == Uri.UriSchemeHttps || 
                   uri.Scheme == Uri.UriSchemeFile || 
                   uri.Scheme == Uri.UriSchemeFtp ||
                   uri.Scheme == Uri.UriSchemeGopher ||
                   uri.Scheme == Uri.UriSchemeMailto ||
                   uri.Scheme == Uri.UriSchemeNetPipe ||
                   uri.Scheme == Uri.UriSchemeNetTcp ||
                   uri.Scheme == Uri.UriSchemeNews ||
                   uri.Scheme == Uri.UriSchemeNntp;
        }

        #endregion
    }
}
