/*
 * Login-flow plugin that loads the metadata search configuration from the management server into
 * the shared ConfigurationManager. LoginFlowExecute skips the load in offline mode. Otherwise it
 * opens a VmoClient for the current site, hands it to ConfigurationManager.Load and disposes it
 * afterwards. Any exception is logged rather than thrown, so a failed load does not stop login.
 */
using System;
using System.Net;
using System.Security;
using VideoOS.MetadataSearch.Plugin.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Management.VmoClient;

namespace VideoOS.MetadataSearch.Plugin.LoginPlugin
{
    class MetadataSearchLoginPlugin : VideoOS.Platform.Client.LoginPlugin
    {
        private ConfigurationManager _configurationManager;

        public MetadataSearchLoginPlugin(ConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager;
        }

        public override Guid Id => new Guid("1F18EC90-802E-4094-A8E7-A7F2389169E7");

        public override string Name => "Metadata Search Plugin";

        public override bool IncludeInLoginFlow => true;

        public override void LoginFlowExecute()
        {
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                EnvironmentManager.Instance.Log(true, "MetadataSearchLoginPlugin", "Smart Client is offline, didn't fetch the configuration.");
                return;
            }

            try
            {
                // The client is disposed when Load returns, so Load must finish all its server
                // calls before then.
                using (VmoClient vmoClient = GetVmoClient())
                    _configurationManager.Load(vmoClient);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "MetadataSearchLoginPlugin", $"There was error fetching configuration: {ex}");
            }
        }

        public override void Init(string surveilanceUsername)
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Builds the connection to the current site's host and port using the first option that
        /// applies. It uses the token cache when the identity cache is a
        /// DrarivelTokenCacheInternal, else the user name and secure password when a user name is
        /// set, else the host alone.
        /// </summary>
        private VmoClient GetVmoClient()
        {
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite.ServerId.Id);
            Uri serverUri = EnvironmentManager.Instance.CurrentSite.ServerId.Uri;

            ServerConnection serverConnection;
            if (loginSettings.IdentityTokenCache is DrarivelTokenCacheInternal drarivelTokenCache)
                serverConnection = new ServerConnection(serverUri.Host, loginSettings.SecureOnly, drarivelTokenCache.TokenCache) { ServerPort = serverUri.Port };
            else if (!string.IsNullOrEmpty(loginSettings.NetworkCredential.UserName))
                serverConnection = new ServerConnection(serverUri.Host, loginSettings.FullyQualifiedUserName, loginSettings.NetworkCredential.SecurePassword) { ServerPort = serverUri.Port };
            else
                serverConnection = new ServerConnection(serverUri.Host) { ServerPort = serverUri.Port };

            return new VmoClient(serverConnection);
        }
    }
}
