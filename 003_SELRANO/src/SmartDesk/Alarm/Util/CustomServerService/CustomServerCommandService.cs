/*
 * Builds WCF clients for the management server's ServerCommandService and uses them to read, write
 * and clear a global custom setting stored as XML under a Guid. Every client is built the same
 * way. The master site's host and login settings pick the scheme, binding and credentials, and the
 * endpoint gets an SPN identity and a custom server certificate check. The read, write and clear
 * helpers each create, use and close their own client, logging in with an empty Guid and string to
 * get a token first. The static Instances property instead keeps one shared client and rebuilds it
 * when its channel is unusable or a test login fails.
 */
using System;
using System.IdentityModel.Selectors;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace SELRANO.SmartDesk.Alarm.Util.CustomServerService
{
    public class CustomServerCommandService
    {
        /// <summary>
        /// Shared client behind Instances; it is null until that property is first read, and is
        /// replaced whenever the property finds the channel broken.
        /// </summary>
        private static ServerCommandServiceClient _ServerCommandService = null;
        public static ServerCommandServiceClient Instances
        {
            get
            {
                if (_ServerCommandService == null)
                {
                    _ServerCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
                }

                // A channel that is Opened, Opening or Created is kept as is. Any other state,
                // such as Faulted or Closed, cannot be reused, so that client is aborted and a new
                // one is built.
                if (!_ServerCommandService.State.Equals(CommunicationState.Opened))
                {
                    if (!_ServerCommandService.State.Equals(CommunicationState.Opening))
                    {
                        if (!_ServerCommandService.State.Equals(CommunicationState.Created))
                        {
                            try
                            {
                                // Abort can itself throw on a broken channel; that exception is
                                // ignored because the client is discarded right after.
                                _ServerCommandService.Abort();
                            }
                            catch (Exception) { }
                            _ServerCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
                        }
                    }
                }
                // A login with an empty Guid and empty string serves as a liveness probe, and its
                // token is discarded. If the login throws, the client is aborted and replaced, and
                // the replacement is returned without being probed again.
                try
                {
                    _ServerCommandService.Login(Guid.Empty, "");
                }
                catch (Exception)
                {
                    try
                    {
                        _ServerCommandService.Abort();
                    }
                    catch (Exception) { }
                    _ServerCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
                }
                return _ServerCommandService;
            }
        }
        
        /// <summary>
        /// Fetches the global custom setting for smartConfigID and returns the root element of its
        /// XML. The XmlDocument built here owns the returned node, so it stays reachable through
        /// the node's OwnerDocument after this method returns.
        /// </summary>
        public static XmlNode ReadCustomSettingsData(Guid smartConfigID)
        {
            XmlNode _xmlNode = null;

            ServerCommandServiceClient serverCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
            lock (serverCommandService)
            {
                // Each call logs in anew, and the token serves only the next request on this
                // client.
                string token = serverCommandService.Login(Guid.Empty, "").Token;
                CustomSettingInternal customSettingDataGlobal = serverCommandService.GetCustomSettingDataGlobal(token, smartConfigID);
                XmlDocument xmlDocument = new XmlDocument();
                {
                    string customSettingDataXml = customSettingDataGlobal.CustomSettingData.CustomSettingDataXml;
                    xmlDocument.LoadXml(customSettingDataXml);
                    _xmlNode = xmlDocument.DocumentElement;
                }
            }
            serverCommandService.Close();
            return _xmlNode;
        }

        /// <summary>
        /// Stores the outer XML of xmlNode, meaning the node and all its descendants, as the global
        /// custom setting for configId. A null xmlNode throws at OuterXml, after the login but
        /// before anything is written.
        /// </summary>
        public static void WriteCustomSettingsData(Guid configId, XmlNode xmlNode)
        {
            ServerCommandServiceClient serverCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
            lock (serverCommandService)
            {
                string token = serverCommandService.Login(Guid.Empty, "").Token;
                XmlDocument xmlDocument = new XmlDocument();
                CustomSettingInternalData settingData = new CustomSettingInternalData();
                settingData.CustomSettingDataXml = xmlNode.OuterXml;
                serverCommandService.SetCustomSettingDataGlobal(token, configId, settingData, true);
            }
            serverCommandService.Close();
        }

        /// <summary>
        /// Overwrites the setting for configId with one empty cleared element rather than removing
        /// it. A later ReadCustomSettingsData therefore still parses and returns that cleared
        /// element as the root.
        /// </summary>
        public static void CleanUPCustomSettingsData(Guid configId)
        {
            ServerCommandServiceClient serverCommandService = CreateWcfClient(LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite));
            lock (serverCommandService)
            {
                string token = serverCommandService.Login(Guid.Empty, "").Token;
                CustomSettingInternalData settingData = new CustomSettingInternalData();
                settingData.CustomSettingDataXml = "<cleared></cleared>";
                serverCommandService.SetCustomSettingDataGlobal(token, configId, settingData, true);
            }
            serverCommandService.Close();
        }

        /// <summary>
        /// Targets the master site's server host with no explicit port, so the scheme's default
        /// port applies.
        /// </summary>
        private static ServerCommandServiceClient CreateWcfClient(LoginSettings loginSettings)
        {
            return CreateWcfClient(loginSettings, EnvironmentManager.Instance.MasterSite.ServerId.ServerHostname);
        }        

        private static ServerCommandServiceClient CreateWcfClient(LoginSettings loginSettings, string hostName)
        {
            UriBuilder uriBuilder = new UriBuilder();
            // Basic users get HTTPS because their binding uses transport security. Windows users
            // go over HTTP with message-level security from GetBinding.
            uriBuilder.Scheme = (loginSettings.IsBasicUser ? Uri.UriSchemeHttps : Uri.UriSchemeHttp);
            uriBuilder.Host = hostName;
            uriBuilder.Path = "ManagementServer/ServerCommandService.svc";
            return CreateWcfClient(loginSettings, uriBuilder.Uri);
        }

        /// <summary>
        /// Public overload for a given host and port; the scheme here is HTTP whatever the user
        /// type.
        /// </summary>
        public static ServerCommandServiceClient CreateWcfClient(LoginSettings loginSettings, string hostName, int port)
        {
            UriBuilder uriBuilder = new UriBuilder();
            uriBuilder.Scheme = Uri.UriSchemeHttp;
            uriBuilder.Host = hostName;
            uriBuilder.Port = port;
            uriBuilder.Path = "ManagementServer/ServerCommandService.svc";
            return CreateWcfClient(loginSettings, uriBuilder.Uri);
        }

        /// <summary>
        /// Assembles the client from a binding chosen by user type, an SPN identity derived from
        /// the URI, a server certificate check through CustomCertificateAcceptor, and credentials.
        /// </summary>
        private static ServerCommandServiceClient CreateWcfClient(LoginSettings loginSettings, Uri uri)
        {
            Binding binding = GetBinding(loginSettings.IsBasicUser);
            string spn = SpnFactory.GetSpn(uri);
            EndpointAddress remoteAddress = new EndpointAddress(uri, EndpointIdentity.CreateSpnIdentity(spn), Array.Empty<AddressHeader>());
            ServerCommandServiceClient serverCommandServiceClient = new ServerCommandServiceClient(binding, remoteAddress);
            // With the Custom validation mode, WCF calls CustomCertificateAcceptor.Validate for
            // the HTTPS server certificate instead of using its default check.
            serverCommandServiceClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = X509CertificateValidationMode.Custom,
                CustomCertificateValidator = new CustomCertificateAcceptor()
            };
            if (loginSettings.IsBasicUser)
            {
                // Basic users are sent with a [BASIC]\ prefix on the user name, so user op1 goes
                // out as [BASIC]\op1.
                serverCommandServiceClient.ClientCredentials.UserName.UserName = "[BASIC]\\" + loginSettings.NetworkCredential.UserName;
                serverCommandServiceClient.ClientCredentials.UserName.Password = loginSettings.NetworkCredential.Password;
            }
            else
            {
                // Windows users take the credential cached for the master site's server, not the
                // NetworkCredential in loginSettings.
                serverCommandServiceClient.ClientCredentials.Windows.ClientCredential = LoginSettingsCache.GetNetworkCredential(EnvironmentManager.Instance.MasterSite.ServerId);
            }
            return serverCommandServiceClient;
        }

        /// <summary>
        /// Returns a WSHttpBinding with Windows message security when IsBasic is false, and
        /// otherwise a BasicHttpBinding with HTTPS transport security and Basic authentication.
        /// Both raise their size limits to the maximum so large setting XML fits.
        /// </summary>
        internal static Binding GetBinding(bool IsBasic)
        {
            if (!IsBasic)
            {
                WSHttpBinding obj = new WSHttpBinding();
                obj.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                obj.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                obj.MaxReceivedMessageSize = 2147483647L;
                obj.MaxBufferPoolSize = 2147483647L;
                // This replaces the quota object set above with XmlDictionaryReaderQuotas.Max,
                // which already has every limit at its maximum, string length included.
                obj.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

                return obj;
            }
            return new BasicHttpBinding
            {
                ReaderQuotas =
                    {
                        MaxStringContentLength = int.MaxValue
                    },
                MaxReceivedMessageSize = 2147483647L,
                MaxBufferSize = int.MaxValue,
                MaxBufferPoolSize = 2147483647L,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                Security =
                    {
                        Mode = BasicHttpSecurityMode.Transport,
                        Transport =
                        {
                            ClientCredentialType = HttpClientCredentialType.Basic,
                        }
                    }
            };
        }
    }

    public class CustomCertificateAcceptor : X509CertificateValidator
    {
        /// <summary>
        /// Hands the certificate to the built-in chain-trust validator, so it must build a chain to
        /// a trusted root; otherwise Validate throws and the connection fails.
        /// </summary>
        public override void Validate(X509Certificate2 certificate)
        {
            X509CertificateValidator.ChainTrust.Validate(certificate);
        }
    }
}
