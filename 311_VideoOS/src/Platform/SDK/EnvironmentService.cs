using System;
using System.Net;
using System.Windows.Media;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Facades;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Server;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK
{
    internal class EnvironmentService : IEnvironmentService
    {
        private readonly UserContext _userContext;
        private readonly ISDKEnvironmentManager _environmentManager;
        private readonly ISDKConfiguration _configuration;
        private readonly ICredentialCacheService _credentialCacheService;
        private readonly ISiteUtil _siteUtil;
        private readonly IClientControlFacade _clientControlFacade;
        private readonly IPluginManagerFacade _pluginManagerFacade;
        private readonly ILoginSettingsCacheFacade _loginSettingsCacheFacade;
        private readonly IServerTypeCacheFacade _serverTypeCacheFacade;
        private readonly IServerOfflineCacheFacade _serverOfflineCacheFacade;

        public IEnvironmentProperties Properties { get; private set; }

        protected IQueryConfigurationChanges QueryChangesInstance { get { return Properties.QueryConfigurationChanges; } }

        public EnvironmentService(
            UserContext userContext,
            IEnvironmentProperties environmentProperties,
            ISDKEnvironmentManager environmentManager,
            ISDKConfiguration configuration,
            ICredentialCacheService credentialCacheService,
            ISiteUtil siteUtil,
            IClientControlFacade clientControlFacade,
            IPluginManagerFacade pluginManagerFacade,
            ILoginSettingsCacheFacade loginSettingsCacheFacade,
            IServerTypeCacheFacade serverTypeCacheFacade,
            IServerOfflineCacheFacade serverOfflineCacheFacade
            )
        {
            _userContext = userContext;
            Properties = environmentProperties;
            _environmentManager = environmentManager;
            _configuration = configuration;
            _credentialCacheService = credentialCacheService;
            _siteUtil = siteUtil;
            _clientControlFacade = clientControlFacade;
            _pluginManagerFacade = pluginManagerFacade;
            _loginSettingsCacheFacade = loginSettingsCacheFacade;
            _serverTypeCacheFacade = serverTypeCacheFacade;
            _serverOfflineCacheFacade = serverOfflineCacheFacade;
        }

        /// <summary>
        /// Initialize Environment - background threads and configuration settings
        /// </summary>
        public void Init()
        {
            _environmentManager.SDKEnvironmentManagerInitialize();
            // The user context is registered with the change query right after the environment
            // manager is set up, so later invalidate, start and stop calls can reach it.
            QueryChangesInstance.AddUserContext(_userContext);
        }

        /// <summary>
        /// Reset Environment
        /// </summary>
        public void Reset()
        {
            // Reset stops the change query without the flag that Logout and single-server logout
            // pass, and it does not log out of any server.
            _environmentManager.EnableConfigurationChangedService = false;
            QueryChangesInstance.StopQuery(false);
            _pluginManagerFacade.CloseCheckForStandalone();
            _serverOfflineCacheFacade.Clear();
        }

        /// <summary>
        /// Add a configured server
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <param name="networkCredential">Credentials for root or windows user</param>
        /// <param name="masterOnly">True if only connections to Master Server</param>
        public void AddServer(bool secureOnly, Uri uri, NetworkCredential networkCredential, bool masterOnly)
        {
            AddServer(new LoginSettings(uri, networkCredential, Guid.Empty, uri.DnsSafeHost, secureOnly), masterOnly);
        }

        /// <summary>
        /// Add a configured server
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <param name="credentialCache">Credentials for windows user</param>
        /// <param name="masterOnly">True if only connections to Master Server</param>
        public void AddServer(bool secureOnly, Uri uri, CredentialCache credentialCache, bool masterOnly)
        {
            AddServer(new LoginSettings(uri, credentialCache, Guid.Empty, uri.DnsSafeHost, secureOnly), masterOnly);
        }

        /// <summary>
        /// Add a configured server
        /// </summary>
        /// <param name="loginSettings">Login settings: ServerUri, NetworkCredential etc</param>
        /// <param name="masterOnly">True if only connections to Master Server</param>
        public void AddServer(LoginSettings loginSettings, bool masterOnly)
        {
            _configuration.AddConfiguration(loginSettings, masterOnly);
            // Adding a server marks the application as logged in before any login is attempted,
            // and the change query is told that its data is out of date.
            _environmentManager.ApploggedState = true;
            QueryChangesInstance.InvalidateData(_userContext);
        }

        private static Uri FindBestAddress(bool secureOnly, Item siteItem, CredentialCache credentialCache)
        {
            var rigAddresses = new System.Collections.Generic.List<string>();
            // Site item properties hold addresses as consecutive keys "Address0", "Address1" and
            // so on; the scan stops at the first missing index, so a gap hides every later
            // address. Invariant culture keeps the key text the same under any current culture.
            for (var i = 0;; i++)
            {
                if (siteItem.Properties.ContainsKey("Address" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)) == false)
                    break;
                rigAddresses.Add(siteItem.Properties["Address" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)]);
            }

            Uri uri = siteItem.FQID.ServerId.Uri;
            // Probing only runs when there is a real choice. With zero or one listed address the
            // server id's own Uri is used, even if the single listed address differs from it.
            if (rigAddresses.Count > 1)
            {
                var address = ParallelHandler.FindBestAddress(secureOnly, rigAddresses, credentialCache);
                // A null result means no candidate was chosen, so the server id's Uri stays as the
                // fallback.
                if (address != null)
                {
                    uri = new Uri(address);
                }
            }

            return uri;
        }

        /// <summary>
        /// Add a configured server
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="siteItem">siteItem from Configuration (Item.getTrustedRoot)</param>
        /// <param name="credentialCache">Credentials for windows user</param>
        /// <param name="masterOnly">True if only connections to Master Server</param>
        public void AddServer(bool secureOnly, Item siteItem, CredentialCache credentialCache, bool masterOnly)
        {
            // Try merging the credential cache from its parent
            var parentUri = _credentialCacheService.TryCreateParentUri(siteItem, credentialCache);
            // Find the best address for the server (Will return the default one if there is only one)
            var bestAddress = FindBestAddress(secureOnly, siteItem, credentialCache);

            // A child uri was detected, make sure it gets the same credentials as its parent
            LoginSettings loginSettings;
            // When a parent Uri is found, the caller's cache is merged into the shared user
            // context cache under the chosen address, and the login settings then refer to that
            // shared cache instead of the caller's.
            if (parentUri != null)
            {
                _credentialCacheService.MergeCredentialCache(parentUri, credentialCache, bestAddress, _userContext.CredentialCache);
                loginSettings = CreateLoginSettings(secureOnly, siteItem, _userContext.CredentialCache, bestAddress);
            }
            else
            {
                loginSettings = CreateLoginSettings(secureOnly, siteItem, credentialCache, bestAddress);
            }

            _configuration.AddConfiguration(loginSettings, masterOnly);

            _environmentManager.ApploggedState = true;
            QueryChangesInstance.InvalidateData(_userContext);
        }

        /// <summary>
        /// Load siteItem from Configuration (Item.getTrustedRoot)
        /// from given server installation (server MasterRoot Item)
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <param name="credentialCache">Credentials for windows user</param>
        /// <returns>null if configuration could not be loaded otherwise siteItem loaded from configuration</returns>
        public Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache)
        {
            return _siteUtil.LoadSiteItem(secureOnly, uri, credentialCache);
        }

        /// <summary>
        /// Load siteItem from Configuration (Item.getTrustedRoot)
        /// from given server installation (server MasterRoot Item)
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <param name="credentialCache">Credentials for windows user</param>
        /// <param name="serverType">Type of server</param>
        /// <returns>null if configuration could not be loaded otherwise siteItem loaded from configuration</returns>
        public Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache, string serverType)
        {
            return _siteUtil.LoadSiteItem(secureOnly, uri, credentialCache, serverType);
        }

        /// <summary>
        /// Load siteItem from Configuration (Item.getTrustedRoot)
        /// from given server installation (server MasterRoot Item)
        /// </summary>
        /// <param name="secureOnly">True if we should only allow secure connections (SSL)</param>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <returns>null if configuration could not be loaded otherwise siteItem loaded from configuration</returns>
        public Item LoadSiteItem(bool secureOnly, Uri uri)
        {
            return _siteUtil.LoadSiteItem(secureOnly, uri);
        }

        /// <summary>
        /// Check if the server is connected
        /// </summary>
        /// <param name="uri">Server URI (uri) on the form: "http://machine:80"</param>
        /// <returns>true if the server is connected</returns>
        public bool IsServerConnected(Uri uri)
        {
            return _configuration.CheckServerConnection(uri);
        }

        public bool LoadConfiguration(Uri serverUri)
        {
            return _configuration.TryLoadConfiguration(serverUri);
        }

        /// <summary>
        /// Check if the server is logged in
        /// </summary>
        /// <param name="serverUri">server uri</param>
        /// <returns>true if the server is logged in</returns>
        public bool IsLoggedIn(Uri serverUri)
        {
            return _configuration.IsLoggedIn(serverUri);
        }

        public bool IsLoggedInToAnyServer()
        {
            return _configuration.IsLoggedInAny();
        }

        public void ReloadConfiguration(FQID serverFQID)
        {
            // A null server id is ignored without any error.
            if (serverFQID == null)
                return;

            _configuration.RefreshServer(serverFQID);
        }

        /// <summary>
        /// Login to a configured server
        /// </summary>
        /// <param name="serverUri">Server URI</param>
        /// <param name="masterOnly">Only connection to Master Server</param>
        public void Login(Uri serverUri, bool masterOnly)
        {
            // On failure, the last exception recorded for this server is rethrown as it is. When
            // none was recorded, a ServerNotFoundDRARIVELException with empty text is thrown instead,
            // so a failed login never returns quietly.
            if (!_configuration.Login(serverUri, masterOnly))
            {
                Exception e = _configuration.LastException(serverUri);
                if (e != null)
                    throw e;
                throw new ServerNotFoundDRARIVELException("");
            }
            // Change polling starts only after a successful login, because a failed login throws
            // before this point.
            QueryChangesInstance.InvalidateData(_userContext);
            QueryChangesInstance.StartQuery(true);
        }

        /// <summary>
        /// Login to a configured server
        /// </summary>
        /// <param name="serverUri">Server URI</param>
        /// <param name="masterOnly">Only connection to Master Server</param>
        /// <param name="integrationId">Integration plugin Id for statistics</param>
        /// <param name="integrationName">Integration plugin name for statistics</param>
        /// <param name="version">Client version</param>
        /// <param name="manufacturerName">Manufacturer name for statistics</param>
        public void Login(Uri serverUri, bool masterOnly, Guid integrationId, string integrationName, string version, string manufacturerName)
        {
            // Registration for statistics happens only after the login has succeeded, because a
            // failed login throws and skips it.
            Login(serverUri, masterOnly);
            _configuration.RegisterIntegration(serverUri, integrationId, integrationName, version, manufacturerName);
        }
                
        /// <summary>
        /// Client logout for a single server
        /// </summary>
        /// <param name="serverUri">the Server identified by Uri</param>
        public void Logout(Uri serverUri)
        {
            var info = _configuration.GetSystemInfo(serverUri);
            // When no system info exists for the Uri there is no server id to hand to the
            // environment manager, so only the configuration logout runs.
            if (info != null)
            {
                _environmentManager.Logout(info.ServerId);
                _configuration.Logout(serverUri);
            }
            else
            {
                _configuration.Logout(serverUri);
            }

            // Change polling stops only once no server at all is still logged in.
            if (!_configuration.IsLoggedInAny())
            {
                QueryChangesInstance.StopQuery(true);
            }
        }

        /// <summary>
        /// Client logout for all connected servers
        /// </summary>
        public void Logout()
        {
            // The configuration change service is disabled first, so that nothing reacts to
            // changes while the connections are torn down.
            _environmentManager.EnableConfigurationChangedService = false;
            _clientControlFacade.Close();
            _environmentManager.LogoutAll();
            _environmentManager.ApploggedState = false;
            _configuration.LogoutAllServers();
            _pluginManagerFacade.CloseCheckForStandalone();
            QueryChangesInstance.StopQuery(true);
        }

        /// <summary>
        /// Remove all configured servers
        /// </summary>
        public void RemoveAllServers()
        {
            _serverTypeCacheFacade.RemoveAllServers();
            _configuration.RemoveAllServers();
            // Every server cache and the credentials are cleared together, so no stale login
            // settings outlive the configuration they belong to.
            _loginSettingsCacheFacade.Clear();
            _serverOfflineCacheFacade.Clear();
            // A new empty credential cache replaces the old one instead of clearing it, so any
            // object still holding the old cache keeps its entries.
            _userContext.CredentialCache = new CredentialCache();
            _environmentManager.ApploggedState = false;
            QueryChangesInstance.StopQuery(false);
        }

        /// <summary>
        /// Remove server defined with the id
        /// </summary>
        /// <param name="id">Server Guid</param>
        public void RemoveServer(Guid id)
        {
            // The configuration entry is removed by id before the cached login settings are looked
            // up. Those settings come from the login settings cache, which is cleaned only
            // afterwards.
            _configuration.RemoveServer(id);
            var ls = _loginSettingsCacheFacade.GetLoginSettings(id);
            RemoveServer(ls);
        }

        /// <summary>
        /// Remove server defined with the uri
        /// </summary>
        /// <param name="uri">Server URI</param>
        public void RemoveServer(Uri uri)
        {
            // Removing by Uri returns the login settings that were removed, which may be null, and
            // the shared cleanup handles that case.
            var ls = _configuration.RemoveServer(uri);
            RemoveServer(ls);
            // Only removal by Uri clears the logged in state when no system info remains; removal
            // by id leaves that state as it is.
            if (_configuration.SystemInfoList.Count == 0)
            {
                _environmentManager.ApploggedState = false;
            }
        }

        /// <summary>
        /// Get list of disabled devices from a RemoteAccess Server
        /// </summary>
        /// <param name="serverId">server guid</param>
        /// <returns>List of disabled devices for subscription - only for Edge servers</returns>
        public System.Collections.Generic.List<Item> GetDisabledDevices(Guid serverId)
        {
            return _configuration.GetDisabledDevices(serverId);
        }

        public void InitializeUIFramework(System.Collections.Generic.IDictionary<string, Color> brandColors)
        {
            _environmentManager.InitializeUIFramework(brandColors);
        }

        public void LogError(string where, string text)
        {
            _environmentManager.Log(true, where, text);
        }

        private void RemoveServer(LoginSettings ls)
        {
            // A null value skips all cache cleanup, but the change query data is still marked out
            // of date.
            if (ls != null)
            {
                _serverTypeCacheFacade.RemoveServer(ls);
                _loginSettingsCacheFacade.Remove(ls);
                // The offline cache is keyed by the Uri's string form, so a Uri written
                // differently at insertion would not match here.
                _serverOfflineCacheFacade.Remove(ls.Uri.ToString());
                _userContext.LoginSettings.Remove(ls);
                _credentialCacheService.Remove(_userContext.CredentialCache, ls);
            }

            QueryChangesInstance.InvalidateData(_userContext);
        }

        private static LoginSettings CreateLoginSettings(bool secureOnly, Item siteItem, CredentialCache credentialCache, Uri uri)
        {
            // The server id and server type come from the site item, while the Uri and host name
            // come from the chosen address, so a login may target a different host than the site
            // item's own Uri.
            return new LoginSettings(uri, credentialCache, siteItem.FQID.ServerId.Id, uri.DnsSafeHost, secureOnly)
            {
                ServerType = siteItem.FQID.ServerId.ServerType
            };
        }
    }
}
