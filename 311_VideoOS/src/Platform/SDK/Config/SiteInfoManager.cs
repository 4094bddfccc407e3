/*
 * Builds and caches SiteInfo records that describe a server and its child sites, keyed by site id.
 * The login settings choose the source: Site configuration items for OAuth connections, and for
 * legacy logins a ManagementServer item, a ServerClient call or, as the last resort, a
 * SiteInfo.xml document fetched over HTTP. Each method that stores a SiteInfo writes into one
 * shared dictionary under a lock, keeps the first entry for an id and stamps the refresh time.
 * CheckFlush compares that time against a one-minute timeout before each GetSite lookup. GetSite
 * and the FindSiteUri methods call BuildSiteInfo for a root server, then read the root and its
 * descendants back from the dictionary through the Children id lists. Static helpers fetch and
 * parse the XML document, cache results per server, user name and basic flag in SiteInfoCache, and
 * choose the WCF binding for ServerClient.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Proxy;
using VideoOS.Platform.SDK.Server;
using VideoOS.Platform.SDK.Util;
using VideoOS.Utilities.Xml;
using VideoOS.Platform.License;

namespace VideoOS.Platform.SDK.Config
{
    internal class SiteInfoManager
    {
        /// <summary>
        /// Cache of every SiteInfo built so far, keyed by site id. Roots and descendants share it,
        /// and parent-child links are held only as ids in SiteInfo.Children and Parent, so reaching
        /// a child always goes through this dictionary.
        /// </summary>
        private Dictionary<Guid, SiteInfo> _siteInfoDictionary = new Dictionary<Guid, SiteInfo>();

        /// <summary>
        /// UTC time of the latest store into the cache. MinValue means nothing has been stored
        /// since the last flush, which makes CheckFlush flush again on every call until a builder
        /// sets a new time.
        /// </summary>
        private DateTime _lastRefresh = DateTime.MinValue;

        private object _lockObject = new object();

        /// <summary>
        /// Cache lifetime in minutes, read by CheckFlush.
        /// </summary>
        private int _cacheTimeout = 1; // 1 minute

        /// <summary>
        /// Taken in PopulateSiteInfos around the paired additions to its result list and its id
        /// list.
        /// </summary>
        private object _recursiveLock = new object(); //used in the recursive call

        /// <summary>
        /// Used by FindSiteUriForUser to decide whether the OAuth service answers; the second
        /// constructor lets a substitute be passed in.
        /// </summary>
        private readonly ConnectionCheck _connectionCheck = new ConnectionCheck();

        // Constructor
        public SiteInfoManager()
        {
        }

        // Constructor for mocking/testing
        public SiteInfoManager(ConnectionCheck connectionCheck)
        {
            // Replaces the default instance that the field initializer created before this body
            // runs.
            _connectionCheck = connectionCheck;
        }

        private void FlushCache()
        {
            lock (_lockObject)
            {
                // Swaps in a new empty dictionary rather than clearing the old one, under the same
                // lock that readers and writers take.
                _siteInfoDictionary = new Dictionary<Guid, SiteInfo>();
            }
        }

        private void CheckFlush()
        {
            // Example: with a last store at 10:00:00 and the one-minute timeout, a call at
            // 10:00:30 keeps the cache and a call at 10:01:05 drops it. With _lastRefresh at
            // MinValue the test is true.
            if (_lastRefresh + TimeSpan.FromMinutes(_cacheTimeout) < DateTime.UtcNow)
            {
                FlushCache();
                // Resetting to MinValue keeps the cache marked stale, so later calls keep flushing
                // until one of the builders stores a site and sets the time again.
                _lastRefresh = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Lookup without a user context. When EnvironmentManager.UsingUserContext is set,
        /// BuildSiteInfo rejects the null context, so a cache miss can only be answered by entries
        /// that other calls have cached.
        /// </summary>
        internal SiteInfo GetSite(Guid id)
        {
            return GetSite(id, null);
        }

        /// <summary>
        /// Resolves a site id in three steps: the cache, then the login whose Guid equals the id,
        /// then every known login. An id that matches no login, such as a child site, is found only
        /// when building some root login's hierarchy adds it to the cache. The method returns null
        /// when none of these steps produce an entry.
        /// </summary>
        internal SiteInfo GetSite(Guid id, UserContext userContext)
        {
            CheckFlush();
            lock (_lockObject)
            {
                SiteInfo siteInfo;
                if (_siteInfoDictionary.TryGetValue(id, out siteInfo))
                    return siteInfo;
            }
            // Iterates a copy taken once, so the sequence stays fixed while the build calls below
            // add and remove entries through LoginSettingsCache.
            var loginSettingsList = new LoginSettings[LoginSettingsCache.LoginSettings.Count];
            LoginSettingsCache.LoginSettings.CopyTo(loginSettingsList);
            foreach (LoginSettings loginSettings in loginSettingsList)
            {
                if (loginSettings.Guid == id)
                {
                    // Building from the matching login caches that server and its descendants. The
                    // result is read back from the cache because BuildSiteInfo returns only the
                    // root id.
                    BuildSiteInfo(loginSettings.Uri, loginSettings.ServerType, loginSettings, userContext);
                    lock (_lockObject)
                    {
                        SiteInfo siteInfo;
                        if (_siteInfoDictionary.TryGetValue(id, out siteInfo))
                            return siteInfo;
                    }
                    // The id named a known login but no site with that id was cached, for example
                    // when the build failed and returned Guid.Empty. No other login is tried.
                    return null;
                }
            }
            // No login carries this id, so every login's hierarchy is rebuilt in case the id
            // belongs to one of their child sites. Each call is a full build; BuildSiteInfo logs
            // any failure and returns Guid.Empty, and the loop continues.
            foreach (LoginSettings loginSettings in loginSettingsList)
            {
                BuildSiteInfo(loginSettings.Uri, loginSettings.ServerType, loginSettings, userContext);
            }
            lock (_lockObject)
            {
                SiteInfo siteInfo;
                if (_siteInfoDictionary.TryGetValue(id, out siteInfo))
                    return siteInfo;
            }
            return null;
        }

        /// <summary>
        /// Entry point for building one server's hierarchy into the cache. It returns the root site
        /// id, or Guid.Empty when a parameter check fails or the build throws, and logs the reason.
        /// Only the legacy path uses serverAddress and serverType; the OAuth path reads address and
        /// type from loginSettings.
        /// </summary>
        internal Guid BuildSiteInfo(Uri serverAddress, string serverType, LoginSettings loginSettings,
            UserContext userContext)
        {
            if (loginSettings == null)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", "Parameter loginSettings not set");
                return Guid.Empty;
            }

            // In user-context mode a null context is rejected before any network call. Both checks
            // log and return instead of throwing.
            if (EnvironmentManager.UsingUserContext && userContext == null)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", "Parameter userContext not set");
                return Guid.Empty;
            }

            try
            {
                // Non-OAuth logins take the legacy chain of registered system info, ServerClient,
                // ManagementServer and SiteInfo.xml sources.
                if (!loginSettings.IsOAuthConnection)
                    return BuildSiteInfoLegacy(serverAddress, serverType, loginSettings, userContext);
                return BuildSiteInfo(loginSettings, userContext);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", ex.Message);
            }
            return Guid.Empty;
        }

        private Guid BuildSiteInfo(LoginSettings loginSettings, UserContext userContext)
        {
            // The ServerId identifies the root server by type, scheme, host, port and the login
            // Guid, and carries the user context into the Site item built from it.
            ServerId serverId = new ServerId(loginSettings.ServerType, loginSettings.Uri.Scheme, loginSettings.Uri.Host,
                loginSettings.Uri.Port, loginSettings.Guid)
            {
                UserContext = userContext
            };

            SiteInfo siteInfo;
            // Picks where the login settings are looked up and temporarily registered: the given
            // UserContext in user-context mode, the static LoginSettingsCache otherwise. Both use
            // the root path "/".
            if (EnvironmentManager.UsingUserContext)
            {
                siteInfo = GetSiteInfoUsingUserContext(userContext, loginSettings, serverId, "/");
            }
            else
            {
                siteInfo = GetSiteInfoUsingLoginSettings(loginSettings, serverId, "/");
            }
            // This is the root id; the recursion in GetSiteInfoFromSiteItem has already cached the
            // descendants.
            return siteInfo.Id;
        }

        /// <summary>
        /// Makes the UserContext hold login settings for serverId while the Site item for the path
        /// is built and converted. It removes them afterwards only if this method added them, so
        /// settings the caller had already registered stay in place.
        /// </summary>
        private SiteInfo GetSiteInfoUsingUserContext(UserContext userContext, LoginSettings loginSettings,
            ServerId serverId, string path)
        {
            var addedLoginSettings = false;
            // if the system information is missing, add it before constructing the site
            if (userContext.GetLoginSettings(serverId) == null)
            {
                userContext.AddLoginSettings(loginSettings);
                addedLoginSettings = true;
            }

            var site = new Site(serverId, path);
            // The login's Uri becomes the root's first address; no parent is passed, so the root
            // gets Parent Guid.Empty.
            var siteInfo = GetSiteInfoFromSiteItem(site, null, loginSettings.Uri);

            if (addedLoginSettings)
            {
                userContext.RemoveLoginSettings(loginSettings);
            }

            return siteInfo;
        }

        /// <summary>
        /// Same sequence as GetSiteInfoUsingUserContext, except that the login is registered in the
        /// static LoginSettingsCache.
        /// </summary>
        private SiteInfo GetSiteInfoUsingLoginSettings(LoginSettings loginSettings, ServerId serverId, string path)
        {
            var addedLoginSettings = false;
            // if the system information is missing, add it before constructing the site
            if (LoginSettingsCache.GetLoginSettings(serverId) == null)
            {
                LoginSettingsCache.AddLoginSettings(loginSettings);
                addedLoginSettings = true;
            }

            var site = new Site(serverId, path);
            var siteInfo = GetSiteInfoFromSiteItem(site, null, loginSettings.Uri);

            if (addedLoginSettings)
            {
                LoginSettingsCache.RemoveLoginSettings(loginSettings);
            }

            return siteInfo;
        }

        /// <summary>
        /// Converts a Site item into a SiteInfo, stores it, then recurses into the item's child
        /// sites so that the whole subtree is cached and linked by id. Only the root call passes
        /// serverAddress; child calls pass null, so children carry only the addresses listed in
        /// their own SiteAddressFolder.
        /// </summary>
        private SiteInfo GetSiteInfoFromSiteItem(Site site, SiteInfo parentSiteInfo, Uri serverAddress)
        {
            // Null fields fall back to empty strings, the name falls back to DisplayName and then
            // to "", and a missing server type becomes "XP". ParentEncrypted is true only under a
            // parent whose ServerUri uses https.
            var siteInfo = new SiteInfo
            {
                Name = string.IsNullOrEmpty(site.Name) ? site.DisplayName ?? "" : site.Name,
                Id = new Guid(site.Id),
                ServerType = site.ServerId.ServerType ?? "XP",
                Description = site.Description ?? "",
                LastModified = site.LastModified,
                ConnectionState = site.ConnectionState ?? "",
                ServerVersion = site.Version ?? "",
                ServiceAccount = site.ServiceAccount ?? "",
                SyncStatus = site.SynchronizationStatus,
                Parent = parentSiteInfo == null ? Guid.Empty : parentSiteInfo.Id,
                ParentEncrypted = parentSiteInfo != null && parentSiteInfo.ServerUri.Scheme == Uri.UriSchemeHttps
            };

            // This default code is kept when the SDK configuration has no system info registered
            // for this site id. Otherwise the code comes from a LicenseManager for that system's
            // user context. ServerSubType holds the same number as text.
            int productCode = 600;

            var systemInfo = ((SDKConfiguration)Configuration.Instance).GetSystemInfo(siteInfo.Id);

            if (systemInfo != null)
            {
                productCode = new LicenseManager(systemInfo.ServerId.UserContext).ProductCode;
            }

            siteInfo.ServerSubType = productCode.ToString();
            siteInfo.ProductCode = productCode;
            // Adds the address the caller connected through ahead of the addresses the server
            // reports for the site.
            if (serverAddress != null)
            {
                siteInfo.AddressCollection.Add(
                    new Address
                    {
                        Type = siteInfo.ParentEncrypted ? "Internal" : "Server", Url = serverAddress.ToString()
                    });
            }

            // The null-conditional means a Site without an address folder adds no further
            // addresses; reported address types are copied as given.
            var mgmtAddresses = site.SiteAddressFolder?.SiteAddressChildItems;
            if (mgmtAddresses != null)
            {
                foreach (var address in mgmtAddresses)
                {
                    siteInfo.AddressCollection.Add(new Address
                        {
                            Type = address.AddressType, Url = address.Url
                        });
                }
            }

            // The first store wins. A repeated id, for example when two logins reach the same
            // site, is logged and the existing entry kept, but this new object is still returned
            // and its id still goes into the parent's Children.
            lock (_lockObject)
            {
                if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                {
                    EnvironmentManager.Instance.Log(true, "SiteInfoManager:GetSiteInfoFromSiteItem",
                        "Site already added - new add ignored");
                }
                else
                {
                    _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                }
            }

            // Set before the children are visited; each child's store sets it again, so the cache
            // lifetime runs from the last site stored.
            _lastRefresh = DateTime.UtcNow;

            // Depth-first recursion. Each child gets this siteInfo as its parent, which sets its
            // Parent id and its ParentEncrypted flag.
            var sites = site.SiteFolder?.Sites;
            if (sites != null)
            {
                foreach (var childSite in sites)
                {
                    SiteInfo childInfo = GetSiteInfoFromSiteItem(childSite, siteInfo, null);
                    siteInfo.Children.Add(childInfo.Id);
                }
            }

            return siteInfo;
        }

        /// <summary>
        /// Legacy chain, tried in order: an already registered system matching an https address,
        /// ServerClient for basic users against an "XPCO" server, a ManagementServer item read
        /// through temporary login settings, and finally the SiteInfo.xml document. Exceptions are
        /// logged and give Guid.Empty.
        /// </summary>
        private Guid BuildSiteInfoLegacy(Uri serverAddress, string serverType, LoginSettings loginSettings,
            UserContext userContext)
        {
            try
            {
                var credentialCache = loginSettings.CredentialCache;

                // Check if the address is actually a GUID/ServerId
                if (serverAddress.Scheme == Uri.UriSchemeHttps)
                {
                    // Only a non-empty id ends the chain here; otherwise the next source is tried.
                    Guid siteId = UnpackSiteInfoFromUri(serverAddress);
                    if (siteId != Guid.Empty)
                        return siteId;
                }

                // In the RC33 release, there will be no way to get SiteInfo in basic mode. So we must
                // use some other method. In particular, the basic client is currently configured to seach 
                // the whole XPCO, not just the site it is pointed to.				
                if (loginSettings.IsBasicUser && serverType == "XPCO")
                {
                    return BuildSiteInfoViaServerClient(loginSettings);
                }

                // A fresh Guid keys both the temporary "XPCO" ServerId, which carries the user
                // context, and the temporary login settings. Those settings reuse the caller's
                // credential cache, the given address and the SecureOnly flag.
                Guid tempGuid = Guid.NewGuid();
                ServerId tempServerId = new ServerId("XPCO", serverAddress.Host,
                    serverAddress.Port, tempGuid);
                {
                    tempServerId.UserContext = userContext;
                }
                LoginSettings tempLoginSettings = new LoginSettings(serverAddress, credentialCache, tempGuid,
                    "tempName", loginSettings.SecureOnly);
                //Add a temporary login setting so we can make the ManagementServer instance
                LoginSettingsCache.AddLoginSettings(tempLoginSettings);

                ManagementServer mgt = new ManagementServer(tempServerId);
                // Stores the management server as a root with no parent, then each top-level site
                // as its child; BuildSiteInfoViaSite recurses further down by itself.
                SiteInfo siteInfo = BuildSiteInfoViaManagementServer(mgt);
                //Now make siteinfo for all sites
                if (mgt.SiteFolder != null)
                {
                    foreach (Site site in mgt.SiteFolder.Sites)
                    {
                        SiteInfo childInfo = BuildSiteInfoViaSite(site, siteInfo.Id);
                        siteInfo.Children.Add(childInfo.Id);
                    }
                    // The temporary settings are removed before returning on this branch and
                    // before the HTTP fallback on the other one.
                    LoginSettingsCache.RemoveLoginSettings(tempLoginSettings);
                    return siteInfo.Id;
                }
                else
                {
                    //Remove the temporary login setting again
                    LoginSettingsCache.RemoveLoginSettings(tempLoginSettings);

                    XmlNode xmlNode;
                    {
                        // Fallback for when the management server exposes no site folder.
                        // SiteInfo.xml is requested as a non-basic user with the login's
                        // credential cache, and its siteinfo element is unpacked as a root with no
                        // parent.
                        XmlDocument xmlDocument = GetSiteInfoDocument(serverAddress, false, credentialCache);
                        if (xmlDocument != null)
                        {
                            xmlNode = xmlDocument.SelectSingleNode("/methodresponse/siteinfo");
                            if (xmlNode != null)
                            {
                                return UnpackSiteInfo(serverAddress, xmlNode, Guid.Empty, credentialCache);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", ex.Message);
            }
            // Reached when every source failed or the document had no siteinfo element.
            return Guid.Empty;
        }

        /// <summary>
        /// Builds a single root SiteInfo from the server's own description through a ServerClient,
        /// calling Initialize, CheckAuthentication and GetServerInformation in that order. The
        /// client is disposed on return, and no child sites are added.
        /// </summary>
        private Guid BuildSiteInfoViaServerClient(LoginSettings loginSettings)
        {
            using (ServerClient serverClient = new ServerClient(loginSettings, GetBinding(true, loginSettings)))
            {
                serverClient.Initialize();
                serverClient.CheckAuthentication();
                ServerInformation serverInfo = serverClient.GetServerInformation();
                SiteInfo siteInfo = new SiteInfo();

                siteInfo.Name = serverInfo.Name;
                // InstanceId must parse as a Guid; a malformed value throws into the catch in
                // BuildSiteInfoLegacy, which returns Guid.Empty.
                siteInfo.Id = new Guid(serverInfo.InstanceId);
                siteInfo.ServerType = "XPCO";
                siteInfo.Description = serverInfo.Description;
                siteInfo.LastModified = serverInfo.LastModified;
                siteInfo.ConnectionState = "";
                siteInfo.ServerVersion = serverInfo.Version.ToString();
                siteInfo.ServiceAccount = serverInfo.ServiceAccount;
                siteInfo.SyncStatus = 0;

                // Same product code rule as the other builders: the default unless system info for
                // this id is registered.
                int productCode = 600;

                var systemInfo = ((SDKConfiguration)Configuration.Instance).GetSystemInfo(siteInfo.Id);

                if (systemInfo != null)
                {
                    productCode = new LicenseManager(systemInfo.ServerId.UserContext).ProductCode;
                }

                siteInfo.ServerSubType = productCode.ToString() ?? "";
                siteInfo.ProductCode = productCode;

                // The only address recorded is the login's Uri, typed "Server".
                siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = loginSettings.Uri.ToString()});
                siteInfo.Parent = Guid.Empty;
                // Same first-store-wins rule as the other builders.
                lock (_lockObject)
                {
                    if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                    {
                        EnvironmentManager.Instance.Log(true, "SiteInfoManager:SiteInfo",
                            "Site already added - new add ignored");
                    }
                    else
                    {
                        _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                    }
                }

                _lastRefresh = DateTime.UtcNow;

                return siteInfo.Id;
            }
        }

        /// <summary>
        /// Converts the ManagementServer item into a root SiteInfo of type "XPCO" with no parent.
        /// Each system address the item reports becomes a "Server" address.
        /// </summary>
        private SiteInfo BuildSiteInfoViaManagementServer(ManagementServer mgt)
        {
            var siteInfo = new SiteInfo();

            siteInfo.Name = mgt.DisplayName;
            // mgt.Id is parsed as a Guid; a malformed id throws into the catch in
            // BuildSiteInfoLegacy.
            siteInfo.Id = new Guid(mgt.Id);
            siteInfo.ServerType = "XPCO";
            siteInfo.Description = mgt.Description;
            siteInfo.LastModified = mgt.LastModified;
            siteInfo.ConnectionState = "";
            siteInfo.ServerVersion = mgt.Version.ToString();
            siteInfo.ServiceAccount = mgt.ServiceAccount;
            siteInfo.SyncStatus = 0;

            int productCode = 600;

            var systemInfo = ((SDKConfiguration)Configuration.Instance).GetSystemInfo(siteInfo.Id);

            if (systemInfo != null)
            {
                productCode = new LicenseManager(systemInfo.ServerId.UserContext).ProductCode;
            }

            siteInfo.ServerSubType = productCode.ToString() ?? "";
            siteInfo.ProductCode = productCode;

            // Every system address is stored with type "Server", whereas FillAddresses names later
            // uri entries "Server1".
            foreach (SystemAddressChildItem mgmtAddress in mgt.SystemAddressFolder.SystemAddressChildItems)
            {
                siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = mgmtAddress.Url});
            }
            siteInfo.Parent = Guid.Empty;
            lock (_lockObject)
            {
                if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                {
                    EnvironmentManager.Instance.Log(true, "SiteInfoManager:SiteInfo",
                        "Site already added - new add ignored");
                }
                else
                {
                    _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                }
            }
            _lastRefresh = DateTime.UtcNow;
            return siteInfo;
        }

        /// <summary>
        /// Converts a Site item under the management server into a SiteInfo with the given parent
        /// id and stores it. It then recurses into the item's SiteFolder, passing its own id as
        /// each child's parent.
        /// </summary>
        private SiteInfo BuildSiteInfoViaSite(Site site, Guid parent)
        {
            SiteInfo siteInfo = new SiteInfo();

            siteInfo.Name = site.DisplayName;
            siteInfo.Id = new Guid(site.Id);
            siteInfo.ServerType = "XPCO";
            siteInfo.Description = site.Description;
            siteInfo.LastModified = site.LastModified;
            siteInfo.ConnectionState = "";
            siteInfo.ServerVersion = site.Version.ToString();
            siteInfo.ServiceAccount = site.ServiceAccount;
            siteInfo.SyncStatus = 0;

            int productCode = 600;

            var systemInfo = ((SDKConfiguration)Configuration.Instance).GetSystemInfo(siteInfo.Id);

            if (systemInfo != null)
            {
                productCode = new LicenseManager(systemInfo.ServerId.UserContext).ProductCode;
            }

            siteInfo.ServerSubType = productCode.ToString() ?? "";
            siteInfo.ProductCode = productCode;

            // Every address in the site's address folder is stored as type "Server".
            foreach (SiteAddressChildItem siteAddress in site.SiteAddressFolder.SiteAddressChildItems)
            {
                siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = siteAddress.Url});
            }

            siteInfo.Parent = parent;
            lock (_lockObject)
            {
                if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                {
                    EnvironmentManager.Instance.Log(true, "SiteInfoManager:SiteInfo",
                        "Site already added - new add ignored");
                }
                else
                {
                    _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                }
            }

            foreach (Site childSite in site.SiteFolder.Sites)
            {
                BuildSiteInfoViaSite(childSite, siteInfo.Id);
            }
            _lastRefresh = DateTime.UtcNow;
            return siteInfo;
        }

        /// <summary>
        /// Parses one site element of the SiteInfo.xml response into a SiteInfo and stores it, then
        /// recurses into child site elements with its own id as their parent. It returns the site
        /// id, which is Guid.Empty when the id element is missing or not a Guid.
        /// </summary>
        private Guid UnpackSiteInfo(Uri serverAddress, XmlNode xmlNode, Guid parentId, CredentialCache credentialCache)
        {
            XmlNode siteInfoNode = null;
            // Picks the element that holds the fields: a "site" or "engine" node is used directly,
            // any other node its child "site", falling back to the node itself. Example: for the
            // /methodresponse/siteinfo element the fields come from siteinfo/site; for a nested
            // site element they come from that element.
            if (xmlNode.Name != "site")
            {
                if (xmlNode.Name == "engine")
                    siteInfoNode = xmlNode;
                else
                    siteInfoNode = xmlNode.SelectSingleNode("site");
            }
            if (siteInfoNode == null)
                siteInfoNode = xmlNode;
            SiteInfo siteInfo = new SiteInfo();
            siteInfo.Name = GetString(siteInfoNode, "name");
            siteInfo.Id = GetGuid(siteInfoNode, "id");

            // The server-type text read here is overwritten below by the product code. ServerType
            // is fixed to "XPCO" for sites read from XML.
            siteInfo.ServerSubType = GetString(siteInfoNode, "server-type");
            siteInfo.ServerType = "XPCO";
            siteInfo.Description = GetString(siteInfoNode, "description");
            siteInfo.LastModified = GetDateTime(siteInfoNode, "lastmodified");
            siteInfo.ConnectionState = GetString(siteInfoNode, "connectionstate");
            siteInfo.ServerVersion = GetString(siteInfoNode, "serverversion");
            siteInfo.ServiceAccount = GetString(siteInfoNode, "serviceaccount");
            siteInfo.SyncStatus = GetInt(siteInfoNode, "synchronizationstatus");
            // Product code source, in order: a registered system's "ServerType" property when
            // present, else that system's LicenseManager, else the default. If the property does
            // not parse, int.TryParse sets productCode to 0, not the default.
            int productCode = 600;
            ISystemInfo systemInfo = ((SDKConfiguration)Configuration.Instance).GetSystemInfo(siteInfo.Id);
            if (systemInfo != null)
            {
                if (systemInfo.Properties.TryGetValue(@"ServerType", out string serverType))
                {
                    int.TryParse(serverType, out productCode);
                }
                else
                {
                    productCode = new LicenseManager(systemInfo.ServerId.UserContext).ProductCode;
                }
            }

            siteInfo.ServerSubType = productCode.ToString() ?? "";
            siteInfo.ProductCode = productCode;
            // Only the root call passes an address. It becomes the first "Server" entry, so
            // FillAddresses stores every uri it finds for the root as "Server1".
            if (serverAddress != null)
                siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = serverAddress.ToString()});
            // Addresses may sit inside an "addresses" wrapper or directly under the site element.
            XmlNode addressesNode = siteInfoNode.SelectSingleNode("addresses");
            if (addressesNode != null)
            {
                FillAddresses(siteInfo, addressesNode);
            }
            else
            {
                FillAddresses(siteInfo, siteInfoNode);
            }

            // An explicit parent/site id in the XML, read from xmlNode rather than siteInfoNode,
            // overrides the parent passed by the caller.
            XmlNode parentNode = xmlNode.SelectSingleNode("parent/site");
            if (parentNode != null)
            {
                parentId = GetGuid(parentNode, "id");
            }

            siteInfo.Parent = parentId;
            lock (_lockObject)
            {
                if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                {
                    EnvironmentManager.Instance.Log(true, "SiteInfoManager:SiteInfo",
                        "Site already added - new add ignored");
                }
                else
                {
                    _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                }
            }

            _lastRefresh = DateTime.UtcNow;

            // Child sites are read from a "childs" container when one exists, otherwise from site
            // elements directly under xmlNode. Each recursive call passes no address, so children
            // keep only their XML addresses.
            XmlNode childNode = xmlNode.SelectSingleNode("childs");
            if (childNode != null)
            {
                // The path "site" matches only the direct child sites of this node. Deeper sites
                // are reached through the recursive call.
                XmlNodeList xmlNodeList = childNode.SelectNodes("site");
                if (xmlNodeList != null)
                {
                    foreach (XmlNode childSiteNode in xmlNodeList)
                    {
                        Guid childSiteId = UnpackSiteInfo(null, childSiteNode, siteInfo.Id, credentialCache);
                        siteInfo.Children.Add(childSiteId);
                    }
                }
            }
            else
            {
                XmlNodeList xmlNodeList = xmlNode.SelectNodes("site");
                if (xmlNodeList != null)
                {
                    foreach (XmlNode sidNode in xmlNodeList)
                    {
                        Guid siteId = UnpackSiteInfo(null, sidNode, siteInfo.Id, credentialCache);
                        siteInfo.Children.Add(siteId);
                    }
                }
            }

            return siteInfo.Id;
        }


        /// <summary>
        /// Builds a SiteInfo from system info already registered for the uri in the SDK
        /// configuration and stores it. The product code is the subtype, "LastModified" is read as
        /// ticks and "ProductVersion" as the server version. Any failure, such as a missing or
        /// malformed property, is logged and caught here.
        /// </summary>
        private Guid UnpackSiteInfoFromUri(Uri uri)
        {
            try
            {
                ISystemInfo systemInfo = ((ISDKConfiguration)Configuration.Instance).GetSystemInfo(uri);
                if (systemInfo != null)
                {
                    LicenseManager lm = new LicenseManager(systemInfo.ServerId.UserContext);
                    SiteInfo siteInfo = new SiteInfo();
                    siteInfo.Name = systemInfo.Name;
                    siteInfo.Id = systemInfo.Id;
                    siteInfo.ServerSubType = lm.ProductCode.ToString() ?? "";
                    siteInfo.ServerType = "XPCO";
                    siteInfo.Description = "";
                    // The property is parsed as a tick count; text that is not a number makes
                    // long.Parse throw, and the catch below logs it.
                    siteInfo.LastModified = new DateTime(long.Parse(systemInfo.Properties["LastModified"]));
                    siteInfo.ConnectionState = "";
                    siteInfo.ServerVersion = systemInfo.Properties["ProductVersion"];
                    siteInfo.ServiceAccount = "";
                    siteInfo.SyncStatus = 0;
                    // Parses back the product code just written as text, so for an ordinary
                    // integer code ProductCode equals lm.ProductCode.
                    int productCode = 600;
                    int.TryParse(siteInfo.ServerSubType, out productCode);
                    siteInfo.ProductCode = productCode;
                    siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = systemInfo.Url});
                    lock (_lockObject)
                    {
                        if (_siteInfoDictionary.ContainsKey(siteInfo.Id))
                        {
                            EnvironmentManager.Instance.Log(true, "SiteInfoManager:SiteInfo",
                                "Site already added - new add ignored");
                        }
                        else
                        {
                            _siteInfoDictionary.Add(siteInfo.Id, siteInfo);
                        }
                    }

                    _lastRefresh = DateTime.UtcNow;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GetSiteInfo", "Unable to construct siteinfo:" + ex.Message);
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Adds the address elements found below node. An element with a uri child is stored as
        /// "Server" while no "Server" entry exists, and as "Server1" after that. An element without
        /// uri needs both url and type attributes and keeps its own type. Example: uri A then uri B
        /// on an empty collection give Server A and Server1 B.
        /// </summary>
        private static void FillAddresses(SiteInfo siteInfo, XmlNode node)
        {
            XmlNodeList addressNodeList = node.SelectNodes("address");
            if (addressNodeList != null)
            {
                foreach (XmlNode addressNode in addressNodeList)
                {
                    XmlNode uriNode = addressNode.SelectSingleNode("uri");
                    if (uriNode != null)
                    {
                        if (siteInfo.AddressCollection.Any(a => a.Type == "Server"))
                        {
                            siteInfo.AddressCollection.Add(new Address {Type = "Server1", Url = uriNode.InnerText});
                        }
                        else
                        {
                            siteInfo.AddressCollection.Add(new Address {Type = "Server", Url = uriNode.InnerText});
                        }
                    }
                    else if (addressNode.Attributes != null)
                    {
                        XmlAttribute urlAttr = addressNode.Attributes["url"];
                        XmlAttribute typeAttr = addressNode.Attributes["type"];
                        if (urlAttr != null && typeAttr != null)
                        {
                            siteInfo.AddressCollection.Add(new Address {Type = typeAttr.InnerText, Url = urlAttr.InnerText});
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses OAuth or legacy discovery by asking whether the OAuth service at topSite
        /// answers. The async check runs on the thread pool and is waited for synchronously.
        /// </summary>
        internal List<SiteInfo> FindSiteUriForUser(Uri topSite, bool basicUser, ICredentials credentials,
            UserContext userContext, bool secureOnly, out bool unauthorized)
        {
            if (Task.Run(() => _connectionCheck.IsOAuthServerOnline(topSite.ToString())) .GetAwaiter().GetResult() == true)
                return FindSiteUriForUserOauth(topSite, basicUser, credentials, userContext, secureOnly, out unauthorized);
            
            return FindSiteUriForUserLegacy(topSite, basicUser, credentials, out unauthorized);
        }

        /// <summary>
        /// Lists the sites reachable from an existing OAuth login. It validates the arguments,
        /// fills in the server Guid when empty, builds the hierarchy and returns the root followed
        /// by its descendants. Argument errors give an empty list with unauthorized false; a failed
        /// Guid lookup or a failed build sets unauthorized.
        /// </summary>
        internal List<SiteInfo> FindSiteUriWithOAuthToken(LoginSettings loginSettings, UserContext userContext, bool secureOnly, out bool unauthorized)
        {
            unauthorized = false;
            if (loginSettings == null)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", "Parameter loginSettings not set");
                return new List<SiteInfo>();
            }

            if (EnvironmentManager.UsingUserContext && userContext == null)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", "Parameter userContext not set");
                return new List<SiteInfo>();
            }

            if (!loginSettings.IsOAuthConnection)
            {
                EnvironmentManager.Instance.Log(true, "BuildSiteInfo", "FindSiteUriWithOAuthToken can only be used for OAuth connection");
                return new List<SiteInfo>();
            }
            
            if (loginSettings.Guid == Guid.Empty)
            {
                try
                {
                    // The resolved Guid is written into the caller's loginSettings object, so it
                    // stays set after this call returns.
                    loginSettings.Guid = LoginSettingsUtil.GetServerId(loginSettings);
                }
                catch (InvalidOperationException)
                {
                    unauthorized = true;
                    return new List<SiteInfo>();
                }
            }            
            var firstSiteInfoId = BuildSiteInfo(loginSettings.Uri, loginSettings.ServerType, loginSettings, userContext);
            
            var result = new List<SiteInfo>();
            // Runs before the emptiness check; on Guid.Empty the collected list is dropped and a
            // new empty one is returned.
            PopulateSiteInfos(firstSiteInfoId, result, new List<Guid>());

            if (firstSiteInfoId == Guid.Empty)
            {                
                unauthorized = true;
                return new List<SiteInfo>();
            }
            return result;
        }

        /// <summary>
        /// OAuth discovery from user credentials. It derives the user name, reuses login settings
        /// the user context already has for the host and port or performs a fresh OAuth login, then
        /// builds the hierarchy and collects the root and its descendants.
        /// </summary>
        private List<SiteInfo> FindSiteUriForUserOauth(Uri topSite, bool basicUser, ICredentials credentials, UserContext userContext, bool secureOnly, out bool unauthorized)
        {
            unauthorized = false;
            var siteInfoList = new List<SiteInfo>();

            string authenticationType = basicUser ? "Basic" : "Negotiate";
            var networkCredential = credentials.GetCredential(topSite, authenticationType);
            var userName = networkCredential.Domain + "\\" + networkCredential.UserName;
            if (basicUser || string.IsNullOrEmpty(networkCredential.Domain))
                userName = networkCredential.UserName;

            Guid firstSiteInfoId = Guid.Empty;
            // Credential cache bound to topSite and the chosen scheme, carrying the password as
            // the credential's SecureString.
            var credentialCache = VideoOS.Platform.Login.Util.BuildCredentialCache(topSite, userName,
                networkCredential.SecurePassword, authenticationType);
            
            var usedNewLoginSettings = false;
            var loginSettings = userContext.GetLoginSettings(topSite.Host, topSite.Port);
            if (loginSettings == null)
            {
                // Fresh OAuth login using that credential cache. A null result leaves
                // firstSiteInfoId empty, and the call then reports unauthorized.
                loginSettings = LoginSettingsUtil.LoginOAuth(topSite, credentialCache, secureOnly);
                if (loginSettings != null)
                    usedNewLoginSettings = true;
            }
            if (loginSettings != null)
            {
                firstSiteInfoId = BuildSiteInfo(loginSettings.Uri, loginSettings.ServerType, loginSettings,
                    userContext);
            }
            
            // Only settings created by this call have their identity token cache disposed and
            // cleared after the build; settings found in the user context are left as they were.
            if (usedNewLoginSettings)
            {
                EnvironmentManager.Instance.Log(false, nameof(SiteInfoManager),
                    $"Setting IdentityToken = null for instance={loginSettings.InstanceGuid}");
                
                loginSettings.IdentityTokenCache?.Dispose();
                loginSettings.IdentityTokenCache = null;
            }

            // No root id means the login or the build failed, which is reported as unauthorized
            // with an empty list.
            if (firstSiteInfoId == Guid.Empty)
            {                
                unauthorized = true;
                return new List<SiteInfo>();
            }
            
            PopulateSiteInfos(firstSiteInfoId, siteInfoList, new List<Guid>());
            return siteInfoList;
        }

        /// <summary>
        /// Depth-first walk from siteId through Children in the cache. It appends each SiteInfo the
        /// first time its id is seen, parent before children, and an id not in the cache ends that
        /// branch. Example: root R with children A and B, where A also lists B, yields R, A, B.
        /// </summary>
        private void PopulateSiteInfos(Guid siteId, List<SiteInfo> siteInfos, List<Guid> addedIds)
        {
            SiteInfo siteInfo;
            if (_siteInfoDictionary.TryGetValue(siteId, out siteInfo))
            {
                if (!addedIds.Contains(siteId))
                {
                    lock (_recursiveLock)
                    {
                        addedIds.Add(siteId);
                        siteInfos.Add(siteInfo);
                    }
                }
            }
            else
                return;
            // The lookup is repeated to read the children; a missing entry or an empty Children
            // list ends the recursion here.
            if (!_siteInfoDictionary.TryGetValue(siteId, out siteInfo) || siteInfo.Children.Count <= 0)
                return;
            foreach (var child in _siteInfoDictionary[siteId].Children)
            {
                PopulateSiteInfos(child, siteInfos, addedIds);
            }
        }

        /// <summary>
        /// Legacy listing: fetches SiteInfo.xml with the given credentials and flattens its site
        /// elements into SiteInfo objects that carry only addresses. An unauthorized response gives
        /// an empty list. A missing document or siteinfo element also gives an empty list, with
        /// unauthorized as GetSiteInfoDocument set it.
        /// </summary>
        private static List<SiteInfo> FindSiteUriForUserLegacy(Uri topSite, bool basicUser, ICredentials credentials,
            out bool unauthorized)
        {
            List<SiteInfo> siteInfoList = new List<SiteInfo>();

            XmlDocument xmlDoc = GetSiteInfoDocument(topSite, basicUser, credentials, out unauthorized);
            if (unauthorized)
                return siteInfoList;

            if (xmlDoc != null)
            {
                XmlNode site = xmlDoc.SelectSingleNode("/methodresponse/siteinfo");
                if (site != null)
                {
                    UnpackSiteUri(site, siteInfoList);
                }
            }
            return siteInfoList;
        }

        /// <summary>
        /// Uses the same element selection as UnpackSiteInfo, but adds a SiteInfo only when the
        /// site lists at least one address, each typed "Server". Sites without addresses are
        /// skipped while their children are still visited, and nothing is written to the cache.
        /// </summary>
        private static void UnpackSiteUri(XmlNode xmlNode, List<SiteInfo> result)
        {
            XmlNode siteInfoNode = null;
            if (xmlNode.Name != "site")
            {
                if (xmlNode.Name == "engine")
                    siteInfoNode = xmlNode;
                else
                    siteInfoNode = xmlNode.SelectSingleNode("site");
            }
            if (siteInfoNode == null)
                siteInfoNode = xmlNode;

            XmlNode addressesNode = siteInfoNode.SelectSingleNode("addresses");
            List<string> addresses;
            if (addressesNode != null)
            {
                addresses = FindAddresses(addressesNode);
            }
            else
            {
                addresses = FindAddresses(siteInfoNode);
            }

            if (addresses != null && addresses.Count > 0)
            {
                SiteInfo siteInfo = new SiteInfo();
                siteInfo.AddressCollection = new Collection<Address>();
                foreach (string address in addresses)
                {
                    siteInfo.AddressCollection.Add(new Address(address, "Server"));
                }

                result.Add(siteInfo);
            }

            XmlNode childNode = xmlNode.SelectSingleNode("childs");
            if (childNode != null)
            {
                // As in UnpackSiteInfo, this path matches only the direct child sites of this node.
                foreach (XmlNode childSiteNode in childNode.SelectNodes("site"))
                {
                    UnpackSiteUri(childSiteNode, result);
                }
            }
            else
            {
                foreach (XmlNode sidNode in xmlNode.SelectNodes("site"))
                {
                    UnpackSiteUri(sidNode, result);
                }
            }
        }

        /// <summary>
        /// Returns the address strings of the address elements below node. Unlike FillAddresses,
        /// one element can contribute both its uri text and its url attribute, and the type
        /// attribute must exist although its value is not used.
        /// </summary>
        private static List<string> FindAddresses(XmlNode node)
        {
            List<string> addresses = new List<string>();
            XmlNodeList addressNodeList = node.SelectNodes("address");
            if (addressNodeList != null)
            {
                foreach (XmlNode addressNode in addressNodeList)
                {
                    XmlNode uriNode = addressNode.SelectSingleNode("uri");
                    if (uriNode != null)
                    {
                        addresses.Add(uriNode.InnerText);
                    }

                    if (addressNode.Attributes != null)
                    {
                        XmlAttribute urlAttr = addressNode.Attributes["url"];
                        XmlAttribute typeAttr = addressNode.Attributes["type"];
                        if (urlAttr != null && typeAttr != null)
                        {
                            addresses.Add(urlAttr.InnerText);
                        }
                    }
                }
            }

            return addresses;
        }

        /// <summary>
        /// Text of the named child element, or "" when it is absent.
        /// </summary>
        private static string GetString(XmlNode node, string nodename)
        {
            XmlNode child = node.SelectSingleNode(nodename);
            if (child != null)
            {
                return child.InnerText;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Integer value of the named child, or 0 when it is absent or does not parse.
        /// </summary>
        private static int GetInt(XmlNode node, string nodename)
        {
            XmlNode child = node.SelectSingleNode(nodename);
            if (child != null)
            {
                int iRet;
                if (int.TryParse(child.InnerText, out iRet))
                {
                    return iRet;
                }
            }
            return 0;
        }

        /// <summary>
        /// DateTime.TryParse uses the current culture; absent or unparsable text gives
        /// DateTime.MinValue.
        /// </summary>
        private static DateTime GetDateTime(XmlNode node, string nodename)
        {
            XmlNode child = node.SelectSingleNode(nodename);
            if (child != null)
            {
                DateTime dt;
                if (DateTime.TryParse(child.InnerText, out dt))
                {
                    return dt;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// An absent child, or text that the Guid constructor rejects, gives Guid.Empty; the
        /// exception is swallowed.
        /// </summary>
        private static Guid GetGuid(XmlNode node, string nodename)
        {
            XmlNode child = node.SelectSingleNode(nodename);
            if (child != null)
            {
                try
                {
                    return new Guid(child.InnerText);
                }
                catch
                {
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Overload for callers that do not need the unauthorized flag.
        /// </summary>
        internal static XmlDocument GetSiteInfoDocument(Uri serverAddress, bool isBasic, ICredentials credentials)
        {
            return GetSiteInfoDocument(serverAddress, isBasic, credentials, out _);
        }

        /// <summary>
        /// Fetches RCServer/SiteInfo.xml from the server's host, with SiteInfoCache keyed by
        /// address, user name and basic flag. unauthorized starts true and is cleared only when a
        /// document with a siteinfo element loads, or when a protocol error other than 401 occurs.
        /// Any other exception leaves it true and returns null.
        /// </summary>
        internal static XmlDocument GetSiteInfoDocument(Uri serverAddress, bool isBasic, ICredentials credentials,
            out bool unauthorized)
        {
            unauthorized = true;
            Uri uri;

            if (isBasic)
                uri = new UriBuilder(Uri.UriSchemeHttps, serverAddress.Host, 443, "/RCServer/SiteInfo.xml").Uri;
            else
                uri = new UriBuilder(Uri.UriSchemeHttp, serverAddress.Host, serverAddress.Port,
                    "/RCServer/SiteInfo.xml").Uri;

            string username = null;
            if (isBasic)
            {
                var networkCredential = credentials.GetCredential(uri, "Basic");
                if (networkCredential != null)
                {
                    username = networkCredential.UserName;
                }
            }
            else
            {
                var networkCredential = credentials.GetCredential(uri, "Negotiate");
                if (networkCredential != null)
                {
                    username = networkCredential.UserName;
                }
            }
            // The lookup happens even with a null user name, but a result is stored below only
            // when a user name was found.
            var cacheElement = SiteInfoCache.Lookup(serverAddress, username, isBasic);
            if (cacheElement != null)
            {
                ServerTrace.AfterCall("SiteInfoManager", "GetSiteInfoDocument (Cache) Response ", uri.ToString());
                unauthorized = cacheElement.Unauthorized;
                return cacheElement.XmlDocument;
            }

            XmlDocument document = null;
            
            //http://stackoverflow.com/questions/26209877/basicauthentication-with-httpwebrequest-gives-security-error-on-mono-in-linux
            var httpClientHandler = new HttpClientHandler {Credentials = credentials};
            httpClientHandler.PreAuthenticate = true;
            using (var httpClient = new HttpClient(httpClientHandler))
            {
                httpClient.BaseAddress = uri;
                // Requests that take longer than 15 seconds fail, and the catch below treats that
                // as not loaded.
                httpClient.Timeout = TimeSpan.FromSeconds(15);
                if (isBasic)
                {
                    // For basic users an explicit header "Basic " plus the base64 of the ASCII
                    // text "user:password" is added, using the credential for serverAddress rather
                    // than the built uri. Example: user "u" and password "p" give "Basic dTpw".
                    var networkCredential = credentials.GetCredential(serverAddress, "Basic");
                    if (networkCredential != null)
                    {
                        string credentialsText = Convert.ToBase64String(
                            Encoding.ASCII.GetBytes(networkCredential.UserName + ":" + networkCredential.Password));
                        
                        httpClient.DefaultRequestHeaders.Add("Authorization",
                            "Basic " + credentialsText);
                    }
                }

                var docloaded = false;
                try
                {
                    ServerTrace.BeforeCall("SiteInfoManager", "GetSiteInfoDocument", uri.ToString());
                    document = GetXmlDocument(httpClient);
                    if (document != null)
                    {
                        // A document that parses but lacks /methodresponse/siteinfo counts as not
                        // loaded, and therefore as unauthorized.
                        if (document.SelectSingleNode("/methodresponse/siteinfo") == null) docloaded = false;
                        else docloaded = true;
                    }

                    unauthorized = !docloaded;
                }
                catch (WebException ex)
                {
                    // Only protocol errors change the flag here. A 401 status, or a message
                    // containing "401" when no response object is present, means unauthorized; any
                    // other status clears the flag. Other WebException statuses keep the initial
                    // true.
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                       
                        // There should always be an answer - but if this is from a Mono client we do not always get the 
                        // full answer.
                        var httpResponse = ex.Response as HttpWebResponse;
                        if (httpResponse != null)
                        {
                            if (httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                unauthorized = true;
                            }
                            else
                            {
                                unauthorized = false;
                            }
                        }
                        else if (ex.Message.Contains("401"))
                        {
                            unauthorized = true;
                        }
                        else
                        {
                            unauthorized = false;
                        }
                    }
                }
                catch (Exception)
                {
                    // This is certainly not loaded
                    docloaded = false;
                }
                finally
                {
                    ServerTrace.AfterCall("SiteInfoManager", "GetSiteInfoDocument",
                        uri + " docloaded=" + docloaded);
                }

                // Stored even on failure, so later calls with the same key get the cached flag and
                // the null document from SiteInfoCache.
                if (username != null)
                    SiteInfoCache.Store(serverAddress, username, isBasic, unauthorized, document);
            }
            return document;
        }

        /// <summary>
        /// Downloads the bytes synchronously, detects the declared encoding, decodes and parses
        /// through SafeXmlDocument.LoadXml. Every exception reaches the caller; decoding and parse
        /// errors are logged first.
        /// </summary>
        private static XmlDocument GetXmlDocument(HttpClient httpClient)
        {
            try
            {
                var bytes = Task.Run(async () => await httpClient.GetByteArrayAsync(httpClient.BaseAddress)).Result;
                
                // Use ASCII encoding to ensure binary array does not get disturbed from xml declaration. 
                // Use the encoding information in the xml to create correct encoding
                var asciitext = System.Text.Encoding.ASCII.GetString(bytes);
                string encoding = "";
                // The offset of 10 skips the word encoding plus the equals sign and the opening
                // quote, so the substring runs up to the closing quote. Example: a declaration
                // with encoding="utf-8" gives "utf-8".
                var posStart = asciitext.IndexOf("encoding") + 10;
                if (posStart >= 0)
                {
                    var posEnd = asciitext.IndexOf("\"", posStart);
                    if (posEnd > posStart)
                    {
                        encoding = asciitext.Substring(posStart, posEnd - posStart);
                    }
                }

                Encoding enc;
                try
                {
                    // An empty or unknown name makes GetEncoding throw, and UTF-8 is used instead.
                    enc = Encoding.GetEncoding(encoding);
                }
                catch (Exception)
                {
                    // This should normally be UTF8, but yes ...
                    enc = System.Text.Encoding.UTF8;
                }

                try
                {
                    // A leading 0xEF byte is taken as the start of the three-byte UTF-8 byte order
                    // mark, which is cut off before decoding with the detected encoding.
                    string text;
                    // See: https://en.wikipedia.org/wiki/Byte_order_mark
                    if (bytes[0] == 0xef)
                    {
                        // In some cases we need to be able to deal with UTF8 bytes with BOM. In such cases it is certain that the correct encoding is UTF8
                        text = enc.GetString(bytes, 3, bytes.Length - 3);
                    }
                    else
                    {
                        text = enc.GetString(bytes);
                    }
                    return SafeXmlDocument.LoadXml(text);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, "GetSiteInfoDocument", ex.Message);
                    throw;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Chooses the binding for ServerClient. Secure-only or OAuth logins get the OAuth binding,
        /// with https chosen by the login's scheme; basic users get a transport-secured
        /// BasicHttpBinding with Basic credentials. All others get a WSHttpBinding with Windows
        /// message credentials. The two explicit bindings raise buffer pool and message size limits
        /// to int.MaxValue and reader quotas to their maximum.
        /// </summary>
        internal static Binding GetBinding(bool isBasicUser, LoginSettings loginSettings)
        {
            if (loginSettings.SecureOnly || loginSettings.IsOAuthConnection)
            {
                return ManagementServerWcfHelper.GetOAuthBinding(loginSettings.Uri.Scheme == Uri.UriSchemeHttps);
            }

            if (isBasicUser)
            {
                return new System.ServiceModel.BasicHttpBinding
                {
                    Security =
                    {
                        Mode = System.ServiceModel.BasicHttpSecurityMode.Transport,
                        Transport =
                        {
                            ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic
                        }
                    },
                    MaxBufferPoolSize = 0x7FFFFFFF,
                    MaxReceivedMessageSize = 0x7FFFFFFF,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
                };
            }

            return new System.ServiceModel.WSHttpBinding
            {
                Security =
                {
                    Message =
                    {
                        ClientCredentialType = System.ServiceModel.MessageCredentialType.Windows
                    }
                },
                MaxBufferPoolSize = 0x7FFFFFFF,
                MaxReceivedMessageSize = 0x7FFFFFFF,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
            };
        }
    }
}
