/*
 * Static helpers that turn a ServerInfo into the WCF pieces a session client needs: bindings built
 * from the shared default constants, security modes and credential types chosen by
 * SecureConnection and AuthenticationMode, client credentials, endpoint addresses with a via
 * behavior, and HTTP credential caches. The same NetworkCredential parsing feeds both the
 * credential cache and Windows client credentials. Basic, Windows and WindowsDefault are the
 * handled modes. The credential helpers throw NotImplementedException for any other mode, while
 * the ConfigureBinding overloads leave the credential type unchanged.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using System.Linq.Expressions;
using System.Net.Security;
using Calbevia.AxWrapper.Models;

namespace Calbevia.AxWrapper.ServiceClients
{
    partial class CalbeviaServiceSession
    {
        /// <summary>
        /// Gets the default text <see cref="Encoding"/> used by Calbevia servers.
        /// </summary>
        public static Encoding DefaultTextEncoding { get { return _defaultTextEncoding; } }

        /// <summary>
        /// Gets the default XML quotas used by Calbevia servers.
        /// </summary>
        public static XmlDictionaryReaderQuotas DefaultXmlDictionaryReaderQuotas { get { return XmlDictionaryReaderQuotas.Max; } }

        #region " * Binding Configuration Methods "

        /// <summary>
        /// Creates a new <see cref="WSHttpBinding"/> object pre-configured with default settings suitable for use with Calbevia services.
        /// </summary>
        /// <returns>A new <see cref="WSHttpBinding"/> object.</returns>
        public static WSHttpBinding BuildWSHttpBinding()
        {
            // Both binding builders apply the same defaults, so the two transports differ only in
            // what ConfigureBinding sets afterwards; no security setting is touched here.
            return new WSHttpBinding()
                   {
                       MaxBufferPoolSize = Default_MaxBufferPoolSize,
                       MaxReceivedMessageSize = Default_MaxReceivedMessageSize,
                       ReaderQuotas = DefaultXmlDictionaryReaderQuotas,
                       HostNameComparisonMode = Default_HostNameComparisonMode,
                       MessageEncoding = Default_MessageEncoding,
                       TextEncoding = DefaultTextEncoding,
                       BypassProxyOnLocal = Default_BypassProxyOnLocal,
                       UseDefaultWebProxy = Default_UseDefaultWebProxy,
                       AllowCookies = Default_AllowCookies
                   };
        }

        /// <summary>
        /// Creates a new <see cref="BasicHttpBinding"/> object pre-configured with default settings suitable for use with Calbevia services.
        /// </summary>
        /// <returns>A new <see cref="BasicHttpBinding"/> object.</returns>
        public static BasicHttpBinding BuildBasicHttpBinding()
        {
            // Returned without security settings; RecorderCommandSession passes it to
            // ConfigureBinding(BasicHttpBinding, ServerInfo) before creating its client.
            return new BasicHttpBinding()
                   {
                       MaxBufferPoolSize = Default_MaxBufferPoolSize,
                       MaxReceivedMessageSize = Default_MaxReceivedMessageSize,
                       ReaderQuotas = DefaultXmlDictionaryReaderQuotas,
                       HostNameComparisonMode = Default_HostNameComparisonMode,
                       MessageEncoding = Default_MessageEncoding,
                       TextEncoding = DefaultTextEncoding,
                       BypassProxyOnLocal = Default_BypassProxyOnLocal,
                       UseDefaultWebProxy = Default_UseDefaultWebProxy,
                       AllowCookies = Default_AllowCookies
                   };
        }

        #endregion

        #region " * CredentialCache Methods "

        public static CredentialCache BuildCredentialCache(ServerInfo serverInfo)
        {
            Uri uri = serverInfo.Uri;
            UriBuilder uriBuilder = new UriBuilder();

            if (uri != null)
            {
                uriBuilder.Scheme = uri.Scheme;
                uriBuilder.Host = uri.Host;
                int uriPort = uri.Port;
                if (uriPort > 0)
                {
                    uriBuilder.Port = uriPort;
                }
                // Rebuilding from its parts drops any path, query and fragment of the original
                // Uri.
                uri = uriBuilder.Uri;
            }
            else
            {
                uriBuilder.Scheme = serverInfo.SecureConnection ? UriScheme_Https : UriScheme_Http;
                uriBuilder.Host = serverInfo.HostName;
                int port = serverInfo.Port;
                if (port > 0)
                {
                    uriBuilder.Port = port;
                }
                uri = uriBuilder.Uri;
            }

            return BuildCredentialCache(uri, serverInfo);
        }

        /// <summary>
        /// Maps the mode to an HTTP authentication scheme: Basic for Basic, and Negotiate for both
        /// Windows modes. It returns a cache with a single entry for that uri and scheme. An
        /// unhandled mode throws before any credential is built.
        /// </summary>
        public static CredentialCache BuildCredentialCache(Uri uri, ServerInfo serverInfo)
        {
            var mode = serverInfo.AuthenticationMode;
            string authType = null;
            NetworkCredential credentials = null;

            switch (mode)
            {
                case AuthenticationMode.Basic:
                    authType = AuthType_Basic;
                    break;
                case AuthenticationMode.Windows:
                    authType = AuthType_Negotiate;
                    break;
                case AuthenticationMode.WindowsDefault:
                    authType = AuthType_Negotiate;
                    break;
                default:
                    throw new NotImplementedException(String.Format("Authentication mode \"{0}\" isn't implemented.", mode));
            }

            credentials = BuildNetworkCredential(serverInfo);

            return new CredentialCache() { { uri, authType, credentials } };
        }

        public static EndpointAddress BuildEndpointAddress(Uri uri, params AddressHeader[] addressHeaders)
        {
            return new EndpointAddress(uri, addressHeaders);
        }

        public static EndpointAddress BuildEndpointAddress(Uri uri, EndpointIdentity identity, params AddressHeader[] addressHeaders)
        {
            // Without an identity the address gets the SPN host/localhost; Initialize calls the
            // overload that takes no identity, so this default does not apply there.
            if (identity == null)
                identity = EndpointIdentity.CreateSpnIdentity("host/localhost");

            return new EndpointAddress(uri, identity, addressHeaders);
        }

        /// <summary>
        /// Turns ServerInfo.Username into a NetworkCredential according to the mode; Username must
        /// not be null for Basic and Windows, because string methods are called on it directly.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(ServerInfo serverInfo)
        {
            NetworkCredential credentials = null;

            AuthenticationMode mode = serverInfo.AuthenticationMode;

            switch (mode)
            {
                case AuthenticationMode.Basic:
                    {
                        string username = serverInfo.Username;
                        if (username.StartsWith(BasicAuthDomainPrefix))
                        {
                            username = username.Substring(BasicAuthDomainPrefix.Length);
                            credentials = new NetworkCredential(username, serverInfo.Password, BasicAuthDomain);
                        }
                        else
                        {
                            credentials = new NetworkCredential(username, serverInfo.Password);
                        }
                        break;
                    }
                case AuthenticationMode.Windows:
                    {
                        string userDomain = string.Empty;
                        string username = serverInfo.Username;

                        int atIndex;
                        int pos;

                        if ((atIndex = username.IndexOf('@')) >= 0)
                        {
                            pos = atIndex + 1;
                            if (pos < username.Length)
                            {
                                userDomain = username.Substring(pos);

                            }
                            username = username.Substring(0, atIndex);
                        }
                        else if ((atIndex = username.IndexOf('\\')) >= 0 || (atIndex = username.IndexOf('/')) >= 0)
                        {
                            pos = atIndex + 1;
                            if (pos < username.Length)
                            {
                                userDomain = username.Substring(0, atIndex);
                                username = username.Substring(pos);
                            }
                            else
                            {
                                username = username.Substring(0, atIndex);
                            }
                        }

                        credentials = new NetworkCredential(username, serverInfo.Password, userDomain);
                        break;
                    }
                case AuthenticationMode.WindowsDefault:
                    // Uses the credentials of the current security context instead of anything in
                    // ServerInfo.
                    credentials = CredentialCache.DefaultNetworkCredentials;
                    break;
                default:
                    throw new NotImplementedException(String.Format("Authentication mode \"{0}\" isn't implemented.", mode));
            } // switch

            return credentials;
        }

        /// <summary>
        /// Secure connections use transport security with credentials carried in the message;
        /// otherwise the whole message is secured. The credential type follows the mode, with
        /// Windows for both Windows modes, and an unlisted mode leaves the binding's default type.
        /// </summary>
        public static void ConfigureBinding(WSHttpBinding binding, ServerInfo serverInfo)
        {
            var mode = serverInfo.AuthenticationMode;

            if (serverInfo.SecureConnection)
            {
                binding.Security.Mode = SecurityMode.TransportWithMessageCredential;
            }
            else
            {
                binding.Security.Mode = SecurityMode.Message;
            }

            switch (mode)
            {
                case AuthenticationMode.Basic:
                    binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                    break;
                case AuthenticationMode.Windows:
                    binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                    break;
                case AuthenticationMode.WindowsDefault:
                    binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                    break;
            }
        }

        /// <summary>
        /// Secure connections use HTTPS transport security; otherwise TransportCredentialOnly sends
        /// credentials in HTTP headers over plain HTTP. Basic mode maps to HTTP Basic, and both
        /// Windows modes map to Windows authentication.
        /// </summary>
        public static void ConfigureBinding(BasicHttpBinding binding, ServerInfo serverInfo)
        {
            var mode = serverInfo.AuthenticationMode;

            if (serverInfo.SecureConnection)
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            else
            {
                binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            }

            switch (mode)
            {
                case AuthenticationMode.Basic:
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    break;
                case AuthenticationMode.Windows:
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                    break;
                case AuthenticationMode.WindowsDefault:
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                    break;
            }
        }

        /// <summary>
        /// SupportInteractive is turned off in every handled mode, so no credential prompt is
        /// shown. Basic passes Username unchanged, with no [BASIC] prefix handling. Windows mode
        /// uses the split user and domain from BuildNetworkCredential, and both Windows modes allow
        /// delegation of the caller's identity.
        /// </summary>
        public static void ConfigureCredentials(ClientCredentials clientCredentials, ServerInfo serverInfo)
        {
            switch (serverInfo.AuthenticationMode)
            {
                case AuthenticationMode.Basic:
                    clientCredentials.SupportInteractive = false;
                    clientCredentials.UserName.UserName = serverInfo.Username;
                    clientCredentials.UserName.Password = serverInfo.Password;
                    break;
                case AuthenticationMode.Windows:
                    clientCredentials.SupportInteractive = false;
                    clientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Delegation;
                    clientCredentials.Windows.ClientCredential = BuildNetworkCredential(serverInfo);
                    break;
                case AuthenticationMode.WindowsDefault:
                    clientCredentials.SupportInteractive = false;
                    clientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Delegation;
                    clientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
                    break;
                default:
                    throw new NotImplementedException(String.Format("AuthenticationMode {0} isn't implemented.", serverInfo.AuthenticationMode));
            }
        }

        public static void ConfigureEndpoint(ServiceEndpoint endpoint, Uri uri)
        {
            // The via behavior makes the channel send to uri regardless of the address held by the
            // endpoint.
            ClientViaBehavior clientVia = new ClientViaBehavior(uri);
            endpoint.Behaviors.Add(clientVia);
        }

        /// <summary>
        /// Maps the enum to the lower-case scheme string; None and any undefined value throw.
        /// </summary>
        public static string GetUriScheme(ConnectionScheme scheme)
        {
            switch (scheme)
            {
                case ConnectionScheme.Http:
                    return UriScheme_Http;
                case ConnectionScheme.Https:
                    return UriScheme_Https;
                case ConnectionScheme.None:
                default:
                    throw new ArgumentOutOfRangeException("scheme");
            }
        }

        /// <summary>
        /// Normalises a scheme name by comparing it in lower case, so HTTPS returns https; anything
        /// other than http or https throws.
        /// </summary>
        public static string GetUriScheme(string scheme)
        {
            switch (scheme.ToLowerInvariant())
            {
                case UriScheme_Http:
                    return UriScheme_Http;
                case UriScheme_Https:
                    return UriScheme_Https;
                default:
                    throw new ArgumentOutOfRangeException("scheme");
            }
        }

        #endregion
    }
}
