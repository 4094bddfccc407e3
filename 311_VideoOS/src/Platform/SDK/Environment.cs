using System;
using System.Net;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Facades;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// The start of a standalone SDK program: Initialize, then AddServer and Login. A static front over
    /// the environment service, which Initialize makes over a new SDKEnvironmentManager and
    /// SDKConfiguration for one user context.
    /// </summary>
    public static class Environment
    {
        private static readonly object _syncObject = new object();
        private static IEnvironmentService _environmentService;
        private static readonly EnvironmentProperties _properties = new EnvironmentProperties(new QueryConfigurationChanges());

        /// <summary>
        /// Properties for the environment
        /// </summary>
        public static EnvironmentProperties Properties { get { return _properties; } }

        /// <summary>
        /// True when the settings of the standalone or of the multi-user environment keep the scheme of a login
        /// server's address (no https/http probing).
        /// </summary>
        internal static bool KeepLoginServerUriSchemeAllEnvironments
        {
            get { return _properties.KeepLoginServerUriScheme || MultiUserEnvironment.Properties.KeepLoginServerUriScheme; }
        }

        /// <summary>
        /// Initialize the SDK environment: the environment manager, the configuration and the
        /// background threads. Call it before any other member.
        /// </summary>
        public static void Initialize()
        {
            lock (_syncObject)
            {
                var environmentManager = new SDKEnvironmentManager();
                EnvironmentManager.Instance = environmentManager;
                Data.BookmarkService.Instance = new SDKBookmarkService();
                Data.RestrictedMediaService.Instance = new SDKRestrictedMediaService();
                var userContext = new UserContext
                {
                    CredentialCache = new CredentialCache()
                };
                var configuration = new SDKConfiguration(userContext, false);
                userContext.Configuration = configuration;
                Configuration.Instance = configuration;
                _environmentService = new EnvironmentService(userContext, _properties, environmentManager, configuration,
                    new CredentialCacheService(environmentManager), new SiteUtil(), new ClientControlFacade(), new PluginManagerFacade(),
                    new LoginSettingsCacheFacade(), new ServerTypeCacheFacade(), new ServerOfflineCacheFacade());
                _environmentService.Init();
            }
        }

        public static void AddServer(Uri uri, NetworkCredential networkCredential)
        {
            _environmentService.AddServer(false, uri, networkCredential, false);
        }

        public static void AddServer(Uri uri, CredentialCache credentialCache)
        {
            _environmentService.AddServer(false, uri, credentialCache, false);
        }

        public static void AddServer(Uri uri, CredentialCache credentialCache, bool masterOnly)
        {
            _environmentService.AddServer(false, uri, credentialCache, masterOnly);
        }

        public static void AddServer(bool secureOnly, Uri uri, NetworkCredential networkCredential, bool masterOnly)
        {
            _environmentService.AddServer(secureOnly, uri, networkCredential, masterOnly);
        }

        public static void AddServer(bool secureOnly, Uri uri, CredentialCache credentialCache, bool masterOnly)
        {
            _environmentService.AddServer(secureOnly, uri, credentialCache, masterOnly);
        }

        public static void AddServer(LoginSettings loginSettings)
        {
            _environmentService.AddServer(loginSettings, false);
        }

        /// <summary>
        /// Add the server of a site item (Item.GetTrustedRoot) of a configuration already loaded
        /// </summary>
        public static void AddServer(Item siteItem, CredentialCache credentialCache, bool masterOnly)
        {
            _environmentService.AddServer(false, siteItem, credentialCache, masterOnly);
        }

        /// <summary>
        /// Add a server that is signed in to through the identity server's token cache
        /// </summary>
        public static void AddServerOAuth(bool secureOnly, Uri uri, VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache, bool masterOnly)
        {
            _environmentService.AddServer(new LoginSettings(uri, drarivelTokenCache, Guid.Empty, uri.DnsSafeHost, secureOnly), masterOnly);
        }

        public static Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache)
        {
            return _environmentService.LoadSiteItem(secureOnly, uri, credentialCache);
        }

        public static bool IsServerConnected(Uri uri)
        {
            return _environmentService.IsServerConnected(uri);
        }

        public static bool IsLoggedIn(Uri serverUri)
        {
            return _environmentService.IsLoggedIn(serverUri);
        }

        public static void ReloadConfiguration(FQID serverFQID)
        {
            _environmentService.ReloadConfiguration(serverFQID);
        }

        /// <summary>
        /// Login to a server added before; a failed login throws the server's last exception
        /// </summary>
        public static void Login(Uri serverUri)
        {
            _environmentService.Login(serverUri, false);
        }

        public static void Login(Uri serverUri, bool masterOnly)
        {
            _environmentService.Login(serverUri, masterOnly);
        }

        /// <summary>
        /// Login, then register the integration with the server for statistics
        /// </summary>
        public static void Login(Uri serverUri, Guid integrationId, string integrationName, string version, string manufacturerName, bool masterOnly)
        {
            _environmentService.Login(serverUri, masterOnly, integrationId, integrationName, version, manufacturerName);
        }

        public static void Logout(Uri serverUri)
        {
            _environmentService.Logout(serverUri);
        }

        public static void Logout()
        {
            _environmentService.Logout();
        }

        public static void RemoveServer(Uri uri)
        {
            _environmentService.RemoveServer(uri);
        }

        public static void RemoveAllServers()
        {
            _environmentService.RemoveAllServers();
        }
    }
}
