using System;



using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Utilities.ServerValidation;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    ///     This class allows for more control when working with a given <see cref="Uri"/>, this is needed since
    ///     the framework will always default to using HTTP over HTTPs
    /// </summary>
    public sealed class UriHandler : IUriHandler
    {
        /// <summary>
        /// Raised when neither HTTPS nor HTTP answered, whether from a probe or from the caller's
        /// own flags in ModifyUri.
        /// </summary>
        private const string NoEndpointsAvailableMessage = "The URI must have either a secure or unsecure endpoint available";
        private const string UnsecureNotAllowedMessage = "The URI only has an unsecure endpoint, but unsecure is not allowed";

        /// <summary>
        /// Sixty seconds, used only for the HTTPS probe; the plain HTTP probe calls
        /// GetResponseAsync without a timeout argument.
        /// </summary>
        private const int DefaultTimeout = 1000 * 60; // in milliseconds

        private readonly ILocalUserOptions _localUserOptions;
        private readonly IHttpGet _httpGet;
        private readonly ILog _logger;
        /// <summary>
        /// Creates an instance of <see cref="UriHandler"/>
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public UriHandler(ILocalUserOptions localUserOptions, IHttpGet httpGet)
        {
            _localUserOptions = localUserOptions ?? throw new ArgumentNullException(nameof(localUserOptions));
            _httpGet = httpGet ?? throw new ArgumentNullException(nameof(httpGet));
            // Left null here so every log call below uses ?. and this constructor works without
            // logging.
            _logger = null;
        }

        /// <summary>
        /// Creates an instance of <see cref="UriHandler"/>
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public UriHandler(ILocalUserOptions localUserOptions,
            IHttpGet httpGet, ILog logger) : this(localUserOptions, httpGet)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// A missing setting (null) counts as not allowed, so plain HTTP is refused unless the
        /// option is explicitly true.
        /// </summary>
        private bool AllowUnsecureConnections
        {
            get
            {
                if (_localUserOptions.AllowInsecureConnections.HasValue)
                {
                    return _localUserOptions.AllowInsecureConnections.Value;
                }

                return false;
            }
        }

        /// <summary>
        ///     Creates a valid <see cref="Uri"/> instance from the given <paramref name="url"/>
        /// </summary>
        /// <param name="url"> url parameter </param>
        /// <returns> a <see cref="Uri"/> object </returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="UriFormatException"></exception>
        public Uri CreateUri(string url)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            // UriBuilder adds a scheme when the text has none, so EnsureUriHasValidScheme here
            // mainly rejects schemes other than http and https.
            return EnsureUriHasValidScheme(new UriBuilder(url).Uri);
        }

        /// <summary>
        /// Concatenates the <paramref name="url"/> with the http scheme and optionally the default port
        /// </summary>
        /// <param name="url">the base url without schema and port</param>
        /// <param name="useDefaultPort">true to use the default port, false to not add a port at all</param>
        /// <returns>a <see cref="Uri"/> with the scheme and port modified</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UriFormatException"/>
        public static Uri CreateHttpUri(string url, bool useDefaultPort)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            return CreateUriWithScheme(url, Uri.UriSchemeHttp, useDefaultPort);
        }

        /// <summary>
        /// Concatenates the <paramref name="url"/> with the http scheme
        /// </summary>
        /// <param name="url">the base url without schema</param>
        /// <param name="port">the port to append</param>
        /// <returns>a <see cref="Uri"/> with the scheme and port modified</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UriFormatException"/>
        public static Uri CreateHttpUri(string url, int port)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            ValidatePort(port);
            return CreateUriWithSchemeAndPort(url, Uri.UriSchemeHttp, port);
        }

        /// <summary>
        /// Concatenates the <paramref name="url"/> with the https scheme and optionally the default port
        /// </summary>
        /// <param name="url">the base url without schema and port</param>
        /// <param name="useDefaultPort">true to use the default port, false to not add a port at all</param>
        /// <returns>a <see cref="Uri"/> with the scheme and port modified</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UriFormatException"/>
        public static Uri CreateHttpsUri(string url, bool useDefaultPort)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            return CreateUriWithScheme(url, Uri.UriSchemeHttps, useDefaultPort);
        }

        /// <summary>
        /// Concatenates the <paramref name="url"/> with the https scheme
        /// </summary>
        /// <param name="url">the base url without schema</param>
        /// <param name="port">the port to append</param>
        /// <returns>a <see cref="Uri"/> with the scheme and port modified</returns>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UriFormatException"/>
        public static Uri CreateHttpsUri(string url, int port)
        {
            if(string.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            ValidatePort(port);
            return CreateUriWithSchemeAndPort(url, Uri.UriSchemeHttps, port);
        }

        /// <summary>
        /// Creates a valid port from the given <paramref name="value"/>
        /// </summary>
        /// <param name="value">A string value that contains the port number</param>
        /// <returns>an int representing the port number</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="FormatException"/>
        /// <exception cref="OverflowException"/>
        public static int ConvertStringToPort(string value)
        {
            // Invariant culture keeps parsing the same on every machine; null, non-numeric or
            // out-of-int input throws before the range check.
            int port = int.Parse(value, CultureInfo.InvariantCulture);

            ValidatePort(port);

            return port;
        }

        /// <summary>
        ///     Determines whether the <paramref name="uri"/> is pointing the MeltaLioVMS management server.
        ///     If so it checks if the insecure configuration is allowed this is used to determine available
        ///     endpoints.
        /// </summary>
        /// <remarks>
        ///     The configuration setting used cannot be manipulated in the MeltaLioVMS, only by editing the xml file.
        ///     This is by design.
        /// </remarks>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        /// <exception cref="InvalidOperationException">
        ///     The internal management server does not have an available endpoint (This can only happen if someone edits
        ///     the structure of the installation in the registry or destroys the install)
        /// </exception>
        public Uri CheckAndModifyUri(Uri uri)
        {
            return CheckAndModifyUri(uri, false);
        }

        /// <summary>
        ///     Determines whether the <paramref name="uri"/> is pointing the MeltaLioVMS management server.
        ///     If so it checks if the insecure configuration is allowed this is used to determine available
        ///     endpoints.
        /// </summary>
        /// <remarks>
        ///     The configuration setting used cannot be manipulated in the MeltaLioVMS, only by editing the xml file.
        ///     This is by design.
        /// </remarks>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        /// <exception cref="InvalidOperationException">
        ///     The internal management server does not have an available endpoint (This can only happen if someone edits
        ///     the structure of the installation in the registry or destroys the install)
        /// </exception>
        public Uri CheckAndModifyUri(Uri uri, bool allowInvalidCertificate)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            bool isSecureAvailable;

            // Probing comes first because the out flag it fills decides both the insecure check
            // below and the scheme chosen at the end.
            if (!IsSiteWorking(uri, out isSecureAvailable, allowInvalidCertificate))
            {
                throw new InvalidOperationException(NoEndpointsAvailableMessage);
            }

            // only false if we would have to use an unsecure endpoint while unsecure connections are not allowed
            if (!isSecureAvailable && !AllowUnsecureConnections)
            {
                throw new InvalidOperationException(UnsecureNotAllowedMessage);
            }
            
            // Reached only when the site answered and either HTTPS works or HTTP is allowed.
            return ForceModifyUri(uri, isSecureAvailable);
        }

        /// <summary>
        ///     Modifies the <see cref="Uri.Scheme"/> and <see cref="Uri.Port"/> of the <paramref name="uri"/> according to
        ///     <paramref name="isSecureAvailable"/> and <paramref name="isUnsecureAvailable"/>
        /// </summary>
        /// <param name="uri"> the uri to be modified </param>
        /// <param name="isSecureAvailable"> <c>true</c> if a secure endpoint is available </param>
        /// <param name="isUnsecureAvailable"> <c>true</c> if an unsecure endpoint is available </param>
        /// <returns> a <see cref="Uri"/> with the port and scheme set according to the parameters </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        /// <exception cref="InvalidOperationException">
        ///     Thrown if an only secure <see cref="Uri"/> does not have an scheme of https,
        ///     or if <paramref name="isSecureAvailable"/> and <paramref name="isUnsecureAvailable"/> are both false, or if
        ///     <paramref name="isSecureAvailable"/> is false and <see cref="AllowUnsecureConnections"/> is false.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     Thrown when the port exceeds its valid range is from 0 to 65535.
        /// </exception>
        public Uri ModifyUri(Uri uri, bool isSecureAvailable, bool isUnsecureAvailable)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // The flags come from the caller here, unlike CheckAndModifyUri, so no network call is
            // made.
            if (!isSecureAvailable && !isUnsecureAvailable)
            {
                throw new InvalidOperationException(NoEndpointsAvailableMessage);
            }

            // isUnsecureAvailable is true at this point, yet it is still refused when the local
            // option does not allow HTTP.
            if (!isSecureAvailable && !AllowUnsecureConnections)
            {
                throw new InvalidOperationException(UnsecureNotAllowedMessage);
            }

            return ForceModifyUri(uri, isSecureAvailable);
        }

        /// <summary>
        ///     Modifies the <see cref="Uri.Scheme"/> and <see cref="Uri.Port"/> of the <paramref name="uri"/> according to
        ///     <paramref name="isSecure"/>
        /// </summary>
        /// <param name="uri"> the uri to be modified </param>
        /// <param name="isSecure"> <c>true</c> if uri should use a secure endpoint </param>
        /// <returns> a <see cref="Uri"/> with the port and scheme set according to the parameters </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown if an only secure <see cref="Uri"/> does not have an scheme of https
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when the port exceeds its valid range is from 0 to 65535
        /// </exception>
        public Uri ForceModifyUri(Uri uri, bool isSecure)
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            // No availability or permission check here; the caller decides, so this can produce an
            // http URI even when insecure is not allowed.
            if (!isSecure)
            {
                return GetUnsecureUri(uri);
            }

            return GetSecureUri(uri);
        }

        /// <summary>
        ///     Checks if the <paramref name="uri"/> is pointing at a valid endpoint
        /// </summary>
        /// <remarks>This will always default to <see cref="Uri.UriSchemeHttps"/> while checking.</remarks>
        /// <param name="uri"> the uri of the site </param>
        /// <param name="isSecureAvailable">
        ///     <c>true</c> if a secure endpoint is available returns <c>false</c> otherwise
        /// </param>
        /// <returns>
        ///     <c>true</c> if a secure endpoint or an unsecure endpoint is available, return <c>false</c>
        ///     otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        public bool IsSiteWorking(Uri uri, out bool isSecureAvailable)
        {
            return IsSiteWorking(uri, out isSecureAvailable, false);
        }

        /// <summary>
        ///     Checks if the <paramref name="uri"/> is pointing at a valid endpoint
        /// </summary>
        /// <remarks>This will always default to <see cref="Uri.UriSchemeHttps"/> while checking.</remarks>
        /// <param name="uri"> the uri of the site </param>
        /// <param name="isSecureAvailable"> <c>true</c> if a secure endpoint is available returns <c>false</c> otherwise </param>
        /// <param name="allowInvalidCertificate"> <c>true</c> if invalid certificates should be allowed </param>
        /// <returns>
        ///     <c>true</c> if a secure endpoint or an unsecure endpoint is available, return <c>false</c>
        ///     otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException"> <paramref name="uri"/> is <c>null</c> </exception>
        public bool IsSiteWorking(Uri uri, out bool isSecureAvailable, bool allowInvalidCertificate)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            // Cleared first so every false return, including the HTTP fallback success, reports no
            // secure endpoint.
            isSecureAvailable = false;
            _logger?.LogDebug(string.Format(CultureInfo.InvariantCulture, "Checking if URI is working: {0}", uri));

            bool unsecureAvailable;

            // check if secure endpoint
            if (IsSiteWorkingSecure(uri, out unsecureAvailable, allowInvalidCertificate))
            {
                isSecureAvailable = true;
                return true;
            }

            // check if unsecure endpoint if allowed and neccesary
            if (unsecureAvailable && IsSiteWorkingUnsecure(uri))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Launches the <paramref name="uri"/> in the clients default web browser, also when
        /// the endpoint is not available. Invalid certificates are allowed while checking.
        /// </summary>
        /// <param name="uri">the uri to launch</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="uri"/> is <c>null</c></exception>
        public void ForceLaunch(Uri uri)
        {
            Launch(uri, true, true);
        }

        /// <summary>
        /// Either launches the <paramref name="uri"/> in the clients default web browser
        /// or throws if the endpoint is not available
        /// the <see cref="UriHandler"/> will always assume that allow invalid certificates is off.
        /// </summary>
        /// <param name="uri">the uri to launch</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="uri"/> is <c>null</c></exception>
        /// <exception cref="InvalidOperationException">thrown when the endpoint is not available</exception>
        public void Launch(Uri uri)
        {
            Launch(uri, false, false);
        }

        /// <summary>
        /// Either launches the <paramref name="uri"/> in the clients default web browser
        /// or throws if the endpoint is not available
        /// </summary>
        /// <param name="uri">the uri to launch</param>
        /// <param name="allowInvalidCertificate">if the certificate should be checked</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="uri"/> is <c>null</c></exception>
        /// <exception cref="InvalidOperationException">thrown when the endpoint is not available</exception>
        public void Launch(Uri uri, bool allowInvalidCertificate)
        {
            Launch(uri, false, allowInvalidCertificate);
        }

        private void Launch(Uri uri, bool forceLaunch, bool allowInvalidCertificate)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            bool isSecure;

            if (!IsSiteWorking(uri, out isSecure, allowInvalidCertificate))
            {
                // A forced launch with no working endpoint opens the HTTPS form of the address.
                if (forceLaunch)
                {
                    LaunchBrowser(uri,true);
                }
                else
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Endpoint {0} is invalid, cannot launch", uri));
                }
            }
            else
            {
                LaunchBrowser(uri, isSecure);
            }
        }

        private void LaunchBrowser(Uri uri, bool isSecure)
        {
            uri = ForceModifyUri(uri, isSecure); // make sure we use the correct scheme
            // UseShellExecute lets the system open the address in the default browser instead of
            // treating it as an executable.
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true }); // should always be true
        }

        private bool IsSiteWorkingSecure(Uri uri, out bool retryUnsecure, bool allowInvalidCertificate)
        {
            retryUnsecure = false;
            uri = ForceModifyUri(uri, true); // ensure we test a secure endpoint
            try
            {
                IHttpGetResult result = _httpGet.GetResponseAsync(uri, DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
                // A null result counts as a valid response only when invalid certificates are
                // allowed; otherwise it leads to the HTTP retry.
                if (allowInvalidCertificate || ((result != null) && result.IsValidCertificate))
                {
                    return true;
                }

                // the certificate is not valid try an unsecure connection
                retryUnsecure = true;
            }
            catch (WebException e)
            {
                _logger?.LogDebug(e.ToString());
                // Only failures to connect or send suggest the server may be listening on HTTP
                // instead; every other WebException ends the check as failure.
                if (e.Status == WebExceptionStatus.ConnectFailure || e.Status == WebExceptionStatus.SendFailure)
                {
                    retryUnsecure = true;
                }

                // any other exception is returned as failure
            }

            return false;
        }

        private bool IsSiteWorkingUnsecure(Uri uri)
        {
            uri = ForceModifyUri(uri, false); // ensure we test an unsecure endpoint

            try
            {
                // Any response counts as success; the result is not inspected. Exceptions other
                // than WebException are not caught and reach the caller.
                _httpGet.GetResponseAsync(uri).ConfigureAwait(false).GetAwaiter().GetResult();
                return true; // the unsecure endpoint reached the management server!
            }
            catch (WebException e)
            {
                _logger?.LogDebug(e.ToString());
                // any exception is returned as failure
            }

            return false;
        }

        private static Uri GetSecureUri(Uri uri)
        {
            uri = EnsureUriHasValidScheme(uri);
            return new UriBuilder(uri) { Scheme = Uri.UriSchemeHttps, Port = IsStandardPort(uri.Port) ? 443 : uri.Port }.Uri;
        }

        private static Uri GetUnsecureUri(Uri uri)
        {
            uri = EnsureUriHasValidScheme(uri);
            return new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp, Port = IsStandardPort(uri.Port) ? 80 : uri.Port }.Uri;
        }

        private static Uri EnsureUriHasValidScheme(Uri uri)
        {
            if (uri.HasValidScheme())
            {
                if (IsStandardScheme(uri.Scheme))
                {
                    return uri;
                }

                // Schemes such as ftp are rejected instead of being rewritten to http or https.
                throw new InvalidOperationException("Only URIs with a scheme of " + Uri.UriSchemeHttps + " or " + Uri.UriSchemeHttp + " are allowed");
            }

            // add a valid scheme
            return AddValidScheme(uri);
        }

        private static Uri AddValidScheme(Uri uri)
        {
            // Without a scheme the address is parsed as HTTPS first, so its default port is 443
            // unless a port was given.
            uri = new Uri(string.Format(CultureInfo.InvariantCulture, "{0}://{1}", Uri.UriSchemeHttps, uri));

            // An explicit port 80 means the address was meant for HTTP, so only the scheme is
            // switched and the port stays.
            if (uri.Port == 80)
            {
                return new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp }.Uri;
            }

            return uri; // if the port is not 80 we default to https
        }

        private static Uri CreateUriWithScheme(string url, string scheme, bool useDefaultPort)
        {
            var doesUrlNeedModification = DoesUrlNeedModification(url);
            // A bare IPv6 address must be wrapped in brackets, otherwise UriBuilder reads its
            // colons as a port separator; IPv4 addresses and host names stay as they are.
            if (doesUrlNeedModification != null && (bool)doesUrlNeedModification) 
            {
                url = ModifyUrlToIPv6(url)
                    .ToString();
            }
            Uri uri = new UriBuilder(url).Uri;
            
            if (uri.HasValidScheme())
            {
                // A port of -1 makes UriBuilder drop the port, so the scheme's default applies; an
                // existing default port is dropped as well.
                return new UriBuilder(uri) { Scheme = scheme, Port = useDefaultPort || uri.IsDefaultPort ? -1 : uri.Port }.Uri;
            }

            // Reached when the parsed address has no valid scheme; the scheme text is prefixed and
            // the result parsed again.
            uri = new UriBuilder(string.Format(CultureInfo.InvariantCulture, "{0}://{1}", scheme, uri)).Uri;
            return new UriBuilder(uri) { Port = useDefaultPort || uri.IsDefaultPort ? -1 : uri.Port }.Uri;
        }

        private static StringBuilder ModifyUrlToIPv6(string currentUrl)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("[").Append(currentUrl).Append("]");
            return stringBuilder;
        }

        private static bool? DoesUrlNeedModification(string url)
        {
            IPAddress ipAddress = null;
            
            // The return value is ignored; a failed parse leaves ipAddress null, which leads to
            // the null result.
            IPAddress.TryParse(url, out ipAddress);
            if (ipAddress != null)
            {
                switch (ipAddress.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        return false;
                    case AddressFamily.InterNetworkV6:
                        return true;
                    default: 
                        break;
                }
            }
            
            // Null means the text is not a plain IP address, and the caller treats it like false.
            return null;
        }

        private static Uri CreateUriWithSchemeAndPort(string url, string scheme, int port)
        {
            var doesUrlNeedModification = DoesUrlNeedModification(url);
            if (doesUrlNeedModification != null && (bool)doesUrlNeedModification)
            {
                url = ModifyUrlToIPv6(url)
                    .ToString();
            }
            Uri uri = new UriBuilder(url).Uri;

            if (uri.HasValidScheme())
            {
                // The given port replaces any port that is in the address.
                return new UriBuilder(uri) { Scheme = scheme, Port = port }.Uri;
            }
            
            return new UriBuilder(string.Format(CultureInfo.InvariantCulture, "{0}://{1}", scheme, uri)) { Port = port }.Uri;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsStandardPort(int port)
        {
            return port == 443 || port == 80;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsStandardScheme(string scheme)
        {
            // Compared in lower case because the scheme may arrive in any casing;
            // Uri.UriSchemeHttp and Uri.UriSchemeHttps are lower case.
            return scheme.ToLowerInvariant() == Uri.UriSchemeHttps || scheme.ToLowerInvariant() == Uri.UriSchemeHttp;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void ValidatePort(int port)
        {
            // Port 0 is accepted; only values outside the 16-bit range 0 to 65535 throw.
            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Invalid port number '{0}': The valid range of ports is from 0 to 65535", port));
            }
        }
    }
}
