using System;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Proxy.Server.WCF.Net;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Abstractions;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Platform.Exceptions;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Server
{
    /// <summary>
    /// Checks the connection to the Management Server
    /// </summary>
    internal class ConnectionCheck
    {
        private static readonly string CommandServicePath = "ManagementServer/ServerCommandService.svc";

        private readonly IDiscoveryClientFactory _discoveryClientFactory;

        /// <summary>
        /// Default timeout while waiting for an answer. Default value (if not set) is 5 seconds.
        /// </summary>
        public static readonly int DefaultTimeout = 5;

        /// <summary>
        /// Timeout in seconds when establishing the connection check to the Management Server
        /// </summary>
        internal static int Timeout
        {
            // The value is in seconds. ConnectionCheckTimeout in EnvironmentOptions overrides the
            // default of 5.
            get
            {
                int timeout = DefaultTimeout;

                // Check environment options if a different value than DefaultTimeout should be used
                if (EnvironmentManager.Instance != null && EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("ConnectionCheckTimeout", out string _timeout))
                {
                    int.TryParse(_timeout, out timeout);
                }

                return timeout;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConnectionCheck()
        {
            _discoveryClientFactory = new DiscoveryClientFactory();
        }

        /// <summary>
        /// Constructor for testing purposes.
        /// </summary>
        public ConnectionCheck(IDiscoveryClientFactory discoveryClientFactory)
        {
            _discoveryClientFactory = discoveryClientFactory;
        }

        /// <summary>
        /// Checks if the management server is available. Gets credentials for server and check which credentails work using basic or AD login.
        /// Basic user login is via ServerCommandService
        /// </summary>
        /// <param name="address">Address of management server</param>
        /// <param name="https">True if management server has https enabled</param>
        /// <param name="credentialCache">Helper to get credentials</param>
        /// <param name="unauthorized">True if login not authorized (basic user or AD).</param>
        /// <returns>True: Management server is available</returns>
        internal static bool IsLegacyServerOnline(string address, out bool https, CredentialCache credentialCache, out bool unauthorized)
        {
            bool result = false;
            https = false;

            // DateTime ticks are 100 ns, so dividing by 10000 in the finally block gives
            // milliseconds.
            long startTime = DateTime.Now.Ticks;

            ServerCommandServiceClient serverCommandServiceClient = null;
            bool isBasicUser = false;

            unauthorized = false;
            try
            {
                UriBuilder ub = new UriBuilder(UriUtil.EnsureHttpPrefix(address, Uri.UriSchemeHttp));
                Uri uri = ub.Uri;
                string productVersion = "";
                // Both URIs keep an explicit port only when the caller gave one. Otherwise each
                // scheme uses its own default port, 80 or 443.
                Uri httpUri = uri.IsDefaultPort ? new UriBuilder("http", uri.Host) { Path = CommandServicePath }.Uri : new UriBuilder("http", uri.Host, uri.Port) { Path = CommandServicePath }.Uri;
                Uri httpsUri = uri.IsDefaultPort ? new UriBuilder("https", uri.Host) { Path = CommandServicePath }.Uri : new UriBuilder("https", uri.Host, uri.Port) { Path = CommandServicePath }.Uri;
                // Lookup order is Negotiate (AD) first, then Basic. The first credential found
                // decides the binding, the scheme and the SPN used below.
                NetworkCredential networkCredential = credentialCache.GetCredential(httpUri, "Negotiate");
                if (networkCredential == null)
                {
                    ServerTrace.Info("ConnectionCheck:IsLegacyServerOnline", $"Credential not found for AD user on URL: {httpUri}");
                    networkCredential = credentialCache.GetCredential(httpUri, "Basic");
                    if (networkCredential == null)
                    {
                        ServerTrace.Info("ConnectionCheck:IsLegacyServerOnline", $"Credential not found for BASIC user on URL: {httpUri}");
                        // Basic credentials may also have been stored under the address as given,
                        // without the service path, so that key is tried as well.
                        networkCredential = credentialCache.GetCredential(uri, "Basic");

                        // HttpUriScheme may store basic user credentials with default port. Check if we have a credential stored with HttpUriScheme port 443.
                        if (networkCredential == null && uri.IsDefaultPort)
                        {
                            ServerTrace.Info("ConnectionCheck:IsLegacyServerOnline", $"Credential not found for BASIC user on URL: {uri}");
                            // The https port 443 is put on an http URI because it has to match the
                            // key the basic credential may have been stored under.
                            Uri httpUriCred2 = new UriBuilder("http", uri.Host, 443) { Path = CommandServicePath }.Uri;
                            networkCredential = credentialCache.GetCredential(httpUriCred2, "Basic");
                        }
                    }

                    if (networkCredential != null)
                    {
                        isBasicUser = true;
                    }
                }

                // Connect using a valid credential
                if (networkCredential != null)
                {
                    string userType = isBasicUser ? "BASIC" : "AD";
                    ServerTrace.Info("ConnectionCheck:IsLegacyServerOnline", "Credential found for " + userType + " user");

                    // Basic credentials are sent only over https, because the basic binding uses
                    // transport security. Windows credentials go over http and are protected by
                    // message security.
                    Uri connectToUri = isBasicUser ? httpsUri : httpUri;

                    // The Windows path needs an SPN built from the target address for
                    // Kerberos/Negotiate. The basic path uses a fixed identity.
                    serverCommandServiceClient = new ServerCommandServiceClient(GetBinding(isBasicUser), new EndpointAddress(connectToUri, new SpnEndpointIdentity(isBasicUser ? "host/localhost" : SpnFactory.GetSpn(connectToUri))));
                    ManagementServerWcfHelper.SetupCertificateValidation(serverCommandServiceClient); // Callback certificate validation delegate
                    SetCredentials(serverCommandServiceClient.ClientCredentials, networkCredential, isBasicUser);

                    serverCommandServiceClient.Open();
                    Thread.Sleep(100);
                    productVersion = serverCommandServiceClient.GetServerVersion();

                    // Set before the version is parsed, so a bad version string does not hide that
                    // the server replied.
                    result = true; // The management server could be contacted

                    // GetServerVersion - only support version 5.0 and higher (this is the case when basic user is introduced)
                    string[] v1 = productVersion.Split(new char[] { '.' });
                    int major = 5;
                    int minor = 0;
                    // int.TryParse overwrites the preset 5 and 0, so these defaults only matter if
                    // the parse below is skipped; a version string "6.2.1" gives major 6 and minor
                    // 2.
                    int.TryParse(v1[0], out major);
                    if (v1.Length > 1)
                    {
                        int.TryParse(v1[1], out minor);
                    }

                    // Between version 5.0 and 5.9 server does not have https setup for communication to MS (Even if CERTIFICATE/server encryption has been applied in configuration)
                    if (major >= 6)
                    {
                        https = true;
                    }

                    // The cached login settings are keyed by host and port of the address as
                    // given, not of the service URI.
                    LoginSettings loginSetting = LoginSettingsCache.GetLoginSettings(uri.Host, uri.Port);
                    if (loginSetting != null)
                    {
                        loginSetting.ServerProductInfo.MajorVersion = major.ToString();
                        loginSetting.ServerProductInfo.MinorVersion = minor.ToString();
                        loginSetting.ServerProductInfo.ProductVersion = productVersion;
                    }
                }
                else
                {
                    ServerTrace.Info("ConnectionCheck:IsLegacyServerOnline", "No credentials found for " + address);
                }
                return result;
            }
            catch (WebException e)
            {
                // Basic user online, got error : error - WebExceptionStatus.ProtocolError DIAGNOSIS: THE MANAGEMENT SERVER IS ON (use http and credential for basic user == WebExceptionStatus.RequestCanceled)
                result = false;
                // Only an HTTP 401 turns a web failure into "server reachable but not authorized".
                // Other protocol errors and transport failures leave the result false.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    if (e.Response is HttpWebResponse errorResponse)
                    {
                        if (errorResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            result = true; // The management server could be conacted
                            unauthorized = true;
                        }
                    }
                }
                return result;
            }
            catch (MessageSecurityException e)
            {
                // A security failure means the server answered, so the server counts as reachable.
                // For a basic user the call went over https, so https reports the scheme that
                // actually answered.
                https = isBasicUser;
                result = true;
                // A 401 wrapped inside the security failure is reported as unauthorized, while the
                // result stays true.
                if (e.InnerException is WebException webException && webException.Status == WebExceptionStatus.ProtocolError)
                {
                    if (webException.Response is HttpWebResponse errorResponse)
                    {
                        if (errorResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            unauthorized = true;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                // The target machine refused the connection (likely because no Smart Client Services are running) or (ADFS) Connection not established
                result = false;
                return result;
            }
            finally
            {
                long ticks = DateTime.Now.Ticks - startTime;
                System.Diagnostics.Trace.WriteLine("ConnectionCheck for:" + address + ", Took:" + (ticks / 10000) + "ms");
                // Close can throw on a faulted channel. That error is swallowed so it cannot
                // replace the value already being returned.
                if (serverCommandServiceClient != null)
                {
                    try
                    {
                        // If we have opened client - try to properly close it
                        serverCommandServiceClient.Close();
                    }
                    catch (Exception)
                    {
                    }
                }

                // Every false outcome is logged once here, including the cases where no
                // credentials were found.
                if (!result)
                {
                    EnvironmentManager.Instance.Log(false, "ConnectionCheck:IsLegacyServerOnline", "Could not establish connection to server: " + address);
                }
            }
        }

        /// <summary>
        /// The timeouts are read from Timeout each time a binding is built, so a changed
        /// environment option applies to the next check.
        /// </summary>
        private static Binding GetBinding(bool isBasicUser)
        {
            if (isBasicUser)
            {
                return new BasicHttpBinding()
                {
                    Security = { Mode = BasicHttpSecurityMode.Transport, Transport = { ClientCredentialType = HttpClientCredentialType.Basic } },
                    MaxBufferPoolSize = Int32.MaxValue,
                    MaxReceivedMessageSize = Int32.MaxValue,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                    OpenTimeout = TimeSpan.FromSeconds(Timeout),
                    CloseTimeout = TimeSpan.FromSeconds(Timeout),
                    SendTimeout = TimeSpan.FromSeconds(Timeout)
                };
            }
            return new WSHttpBinding() { Security = { Message = { ClientCredentialType = MessageCredentialType.Windows } }, MaxBufferPoolSize = Int32.MaxValue, MaxReceivedMessageSize = Int32.MaxValue, ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max, OpenTimeout = TimeSpan.FromSeconds(Timeout), CloseTimeout = TimeSpan.FromSeconds(Timeout), SendTimeout = TimeSpan.FromSeconds(Timeout) };
        }

        private static void SetCredentials(System.ServiceModel.Description.ClientCredentials clientCredentials, NetworkCredential nc, bool isBasicUser)
        {
            if (isBasicUser)
            {
                string userName;
                if (string.IsNullOrEmpty(nc.Domain))
                {
                    userName = nc.UserName;
                }
                else
                {
                    userName = nc.Domain + @"\" + nc.UserName;
                }
                clientCredentials.UserName.UserName = userName;
                clientCredentials.UserName.Password = nc.Password;
            }
            else
            {
                clientCredentials.Windows.ClientCredential = nc;
            }
        }

        /// <summary>
        /// Checks the connection to the OAuth server authenticating the Management Server.
        /// </summary>
        /// <param name="address">The address of the Management Server.</param>
        /// <returns>True if OAuth server is enabled, false otherwise.</returns>
        internal async Task<bool> IsOAuthServerOnline(string address)
        {
            // The relative "idp" is resolved against the address. If the address path does not end
            // with "/", its last segment is replaced rather than extended.
            Uri idpUri = new Uri(new Uri(address), "idp");

            IDiscoveryClient discoveryClient = _discoveryClientFactory.Create(new[] { idpUri }, null);

            // The token cancels the discovery request after Timeout seconds. A 5 second timeout
            // gives 5000 ms.
            using (var cancellationTokenSource = new CancellationTokenSource(Timeout * 1000))
            {
                IdentityServer.Common.Model.Responses.DiscoveryResponse discoveryResponse;
                try
                {
                    discoveryResponse = await discoveryClient.GetAsync(cancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    // The using block disposes the source again on return. A second Dispose on
                    // CancellationTokenSource does nothing.
                    cancellationTokenSource.Dispose();
                    EnvironmentManager.Instance.Log(false, "ConnectionCheck:IsOAuthServerOnline", $"Connection check for {address} timed out after {Timeout} seconds. " +
                        "Timeout can be changed by setting ConnectionCheckTimeout on EnvironmentOptions.");
                    return false;
                }

                if (discoveryResponse.IsError)
                {
                    if (!(discoveryResponse.ErrorResponses is null))
                    {
                        string errorString = string.Join("\n", discoveryResponse.ErrorResponses.Select(r => r.Error));
                        EnvironmentManager.Instance.Log(false, "ConnectionCheck:IsOAuthServerOnline", $"Error(s): {errorString}");

                        // A 403 is rethrown as ForbiddenDRARIVELException only when the environment
                        // flag is set. Otherwise it is just logged and false is returned.
                        if (Environment.KeepLoginServerUriSchemeAllEnvironments && discoveryResponse.ErrorResponses.Any(r => r.StatusCode == HttpStatusCode.Forbidden))
                        {
                            throw new ForbiddenDRARIVELException(discoveryResponse.ErrorResponses.First(r => r.StatusCode == HttpStatusCode.Forbidden).Error);
                        }
                    }
                    return false;
                }

                // The version info is stored in the cache even when the major version is below 21
                // and false is returned.
                LoginSettings loginSetting = LoginSettingsCache.GetLoginSettings(idpUri.Host, idpUri.Port);
                if (loginSetting != null)
                {
                    loginSetting.ServerProductInfo.MajorVersion = discoveryResponse.ServerMajorVersion.ToString();
                    loginSetting.ServerProductInfo.MinorVersion = discoveryResponse.ServerMinorVersion.ToString();
                    loginSetting.ServerProductInfo.ProductVersion = discoveryResponse.ServerVersion;
                }

                // Only identity provider servers at major version 21 or later count as OAuth
                // enabled.
                return discoveryResponse.ServerMajorVersion >= 21;
            }
        }
    }
}
