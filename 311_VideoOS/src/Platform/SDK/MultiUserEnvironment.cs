namespace VideoOS.Platform.SDK
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Security;
    using System.Security.Authentication;
    using System.Threading.Tasks;
    using global::Autofac;
    using global::VideoOS.IdentityServer.Common.Utilities.Tokens;
    using global::VideoOS.Platform.SDK.Config;
    using global::VideoOS.Platform.SDK.Platform;
    using global::VideoOS.Platform.SDK.Server;
    using global::VideoOS.Platform.SDK.Util;
    using UrlUtil = global::VideoOS.Platform.Util.UrlUtil;

    /// <summary>
    /// This is a higher level class to handle multiple users and groups of users. Servers can be added to this global MultiUserEnvironment and they 
    /// will be added to any logins and server settings made with UserContext objects that associate credentials with them left this point. 
    /// However, once a UserContext have been created all future changes needs to be done explicitly on the UserContext.
    /// </summary>
    public class MultiUserEnvironment
    {
        /// <summary>
        /// The global server list that later user contexts are built from. Entries are unique by
        /// URI and by host and port.
        /// </summary>
        private static List<Server> _allServers = new List<Server>();
        /// <summary>
        /// Every user context created through this class, kept until RemoveUserContext is called.
        /// RemoveAllServers clears each one but leaves it in the list.
        /// </summary>
        private static List<UserContext> _allUserContexts = new List<UserContext>();
        private static QueryConfigurationChanges _queryChangesInstance = new QueryConfigurationChanges();
        private static readonly ISiteUtil _siteUtil = new SiteUtil();

        private static bool _masterOnly = false;

        private static Uri _masterUri = null;
        private static bool _masterSecureOnly = false;
        /// <summary>
        /// Guards only Initialize and UnInitialize. The other static members change the lists
        /// without taking this lock.
        /// </summary>
        private static object _syncObject = new object();

        /// <summary>
        /// One globally added server together with whether it must be reached only over https.
        /// </summary>
        private struct Server
        {
            public Server(bool secureOnly, Uri uri)
            {
                Uri = uri;
                SecureOnly = secureOnly;
            }

            public Uri Uri { get; }

            public bool SecureOnly { get; }
        }

        /// <summary>
        /// Master Server to use for login in stand alone verification
        /// </summary>
        public static Uri MasterUri { get { return _masterUri; } }

        /// <summary>
        /// A centralized Log Client Factory responsible for creating and returning a transient/temporary log client based on
        /// Context's DRARIVEL server version. Set it before you muti-user environment.
        /// </summary>
        internal static ILogClientFactory LogClientFactory { get; set; }

        private static EnvironmentProperties _properties = new EnvironmentProperties(_queryChangesInstance);

        /// <summary>
        /// Properties for the environment that is currently initialized
        /// </summary>
        public static EnvironmentProperties Properties { get { return _properties; } }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// Default value for companyFolderName is set to the standard vendor name and should not be changed.<br />
        /// </summary>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="masterOnly"></param>
        [Obsolete("This method is deprecated, please use InitializeUsingUserContext(bool, Uri, string, string, bool, bool) instead.")]
        public static void InitializeUsingUserContext(Uri uri, string username, string password, bool usingAd, bool masterOnly = false)
        {
            InitializeUsingUserContext(false, uri, username, password, usingAd, masterOnly);
        }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// </summary>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="companyFolderName">Customer defined company name used to create temporary log files. If null default value is used.</param>
        /// <param name="masterOnly"></param>
        [Obsolete("This method is deprecated, please use InitializeUsingUserContext(bool, Uri, string, string, bool, string, bool) instead.")]
        public static void InitializeUsingUserContext(Uri uri, string username, string password, bool usingAd, string companyFolderName, bool masterOnly = false)
        {
            InitializeUsingUserContext(false, uri, username, password, usingAd, companyFolderName, masterOnly);
        }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// Default value for companyFolderName is set to the standard vendor name and should not be changed.<br />
        /// </summary>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username as a secure string</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="companyFolderName">Customer defined company name used to create temporary log files. If null default value is used.</param>
        /// <param name="masterOnly"></param>
        [Obsolete("This method is deprecated, please use InitializeUsingUserContext(bool, Uri, string, SecureString, bool, string, bool) instead.")]
        public static void InitializeUsingUserContext(Uri uri, string username, SecureString password, bool usingAd, string companyFolderName, bool masterOnly = false)
        {
            InitializeUsingUserContext(false, uri, username, password, usingAd, companyFolderName, masterOnly);
        }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="masterOnly"></param>
        public static void InitializeUsingUserContext(bool secureOnly, Uri uri, string username, string password, bool usingAd, bool masterOnly = false)
        {
            InitializeUsingUserContext(secureOnly, uri, username, password, usingAd, "ExampleVendor", masterOnly);
        }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// Default value for companyFolderName is set to the standard vendor name and should not be changed.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="companyFolderName">Customer defined company name used to create temporary log files. If null default value is used.</param>
        /// <param name="masterOnly"></param>
        public static void InitializeUsingUserContext(bool secureOnly, Uri uri, string username, string password, bool usingAd, string companyFolderName, bool masterOnly = false)
        {
            InitializeUsingUserContext(secureOnly, uri, username, Login.Util.ToSecureString(password), usingAd, companyFolderName, masterOnly);
        }

        /// <summary>
        /// Uses the supplied user credentials for the master server and any parent servers.<br />
        /// If usingAD is true the credentials will be verifued to provide administrator access, otherwise not.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder
        /// logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username as a secure string</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="companyFolderName">Customer defined company name used to create temporary log files. If null default value is used.</param>
        /// <param name="masterOnly"></param>
        public static void InitializeUsingUserContext(bool secureOnly, Uri uri, string username, SecureString password, bool usingAd, string companyFolderName, bool masterOnly = false)
        {
            lock (_syncObject)
            {
                EnsureUriSchemeValid(uri);

                CredentialCache cc;
                if (usingAd)
                {
                    cc = Login.Util.BuildCredentialCache(uri, username, password, "Negotiate");
                }
                else
                {
                    cc = Login.Util.BuildCredentialCache(uri, username, password, "Basic");
                }

                Login.LoginSettings ls = new Login.LoginSettings(uri, cc, Guid.Empty, uri.DnsSafeHost, secureOnly);

                UserContext uc = InitializeUserContextCommon(secureOnly, companyFolderName, uri, ls, masterOnly);

                uc.CredentialCache = cc;
            }
        }

        /// <summary>
        /// Uses the supplied identity tokens for DRARIVEL identity provider for the master server and any parent servers.<br />
        /// If masterOnly is true the login session will be limited to the master server only. Any server builder logic will be turned off.<br />
        /// <br />
        /// Note that this method is also available non-static by using the UserContext object. Then this method
        /// adds the server and login settings and logs the user context in automatically.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        /// <param name="drarivelTokenCache">DRARIVEL OAuth token cache</param>
        /// <param name="companyFolderName">Customer defined company name used to create temporary log files. If null default value is used.</param>
        public static void InitializeUsingUserContext(bool secureOnly, Uri uri, global::VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache, string companyFolderName, bool masterOnly = false)
        {
            lock (_syncObject)
            {
                EnsureUriSchemeValid(uri);

                Login.LoginSettings ls = new Login.LoginSettings(uri, drarivelTokenCache, Guid.Empty, uri.DnsSafeHost, secureOnly);

                InitializeUserContextCommon(secureOnly, companyFolderName, uri, ls, masterOnly);
            }
        }

        /// <summary>
        /// Shared setup for every InitializeUsingUserContext overload. An existing environment is
        /// reused and emptied of servers; otherwise the platform singletons are created first. The
        /// caller holds _syncObject.
        /// </summary>
        private static UserContext InitializeUserContextCommon(bool secureOnly, string companyFolderName, Uri uri, Login.LoginSettings loginSettings, bool masterOnly)
        {
            UserContext uc;
            if (EnvironmentManager.Instance != null && Configuration.Instance != null)
            {
                // Reuses the UserContext already attached to the live configuration, so calling
                // Initialize again replaces that context's servers instead of creating a second
                // context.
                uc = ((SDKConfiguration)Configuration.Instance).UserContext;
                ((SDKConfiguration)uc.Configuration).RemoveAllServers();
                EnvironmentManager.UsingUserContext = true;
            }
            else
            {
                uc = CreateEnvironment();
            }

            // This overwrites any earlier value, null included. The value is stored as given.
            EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"] = companyFolderName;

            // The public overloads have already normalized the URI, so here the result is just
            // reassigned. A URI that is already valid comes back unchanged.
            uri = EnsureUriSchemeValid(uri);

            EnvironmentManager.Instance.Log(false, "MultiUserEnvironment:InitializeUsingUserContext",
                "Provided URI=" + uri);

            ((IEnvironmentProperties)Properties).QueryConfigurationChanges.AddUserContext(uc);
            // Stored statically, so the most recent Initialize decides master-only mode for every
            // CreateUserContext and RemoveDuplicateServers call that follows.
            _masterOnly = masterOnly;

            uc.AddLoginSettings(loginSettings);
            // Goes into the global cache as well so the entry can be found again by Guid after
            // login, when the master URI is resolved below.
            Login.LoginSettingsCache.AddLoginSettings(loginSettings);
            ((SDKConfiguration)uc.Configuration).AddConfiguration(uc.LoginSettings, masterOnly);

            // Reset before the attempt so that a thrown login leaves it false instead of keeping
            // an earlier success.
            InitializeLoggedIn = false;
            try
            {
                // Exceptions are logged and swallowed. Callers must check InitializeLoggedIn,
                // because failure does not throw.
                InitializeLoggedIn = ((ISDKConfiguration)uc.Configuration).Login(uri, true);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "InitializeUsingUserContext", ex.Message);
            }

            if (InitializeLoggedIn)
            {
                Login.LoginSettings ls = Login.LoginSettingsCache.GetLoginSettings(loginSettings.Guid);
                // After a successful login, the cached settings may hold a different URI for the
                // master than the one supplied, so the cached one is preferred when it exists.
                _masterUri = ls != null ? ls.Uri : uri;
            }
            else
            {
                // On failure the supplied URI is still recorded, so later CreateUserContext calls
                // target it even though login did not succeed.
                _masterUri = uri;
            }
            _masterSecureOnly = secureOnly;

            ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;

            return uc;
        }

        /// <summary>
        /// Initializes the environment for user contexts that log in on their own
        /// (CreateSingleServerUserContext, then LoginUserContext), with no master server login. An
        /// environment that already exists is kept.
        /// </summary>
        public static void InitializeUsingUserContext()
        {
            lock (_syncObject)
            {
                if (EnvironmentManager.Instance != null && Configuration.Instance != null)
                {
                    EnvironmentManager.UsingUserContext = true;
                    return;
                }
                CreateEnvironment();
                ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;
            }
        }

        /// <summary>
        /// Creates the platform singletons and the user context of the environment's own configuration.
        /// </summary>
        private static UserContext CreateEnvironment()
        {
            // The singletons must exist before the UserContext and configuration are built,
            // because later steps read EnvironmentManager.Instance and Configuration.Instance.
            EnvironmentManager.Instance = new Platform.SDKEnvironmentManager();
            Data.BookmarkService.Instance = new Platform.SDKBookmarkService();
            Data.RestrictedMediaService.Instance = new Platform.SDKRestrictedMediaService();
            UserContext uc = new UserContext
            {
                CredentialCache = new CredentialCache()
            };
            uc.Configuration = new Platform.SDKConfiguration(uc, true);
            Configuration.Instance = uc.Configuration;
            ((Platform.SDKEnvironmentManager)EnvironmentManager.Instance).SDKEnvironmentManagerInitialize(true);
            return uc;
        }

        /// <summary>
        /// Indicate login through MultiUserEnvironment.InitializeUsingUserContext method calls.
        /// </summary>
        public static bool InitializeLoggedIn { get; set; }

        /// <summary>
        /// Removes all Login Settings, UserContexts and stops the QueryConfigurationChanges thread.<br />
        /// Be aware that this thread need to be stopped to avoid make CPU use run at 100%.<br />
        /// You need to call InitializeUsingUserContext again to use MultiUserEnvironment after the UnInitialize method has been called.<br />
        /// </summary>
        public static void UnInitialize()
        {
            // When no environment exists, this returns before taking the lock, so calling it twice
            // is harmless.
            if (EnvironmentManager.Instance == null)
            {
                return;
            }
            EnvironmentManager.Instance.Log(false, "MultiUserEnvironment:UnInitialize", "UserContext count: " + _allUserContexts.Count);

            lock (_syncObject)
            {
                RemoveAllServers();

                EnvironmentManager.Instance.EnableConfigurationChangedService = false;
                if (_queryChangesInstance != null)
                {
                    // Stops the query before replacing the instance, so the old polling loop does
                    // not keep running with no reference left to it.
                    _queryChangesInstance.StopQuery(true);
                }
                _queryChangesInstance = new QueryConfigurationChanges();
                // Properties wraps the query instance, so it must be rebuilt alongside it.
                // Otherwise it would point at the stopped instance.
                _properties = new EnvironmentProperties(_queryChangesInstance);
                (EnvironmentManager.Instance as Platform.SDKEnvironmentManager)?.TelemetryFlush();
                // Clearing Instance makes the next InitializeUsingUserContext take the
                // fresh-creation branch. RestrictedMediaService.Instance is not reset here.
                EnvironmentManager.Instance = null;
                Data.BookmarkService.Instance = null;
                Configuration.Instance = null;
            }
        }

        /// <summary>
        /// Adds the specified server to a global list of servers to apply when creating new login settings and user contexts.<br />
        /// This will not add the specified server to existing logins or user contexts.<br />
        /// If any servers are added at the login settings level or user context level they will override (not replace) the servers
        /// added globally wiuth this function<br />
        /// </summary>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        [Obsolete("This method is deprecated, please use AddServer(bool, Uri) instead.")]
        public static void AddServer(Uri uri)
        {
            AddServer(false, uri);
        }

        /// <summary>
        /// Adds the server or the server of the server to a global list of servers to apply when creating new login settings and user contexts.<br />
        /// This will not add the specified server to existing logins or user contexts.<br />
        /// If any servers are added at the login settings level or user context level they will override (not replace) the servers
        /// added globally wiuth this function.<br />
        /// If the server was added to the list of servers the function will return true; otherwise it returns false.
        /// </summary>
        /// <param name="addressAlternatives"></param>
        /// <returns>True if the server was added to the list of servers, false otherwise.</returns>
        [Obsolete("This method is deprecated, please use AddServer(bool, Collection<string>) instead.")]
        public static bool AddServer(Collection<string> addressAlternatives)
        {
            return AddServer(false, addressAlternatives);
        }

        /// <summary>
        /// Adds the specified server to a global list of servers to apply when creating new login settings and user contexts.<br />
        /// This will not add the specified server to existing logins or user contexts.<br />
        /// If any servers are added at the login settings level or user context level they will override (not replace) the servers
        /// added globally wiuth this function<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">Uri to the Recording Server to connect to</param>
        public static void AddServer(bool secureOnly, Uri uri)
        {
            uri = EnsureUriSchemeValid(uri);
            //Added to permit the server to be invalidated and force a reload of the configuration during start of the client app
            foreach (Server server in _allServers)
            {
                if (uri.Equals(server.Uri))
                {
                    return; // Don't add the server again (ie. duplicate code)
                }

                if (uri.DnsSafeHost == server.Uri.DnsSafeHost && uri.Port == server.Uri.Port)
                {
                    return; // Don't add the server again (ie. The URL may be diferent between login to the management server and the link from the management server)
                }
            }

            _allServers.Add(new Server(secureOnly, uri));
            // Log sometime if servers are added AFTER users are added so there is a potential that all servers will NOT be loaded in a login because of this
            if (_allUserContexts.Count > 0)
            {
                EnvironmentManager.Instance.Log(true, "MultiUserEnvironment.AddServer", "Servers added after users will not be added to those users", null);
            }

            ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;
        }

        /// <summary>
        /// Adds the server or the server of the server to a global list of servers to apply when creating new login settings and user contexts.<br />
        /// This will not add the specified server to existing logins or user contexts.<br />
        /// If any servers are added at the login settings level or user context level they will override (not replace) the servers
        /// added globally wiuth this function.<br />
        /// If the server was added to the list of servers the function will return true; otherwise it returns false.
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="addressAlternatives"></param>
        /// <returns>True if the server was added to the list of servers, false otherwise.</returns>
        public static bool AddServer(bool secureOnly, Collection<string> addressAlternatives)
        {
            // Returns false for an empty list. The list is also indexed at [0] below, which relies
            // on this check.
            if (addressAlternatives.Count == 0) return false;

            List<string> distinctAddressAlternatives = new List<string>();
            foreach (string aa in addressAlternatives)
            {
                if (!distinctAddressAlternatives.Contains(aa))
                    distinctAddressAlternatives.Add(aa);
            }
            // Requires an initialized environment, because this reads the credential cache of the
            // configuration's UserContext. Probing uses the de-duplicated list.
            string bestAddress = ParallelHandler.FindBestAddress(secureOnly, distinctAddressAlternatives, ((SDKConfiguration)Configuration.Instance).UserContext.CredentialCache);
            if (bestAddress == null)
            {
                // If no address answers, the first original alternative is still added, but the
                // method returns false to report that nothing was confirmed reachable.
                bestAddress = addressAlternatives[0];

                AddServer(secureOnly, UrlUtil.BuildUri(bestAddress));
                ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;
                return false;
            }

            AddServer(secureOnly, UrlUtil.BuildUri(bestAddress));
            ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;
            return true;
        }

        /// <summary>
        /// Removes all servers added to the global list of servers to use when doing logins.<br />
        /// This will not add or remove any servers to existing user contexts.<br />
        /// This is called when the MultiUserEnvironment UnInitialize method is called
        /// </summary>
        public static void RemoveAllServers()
        {
            if (EnvironmentManager.Instance == null)
            {
                return;
            }

            // Each context is emptied but stays in _allUserContexts, so UnInitialize leaves the
            // list populated.
            foreach (UserContext uc in _allUserContexts)
            {
                ((SDKConfiguration)uc.Configuration).RemoveAllServers();
                ((SDKConfiguration)uc.Configuration).UnsubscribeToServerOfflineCacheChanged();
                uc.Clear();
                _queryChangesInstance.InvalidateData(uc);
            }

            ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = false;
            _allServers.Clear();
            if (_queryChangesInstance != null)
            {
                // StopQuery(false) here, while UnInitialize passes true for its final stop.
                _queryChangesInstance.StopQuery(false);
            }
            ServerTypeCache.RemoveAllServers();
            Login.LoginSettingsCache.Clear();
            ServerOfflineCache.Clear();
        }

        /// <summary>
        /// Creates a user context object and adds login settings and servers to the user context object.<br />
        /// The servers are either added from the servers added to the MultiUserEnvironment, or if no servers are added
        /// there then the servers are calculated from the users access to the management serverThis is the standard login logic.
        /// </summary>
        /// <param name="username">Username for a valid user on the system</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <returns></returns>
        public static UserContext CreateUserContext(string username, string password, bool usingAd)
        {
            if (!usingAd && username.Contains('\\'))
            {
                throw new InvalidParameterDRARIVELException("Cannot use username with a domain as a basic user.");
            }

            UserContext uc = new UserContext
            {
                CredentialCache = new CredentialCache()
            };
            uc.Configuration = new Platform.SDKConfiguration(uc, true);
            uc.LogClient = LogClientFactory?.GetLogByContext(uc);

            if (usingAd)
            {
                // Negotiate credentials are built against _masterUri. This path needs an earlier
                // InitializeUsingUserContext to have set it.
                NetworkCredential nc = Login.Util.BuildNetworkCredential(_masterUri, username, password, "Negotiate");

                // !usingAd is always false here because this branch only runs when usingAd is
                // true.
                List<SiteInfo> sites = new SiteInfoManager().FindSiteUriForUser(_masterUri, !usingAd, nc, uc, _masterSecureOnly,
                    out bool invalidCredentials);
                if (invalidCredentials)
                {
                    // If we try to find subsites and we are not allowed to we send a InvalidCredentialDRARIVELException
                    uc.Clear();
                    throw new VideoOS.Platform.InvalidCredentialsDRARIVELException(_masterUri.DnsSafeHost);
                }

                RemoveDuplicateServers(sites);

                // sites[0] is assumed to be the master site. An empty site list throws
                // ArgumentOutOfRangeException here.
                sites = _masterOnly ? new List<SiteInfo>() { sites[0] } : sites;
                TryAddLoginSettingsForEachSite(sites, uc, nc);
            }
            else
            {
                // With no global servers the master becomes the only server. This adds it to the
                // shared static list, so later contexts see it too.
                if (_allServers.Count == 0)
                {
                    _allServers.Add(new Server(_masterSecureOnly, _masterUri));
                }
                foreach (Server server in _allServers)
                {
                    // Every server gets the same username and password under Basic. There is no
                    // per-site discovery on this path.
                    NetworkCredential nc = new NetworkCredential(username, password);
                    uc.CredentialCache.Add(server.Uri, "Basic", nc);
                    Login.LoginSettings ls = new Login.LoginSettings(server.Uri, uc.CredentialCache, Guid.Empty, server.Uri.DnsSafeHost, server.SecureOnly);
                    ServerTypeCache.Fill(ls);
                    uc.AddLoginSettings(ls);
                }
            }

            ((SDKConfiguration)uc.Configuration).AddConfiguration(uc.LoginSettings, true);
            _allUserContexts.Add(uc);
            _queryChangesInstance.AddUserContext(uc);
            return uc;
        }


        /// <summary>
        /// Creates a user context object and adds login settings and servers to the user context object.<br />
        /// The servers are either added from the servers added to the MultiUserEnvironment, or if no servers are added
        /// there then the servers are calculated from the users access to the management serverThis is the standard login logic.
        /// </summary>
        /// <param name="drarivelTokenCache">DRARIVEL OAuth token cache.</param>
        /// <param name="authenticationType">How the token should be used. Valid values are Basic, Negotiate and External</param>
        /// <returns>A login initialized UserContext.</returns>
        public static UserContext CreateUserContext(global::VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache, string authenticationType)
        {
            // Basic and Negotiate both discover sub-sites by ignoring master-only mode. External
            // skips site discovery and uses only the master.
            switch (authenticationType)
            {
                case "Basic":
                    return CreateUserContext(drarivelTokenCache, true);
                case "Negotiate":
                    return CreateUserContext(drarivelTokenCache, true);
                case "External":
                    return CreateUserContext(drarivelTokenCache, false);
                default:
                    // Lists the names of the Login.AuthenticationType enum in the error. These are
                    // the enum's names, not the switch's string cases.
                    string types = string.Join(", ", Enum.GetNames(typeof(Login.AuthenticationType)));
                    throw new NotSupportedException("Authentication type " + authenticationType
                                                    + " is not supported. Supported authentication types: " + types + ".");
            }
        }

        /// <summary>
        /// Creates a user context object and adds login settings and servers to the user context object.<br />
        /// The servers are either added from the servers added to the MultiUserEnvironment, or if no servers are added
        /// there then the servers are calculated from the users access to the management serverThis is the standard login logic.
        /// </summary>
        /// <param name="drarivelTokenCache"></param>
        /// <param name="ignoreMasterOnly">If true, master only will be ignored and login settings for all sites are created.</param>
        /// <returns></returns>
        internal static UserContext CreateUserContext(global::VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache, bool ignoreMasterOnly)
        {
            if (drarivelTokenCache == null)
            {
                throw new ArgumentNullException(nameof(drarivelTokenCache));
            }

            if (EnvironmentManager.Instance == null)
            {
                throw new DRARIVELException("MultiUserEnvironment is not initialized");
            }

            UserContext uc = new UserContext
            {
                CredentialCache = null
            };
            uc.Configuration = new Platform.SDKConfiguration(uc, true);
            uc.LogClient = LogClientFactory?.GetLogByContext(uc);

            // GetMasterServer may add the master to the shared server list as a side effect.
            Server masterServer = GetMasterServer();
            Login.LoginSettings ls = new Login.LoginSettings(masterServer.Uri, drarivelTokenCache, Guid.Empty, masterServer.Uri.DnsSafeHost, masterServer.SecureOnly);
            ls.IdentityTokenCache = drarivelTokenCache;
            EnvironmentManager.Instance.Log(false, "CreateUserContext", String.Format("Setting IdentityToken = value for instance={0}", ls.InstanceGuid));
            ServerTypeCache.Fill(ls);
            uc.AddLoginSettings(ls);

            // A true ignoreMasterOnly runs site discovery; otherwise only the master login
            // setting is used.
            if (ignoreMasterOnly)
            {
                List<SiteInfo> sites = new SiteInfoManager()
                    .FindSiteUriWithOAuthToken(ls, uc, _masterSecureOnly, out bool invalidCredentials);
                if (invalidCredentials)
                {
                    // If we try to find subsites and we are not allowed to we send a InvalidCredentialDRARIVELException
                    uc.Clear();
                    throw new VideoOS.Platform.InvalidCredentialsDRARIVELException(_masterUri.DnsSafeHost);
                }

                RemoveDuplicateServers(sites);
                sites = _masterOnly ? new List<SiteInfo>() { sites[0] } : sites;
                TryAddLoginSettingsForEachSiteOAuth(sites, uc, drarivelTokenCache);
            }

            ((SDKConfiguration)uc.Configuration).AddConfiguration(uc.LoginSettings, ignoreMasterOnly || _masterOnly);
            _allUserContexts.Add(uc);
            _queryChangesInstance.AddUserContext(uc);
            return uc;
        }

        /// <summary>
        /// This method is deprecated, please use CreateUserContext(IDrarivelTokenCache, string) instead.
        /// </summary>
        /// <returns>A UserContext</returns>
        [Obsolete("This method is deprecated, please use CreateUserContext(IDrarivelTokenCache, string) instead.")]
        public static UserContext CreateUserContext(string clientId, IIdpTokens idpTokens)
        {
            return CreateUserContext(
                new VideoOS.Platform.Common.OAuth.DrarivelTokenCacheInternal(new Uri(GetMasterServer().Uri, "idp"), clientId, idpTokens));
        }

        /// <summary>
        /// This method is deprecated, please use CreateUserContext(IDrarivelTokenCache, string) instead.
        /// </summary>
        /// <returns>A UserContext</returns>
        [Obsolete("This method is deprecated, please use CreateUserContext(IDrarivelTokenCache, string) instead.")]
        public static UserContext CreateUserContext(global::VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache)
        {
            return CreateUserContext(drarivelTokenCache, true);
        }

        /// <summary>
        /// Builds the master entry from the static fields. It is added to _allServers only when
        /// that list is empty, so later Basic and Windows logins have at least one target.
        /// </summary>
        private static Server GetMasterServer()
        {
            // Use master server if none is in the list
            Server server = new Server(_masterSecureOnly, _masterUri);
            if (_allServers.Count == 0)
            {
                _allServers.Add(server);
            }
            return server;
        }


        /// <summary>
        /// Creates a user context object to be used for logged on user login.<br />
        /// It adds login settings and servers to the user context object.<br />
        /// The servers are either added from the servers added to the MultiUserEnvironment, or if no servers are added
        /// there then the servers are calculated from the users access to the management server.<br />
        /// If a server is added with previous credentials or previous configuration they will be removed.<br />
        /// Note that no username or password is supplied, only the windows login token of the user.<br />
        /// </summary>
        /// <returns></returns>
        public static UserContext CreateUserContext()
        {
            UserContext uc = new UserContext
            {
                CredentialCache = new CredentialCache()
            };
            uc.Configuration = new Platform.SDKConfiguration(uc, true);
            uc.LogClient = LogClientFactory?.GetLogByContext(uc);

            // Uses only the global servers. When _allServers is empty, the context has no login
            // settings.
            foreach (Server server in _allServers)
            {
                // Empty username and password with Negotiate mean the current Windows identity is
                // used.
                NetworkCredential nc = Login.Util.BuildNetworkCredential(server.Uri, "", "", "Negotiate");
                uc.CredentialCache.Add(server.Uri, "Negotiate", nc);
                uc.AddLoginSettings(new Login.LoginSettings(server.Uri, uc.CredentialCache, Guid.Empty, server.Uri.DnsSafeHost, server.SecureOnly));
            }

            ((SDKConfiguration)uc.Configuration).AddConfiguration(uc.LoginSettings, _masterOnly);
            _allUserContexts.Add(uc);
            _queryChangesInstance.AddUserContext(uc);
            return uc;
        }

        /// <summary>
        /// Creates a login settings object, adds it to a user context object and creates the corresponding server object
        /// in the configuration object. Only one server is used in this configuration (as opposed to the multiple servers
        /// in case of the management server login which is typically used in a multi-server installation).
        /// </summary>
        /// <param name="username">Username for a valid user on the single VMS Server</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="uri">URL to the server</param>
        /// <returns></returns>
        [Obsolete("This method is deprecated, please use CreateSingleServerUserContext(bool, string, string, bool, Uri) instead.")]
        public static UserContext CreateSingleServerUserContext(string username, string password, bool usingAd, Uri uri)
        {
            return CreateSingleServerUserContext(false, username, password, usingAd, uri);
        }

        /// <summary>
        /// Creates a login settings object, adds it to a user context object and creates the corresponding server object
        /// in the configuration object. Only one server is used in this configuration (as opposed to the multiple servers
        /// in case of the management server login which is typically used in a multi-server installation).
        /// </summary>
        /// <param name="username">Username for a valid user on the single VMS Server</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="uri">URL to the server</param>
        /// <param name="useQueryChanges">Whether or not to run background thread that listens to changes of the configuration on the given server</param>
        /// <returns></returns>
        [Obsolete("This method is deprecated, please use CreateSingleServerUserContext(bool, string, string, bool, Uri, bool) instead.")]
        public static UserContext CreateSingleServerUserContext(string username, string password, bool usingAd, Uri uri, bool useQueryChanges)
        {
            return CreateSingleServerUserContext(false, username, password, usingAd, uri, useQueryChanges);
        }

        /// <summary>
        /// Creates a login settings object, adds it to a user context object and creates the corresponding server object
        /// in the configuration object. Only one server is used in this configuration (as opposed to the multiple servers
        /// in case of the management server login which is typically used in a multi-server installation).
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="username">Username for a valid user on the single VMS Server</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="uri">URL to the server</param>
        /// <returns></returns>
        public static UserContext CreateSingleServerUserContext(bool secureOnly, string username, string password, bool usingAd, Uri uri)
        {
            return CreateSingleServerUserContext(secureOnly, username, password, usingAd, uri, true);
        }

        /// <summary>
        /// Creates a login settings object, adds it to a user context object and creates the corresponding server object
        /// in the configuration object. Only one server is used in this configuration (as opposed to the multiple servers
        /// in case of the management server login which is typically used in a multi-server installation).
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="username">Username for a valid user on the single VMS Server</param>
        /// <param name="password">Password for the supplied username</param>
        /// <param name="usingAd">Parameter indicating that the password is Domain Login password</param>
        /// <param name="uri">URL to the server</param>
        /// <param name="useQueryChanges">Whether or not to run background thread that listens to changes of the configuration on the given server</param>
        /// <returns></returns>
        public static UserContext CreateSingleServerUserContext(bool secureOnly, string username, string password, bool usingAd, Uri uri, bool useQueryChanges)
        {
            return CreateSingleServerUserContext(secureOnly, username, password, usingAd, uri, useQueryChanges, null);
        }

        /// <summary>
        /// As CreateSingleServerUserContext(bool, string, string, bool, Uri), for a server of the given type.
        /// </summary>
        public static UserContext CreateSingleServerUserContext(bool secureOnly, string username, string password, bool usingAd, Uri uri, string serverType)
        {
            return CreateSingleServerUserContext(secureOnly, username, password, usingAd, uri, true, serverType);
        }

        /// <summary>
        /// As CreateSingleServerUserContext(bool, string, string, bool, Uri, bool), for a server of the given
        /// type (the login settings' ServerType; null when unknown).
        /// </summary>
        public static UserContext CreateSingleServerUserContext(bool secureOnly, string username, string password, bool usingAd, Uri uri, bool useQueryChanges, string serverType)
        {
            UserContext uc = new UserContext
            {
                CredentialCache = new CredentialCache()
            };
            uc.Configuration = new Platform.SDKConfiguration(uc, true);
            uc.LogClient = LogClientFactory?.GetLogByContext(uc);

            uri = EnsureUriSchemeValid(uri);
            NetworkCredential nc;
            if (usingAd)
            {
                nc = Login.Util.BuildNetworkCredential(uri, username, password, "Negotiate");
                uc.CredentialCache.Add(uri, "Negotiate", nc);
            }
            else
            {
                nc = new NetworkCredential(username, password);
                uc.CredentialCache.Add(uri, "Basic", nc);
            }
            uc.AddLoginSettings(new Login.LoginSettings(uri, uc.CredentialCache, Guid.Empty, uri.DnsSafeHost, serverType, secureOnly));
            ((SDKConfiguration)uc.Configuration).AddConfiguration(uc.LoginSettings, _masterOnly);
            ((ISDKEnvironmentManager)EnvironmentManager.Instance).ApploggedState = true;

            _allUserContexts.Add(uc);
            // A false value leaves the context out of the change-query thread, so its
            // configuration is not refreshed automatically. It is still tracked in
            // _allUserContexts.
            if (useQueryChanges)
            {
                _queryChangesInstance.AddUserContext(uc);
            }
            return uc;
        }

        /// <summary>
        /// Login the user context to all servers.<br />
        /// This will create the configuration objects in the user context and register for change events.
        /// </summary>
        /// <param name="userContext">User context</param>
        public static void LoginUserContext(UserContext userContext)
        {
            LoginUserContext(userContext, "");
        }

        /// <summary>
        /// Login the user context to all servers.<br />
        /// This will create the configuration objects in the user context and register for change events.
        /// </summary>
        /// <param name="userContext">User context</param>
        /// <param name="clientType">Overriding the client type reported to the servers.<br />
        /// This value will be reported in the login session on the servers but is only of informational nature.</param>
        public static void LoginUserContext(UserContext userContext, string clientType)
        {
            // A null client type is stored as an empty string.
            userContext.ClientType = clientType ?? "";

            ((SDKConfiguration)userContext.Configuration).SubscribeToServerOfflineCacheChanged();

            // Change polling starts only after at least one successful login. On failure, any
            // DRARIVELException is rethrown unchanged and other errors are wrapped.
            if (ParallelHandler.PopulateUserContext(userContext, out Exception error))
            {
                _queryChangesInstance.StartQuery(true);
            }
            else
            {
                if (error is DRARIVELException)
                {
                    throw error;
                }
                else
                {
                    throw new DRARIVELException("Not logged in to any servers", error);
                }
            }
        }

        /// <summary>
        /// Login the user context to its servers, reporting the result instead of throwing.
        /// </summary>
        /// <param name="userContext">User context</param>
        /// <param name="autoReconnect">Log in again after a lost connection.</param>
        /// <param name="autoLoadConfiguration">Load the configuration after login.</param>
        /// <returns>True when at least one server accepted the login.</returns>
        public static bool LoginUserContext(UserContext userContext, bool autoReconnect, bool autoLoadConfiguration)
        {
            ((SDKConfiguration)userContext.Configuration).SubscribeToServerOfflineCacheChanged();
            if (!ParallelHandler.TryLoginUserContext(userContext, out _, autoReconnect, autoLoadConfiguration))
            {
                return false;
            }
            _queryChangesInstance.StartQuery(true);
            return true;
        }

        /// <summary>
        /// Starts or stops listening to configuration changes of the user context's servers.
        /// </summary>
        public static void SetQueryChangeEnabled(UserContext userContext, bool enabled)
        {
            if (enabled)
            {
                _queryChangesInstance.AddUserContext(userContext);
            }
            else
            {
                _queryChangesInstance.RemoveUserContext(userContext);
            }
        }

        /// <summary>
        /// Checks if the user context is logged in
        /// </summary>
        /// <param name="userContext"></param>
        /// <param name="serverUri"></param>
        /// <returns>True if logged in, false otherwise</returns>
        public static bool IsLoggedIn(UserContext userContext, Uri serverUri)
        {
            var uri = EnsureUriSchemeValid(serverUri);
            return ((SDKConfiguration)userContext.Configuration).IsLoggedIn(uri);
        }

        /// <summary>
        /// Reloads the configuration for a server of the user context to pick up changes made to the server's configuration.<br />
        /// This is called automatically for all servers in all user contexts when configuration changes are detected by the
        /// QueryConfigurationChanges thread.<br />
        /// OBS! Calling this will cause an reset for the entire user context.
        /// </summary>
        /// <param name="userContext">User context</param>
        /// <param name="serverFQID">Server FQID for the server to reload configuration from. Take value from ServerId property.</param>
        public static void ReloadConfiguration(UserContext userContext, FQID serverFQID)
        {
            ((ISDKConfiguration)userContext.Configuration).RefreshServer(serverFQID);
        }

        /// <summary>
        /// Logs out from a server from the user context.<br />
        /// The user context will remove the configuration object and stop listening to changes on that server.
        /// </summary>
        /// <param name="userContext">User context</param>
        public static void Logout(UserContext userContext, Uri serverUri)
        {
            var uri = EnsureUriSchemeValid(serverUri);
            ((ISDKConfiguration)userContext.Configuration).Logout(uri);

            ((SDKConfiguration)userContext.Configuration).UnsubscribeToServerOfflineCacheChanged_IfNotLoggedInToAnyServer();
        }

        /// <summary>
        /// Logs out from a server from the user context.<br />
        /// The user context will remove the configuration object and stop listening to changes on that server.
        /// </summary>
        /// <param name="userContext">User context</param>
        public static void Logout(UserContext userContext)
        {
            ((ISDKConfiguration)userContext.Configuration).LogoutAllServers();
            ((SDKConfiguration)userContext.Configuration).UnsubscribeToServerOfflineCacheChanged();
        }

        /// <summary>
        /// Check if there is a web service connection to the server.
        /// </summary>
        /// <param name="userContext">User context</param>
        /// <param name="uri">Address to the server to check the connection for</param>
        public static bool IsServerConnected(UserContext userContext, Uri uri)
        {
            ISDKConfiguration config = (ISDKConfiguration)userContext.Configuration;
            // Tries the normalized URI first, then the URI exactly as given, because the
            // connection may have been registered under either form.
            return config.CheckServerConnection(EnsureUriSchemeValid(uri)) || config.CheckServerConnection(uri);
        }


        /// <summary>
        /// Loads the configuration of just the management server using the supplied login credentials.<br />
        /// This method is useful if only the management server configuration is needed, for instance to browse cameras to add to a
        /// storage setup on a recording server.<br />
        /// This creates a fully logged in connection to the management server with any login credentials that have access to it.<br />
        /// </summary>
        /// <param name="uri">URL to the server</param>
        /// <param name="credentialCache">Login credential objects for windows login (basic login not supported)</param>
        /// <returns>Site item with sub items populated</returns>
        [Obsolete("Deprecated, please use LoadSiteItem(bool, Uri, CredentialCache) instead")]
        public static Item LoadSiteItem(Uri uri, CredentialCache credentialCache)
        {
            return LoadSiteItem(false, uri, credentialCache);
        }

        /// <summary>
        /// Loads the configuration of just the management server using the supplied login credentials.<br />
        /// This method is useful if only the management server configuration is needed, for instance to browse cameras to add to a
        /// storage setup on a recording server.<br />
        /// This creates a fully logged in connection to the management server with any login credentials that have access to it.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">URL to the server</param>
        /// <param name="credentialCache">Login credential objects for windows login (basic login not supported)</param>
        /// <returns>Site item with sub items populated</returns>
        public static Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache)
        {
            uri = EnsureUriSchemeValid(uri);
            return _siteUtil.LoadSiteItem(secureOnly, uri, credentialCache);
        }

        /// <summary>
        /// Loads the configuration of just the management server using the supplied login credentials via
        /// the user context.<br />
        /// This method is useful if only the management server configuration is needed, for instance to browse cameras to add to a
        /// storage setup on a recording server or change the admin tree or state.<br />
        /// This creates a fully logged in connection to the management server with any login credentials that have access to it.<br />
        /// </summary>
        /// <param name="secureOnly">Force exclusive https connection over any secure channel</param>
        /// <param name="uri">URL to the server</param>
        /// <param name="userContext">User context</param>
        /// <returns>Site item with sub items populated</returns>
        public static Item LoadSiteItem(bool secureOnly, Uri uri, UserContext userContext)
        {
            // A null context is logged and returns null instead of throwing.
            if (userContext == null)
            {
                EnvironmentManager.Instance.Log(false, "MultiEnvironment.LoadSiteItem(bool, Uri, UserContext)", "UserContext must not be null");
                return null;
            }
            return _siteUtil.LoadSiteItem(secureOnly, uri, userContext);
        }

        /// <summary>
        /// This method is deprecated, this method just delegates to the new method which now unconditionally ignores server type.
        /// </summary>
        [Obsolete("Deprecated, please use LoadSiteItem(bool, Uri, CredentialCache, String) instead")]
        public static Item LoadSiteItem(Uri uri, CredentialCache credentialCache, string serverType)
        {
            return LoadSiteItem(false, uri, credentialCache, serverType);
        }

        /// <summary>
        /// This method is deprecated, this method just delegates to the new method which now unconditionally ignores server type.
        /// </summary>
        public static Item LoadSiteItem(bool secureOnly, Uri uri, CredentialCache credentialCache, string serverType)
        {
            uri = EnsureUriSchemeValid(uri);
            return _siteUtil.LoadSiteItem(secureOnly, uri, credentialCache, serverType);
        }

        /// <summary>
        /// Removes references to the user context from all login settings, configuration and the QueryConfigurationChanges thread.
        /// This is called when the user context object is disposed.
        /// </summary>
        public static void RemoveUserContext(UserContext userContext)
        {
            // Clears the configuration's back-reference inside the loop, which is repeated for
            // every login setting.
            foreach (Login.LoginSettings ls in userContext.LoginSettings)
            {
                ((SDKConfiguration)userContext.Configuration).Logout(ls.Uri);
                ((SDKConfiguration)userContext.Configuration).UserContext = null;
            }

            ((SDKConfiguration)userContext.Configuration).UnsubscribeToServerOfflineCacheChanged();

            userContext.Clear();
            if (userContext.Configuration != null)
            {
                userContext.Configuration.Logoff();
            }
            userContext.Configuration = null;
            userContext.LogClient?.Close();
            userContext.LogClient = null;
            if (_allUserContexts.Contains(userContext))
            {
                _allUserContexts.Remove(userContext);
            }
            _queryChangesInstance.RemoveUserContext(userContext);

            // The shared query thread stops only when no context is left to poll.
            if (_queryChangesInstance.UserContextCount == 0)
            {
                _queryChangesInstance.StopQuery(true);
            }
        }

        private static Uri EnsureUriSchemeValid(Uri uri)
        {
            // Check if the uri is consider valid. Only respects "file", "http" and "https".
            if (uri.Scheme != Uri.UriSchemeFile && uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                uri = new UriBuilder("http://" + uri.OriginalString).Uri;
                // Needs EnvironmentManager.Instance to be set, or the logging throws before the
                // rewritten URI is returned.
                EnvironmentManager.Instance.Log(false, "MultiUserEnvironment", "Unsupported scheme found: " + uri.Scheme + " Uri changed to: " + uri);
            }
            return uri;
        }

        /// <summary>
        /// Compares scheme and port, then compares resolved IP addresses. Two URIs match when any
        /// resolved address of one equals any resolved address of the other.
        /// </summary>
        private static bool AreUrisSameAddress(Uri first, Uri second)
        {
            // Check if schemes are the same
            if (first.Scheme != second.Scheme)
            {
                return false;
            }

            // Check if ports are the same
            if (first.IsDefaultPort != second.IsDefaultPort && first.Port != second.Port)
            {
                return false;
            }

            var hosts1 = Dns.GetHostAddresses(first.Host);
            var hosts2 = Dns.GetHostAddresses(second.Host);

            // Do special handling of "localhost"
            foreach (var host1 in hosts1)
            {
                // A loopback address is rewritten to the machine name and the comparison is run
                // again. This lets "localhost" match the host's own name or its LAN addresses.
                if (IPAddress.IsLoopback(host1))
                {
                    // The recursion ends because the machine name is expected to resolve to
                    // non-loopback addresses. If the machine name itself resolves to loopback,
                    // this keeps recursing.
                    return AreUrisSameAddress(first.IsDefaultPort ? new UriBuilder(first.Scheme, System.Environment.MachineName).Uri : new UriBuilder(first.Scheme, System.Environment.MachineName, first.Port).Uri, second);
                }
            }

            // Do special handling of "localhost"
            foreach (var host2 in hosts2)
            {
                if (IPAddress.IsLoopback(host2))
                {
                    return AreUrisSameAddress(second.IsDefaultPort ? new UriBuilder(second.Scheme, System.Environment.MachineName).Uri : new UriBuilder(second.Scheme, System.Environment.MachineName, second.Port).Uri, first);
                }
            }

            foreach (var host1 in hosts1)
            {
                foreach (var host2 in hosts2)
                {
                    if (host1.Equals(host2))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Folds the global server list into the discovered sites so that no server is logged in to
        /// twice. A global server that matches any address of a site is dropped, and every server
        /// left over is appended as a new one-address site. The list passed in is changed in place.
        /// </summary>
        private static void RemoveDuplicateServers(List<SiteInfo> sites)
        {
            // Works on a copy because matches are removed while scanning, and the static list must
            // keep every server for later user contexts.
            List<Server> servers = new List<Server>(_allServers);  // Create a working duplicate we can remove duplicates from to avoid duplicate logins

            foreach (var site in sites)
            {
                List<string> addresses = site.AddressCollection.Select(x => x.Url).ToList();
                try
                {
                    foreach (string address in addresses)
                    {
                        // UriBuilder throws on an address it cannot parse. The catch below then
                        // ends matching for the rest of this site's addresses.
                        Uri siteUri = (new UriBuilder(address)).Uri;
                        // remove any used on this site from the set of servers to add
                        foreach (Server server in servers)
                        {
                            // Each match removes from the list being iterated and then breaks at
                            // once, because continuing the foreach after a Remove would throw on
                            // the changed collection.
                            if (server.Uri.Equals(siteUri)) // Just match against the URI if it is the same
                            {
                                // duplicate, remove and continue iteration on ienmerator
                                servers.Remove(server);
                                break;
                            }
                            // Did we connect to a URI with no fully qualified domain name and then connect the site again with a FQDN? Are the hosts similar?
                            if (server.Uri.Host.IndexOf('.') < 0 && siteUri.Host.StartsWith(server.Uri.Host, StringComparison.OrdinalIgnoreCase))
                            {
                                // similar due to heuristic, remove and continue iteration on ienmerator
                                // This is to improve performance and avoid duplicate login processing to the same server
                                servers.Remove(server);
                                break;
                            }

                            // This resolves both hosts through DNS, which can be slow or can
                            // throw. Such an error ends matching for this site and is swallowed by
                            // the catch below.
                            if (AreUrisSameAddress(server.Uri, siteUri))
                            {
                                // The host resolved to the same ip address
                                servers.Remove(server);
                                break;
                            }

                        }
                    }
                }
                catch (Exception) { }    // Just ignore no more duplicates - the primary address is used

                // In master-only mode only the first site, the master, is matched against. The
                // caller also keeps just sites[0], so checking later sites would be wasted work.
                if (_masterOnly)
                {
                    break;
                }
            }

            // Servers added globally that match no site address would otherwise be lost. They are
            // appended after the discovered sites, so sites[0] stays the master site.
            foreach (Server server in servers)  // Add any servers next (NOT masterUri now) not matched with a login agains the master login
            {
                SiteInfo site = new SiteInfo();
                site.AddressCollection.Add(new Address(server.Uri.ToString(), "Server"));
                sites.Add(site);    // Add to the login settings some new SiteInfos of the leftover servers
            }

        }

        /// <summary>
        /// Looks up the best address for every site in parallel, then waits for all of them and
        /// builds one login setting per site using the Negotiate credential.
        /// </summary>
        private static void TryAddLoginSettingsForEachSite(List<SiteInfo> mfaSites, UserContext userContext, NetworkCredential nc)
        {
            var siteTaskInfos = new Dictionary<Guid, SiteTaskInfo>();

            foreach (var site in mfaSites)
            {
                HashSet<string> addresses = site.AddressCollection.Select(x => x.Url).ToHashSet<string>();

                try
                {
                    foreach (string address in addresses)
                    {
                        // Add the network credentials here so we do not have to realod the CredentialCache.
                        userContext.CredentialCache.Add(new UriBuilder(address).Uri, "Negotiate", nc);
                    }
                    
                    var secureOnlyFlagForSubSite = SiteUtil.GetSecureOnlyFlagForSubSite(_masterSecureOnly, site.ServerVersion);
                    // The server type always comes from the master URI, not from the site, so
                    // every sub-site inherits the master's server type.
                    var serverType = ServerTypeCache.GetServerType(_masterUri);

                    var findBestAddressTask = FindBestAddressForSiteAsync(addresses.ToList(), secureOnlyFlagForSubSite, userContext.CredentialCache, serverType);

                    siteTaskInfos.Add(site.Id, new SiteTaskInfo
                    {
                        SecureOnly = secureOnlyFlagForSubSite,
                        ServerType = serverType,
                        FindBestAddressTask = findBestAddressTask
                    });
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "FindBestAddressForEachSite", $"Unable to use a site: {site.Name}. Error message: {ex.Message}");
                }
            }
            // This blocks the calling thread until every probe finishes. A site whose setup threw
            // has no entry in the dictionary and is not waited for.
            Task.WhenAll(siteTaskInfos.Values.Select(x => x.FindBestAddressTask)).Wait();

            // Just add all login settings
            foreach (var site in mfaSites)
            {
                try
                {
                    // A site missing from siteTaskInfos throws KeyNotFoundException here. The
                    // catch logs it and skips the site, so one bad site does not stop the others.
                    var url = UrlUtil.BuildUri(siteTaskInfos[site.Id].FindBestAddressTask.Result);

                    Login.LoginSettings ls = new Login.LoginSettings(url, userContext.CredentialCache, Guid.Empty, url.DnsSafeHost, siteTaskInfos[site.Id].SecureOnly)
                    {
                        ServerType = siteTaskInfos[site.Id].ServerType
                    };
                    ServerTypeCache.Fill(ls);
                    userContext.AddLoginSettings(ls);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "FindBestAddressForEachSite", $"Unable to add login settings for a site: {site.Name}. Error message: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Returns the only address without probing. Otherwise it returns the probed winner, or the
        /// first address when no winner is found. It returns null only if probing throws.
        /// </summary>
        private static async Task<string> FindBestAddressForSiteAsync(List<string> addressAlternatives, bool secureOnly, CredentialCache credentialCache, string serverType)
        {
            string foundAddress = null;
            try
            {
                if (addressAlternatives.Count == 1)
                {
                    return addressAlternatives[0];
                }

                // The probe runs on a pool thread so the parallel site lookups do not block each
                // other. ConfigureAwait(false) keeps the later blocking Wait from deadlocking on a
                // captured context.
                foundAddress = await Task.Run(() => ParallelHandler.FindBestAddress(secureOnly, addressAlternatives, credentialCache, out _, serverType)).ConfigureAwait(false);

                if (foundAddress == null)
                {
                    foundAddress = addressAlternatives[0];
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "FindBestAddressForSiteAsync", $"Unable to find best address from addresses: {string.Join(", ", addressAlternatives)}. Error: {ex.Message}");
            }

            return foundAddress;
        }

        /// <summary>
        /// The token-based version of the per-site setup. Each site gets a child token cache rooted
        /// at the site's own "idp" endpoint, derived from the master's cache.
        /// </summary>
        private static void TryAddLoginSettingsForEachSiteOAuth(List<SiteInfo> mfaSites, UserContext userContext, global::VideoOS.Platform.OAuth.IDrarivelTokenCache drarivelTokenCache)
        {
            var siteTaskInfos = new Dictionary<Guid, SiteTaskInfo>();
            foreach (var site in mfaSites)
            {
                HashSet<string> addresses = site.AddressCollection.Select(x => x.Url).ToHashSet<string>();

                try
                {
                    var secureOnlyFlagForSubSite = SiteUtil.GetSecureOnlyFlagForSubSite(_masterSecureOnly, site.ServerVersion);
                    var serverType = ServerTypeCache.GetServerType(_masterUri);

                    var findBestAddressTask = FindBestAddressForSiteAsyncOAuth(addresses.ToList(), secureOnlyFlagForSubSite);

                    siteTaskInfos.Add(site.Id, new SiteTaskInfo
                    {
                        SecureOnly = secureOnlyFlagForSubSite,
                        ServerType = serverType,
                        FindBestAddressTask = findBestAddressTask
                    });
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "TryAddLoginSettingsForEachSiteOAuth", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to use a site: {0}. Error message: {1}", site.Name, ex.Message));
                }
            }

            Task.WhenAll(siteTaskInfos.Values.Select(x => x.FindBestAddressTask)).Wait();

            // Just add all login settings
            foreach (var site in mfaSites)
            {
                try
                {
                    var url = UrlUtil.BuildUri(siteTaskInfos[site.Id].FindBestAddressTask.Result);

                    var childTokenCache = new VideoOS.Platform.Common.OAuth.DrarivelTokenCacheInternal(new Uri(url, "idp"), drarivelTokenCache);
                    Login.LoginSettings ls = new Login.LoginSettings(url, childTokenCache, Guid.Empty, url.DnsSafeHost,
                        siteTaskInfos[site.Id].SecureOnly)
                    {
                        ServerType = siteTaskInfos[site.Id].ServerType
                    };
                    ServerTypeCache.Fill(ls);
                    userContext.AddLoginSettings(ls);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "TryAddLoginSettingsForEachSiteOAuth", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to add login settings for a site: {0}. Error message: {1}", site.Name, ex.Message));
                }
            }
        }

        /// <summary>
        /// The per-site result carried between the parallel probe phase and the phase that creates
        /// login settings.
        /// </summary>
        private class SiteTaskInfo
        {
            public bool SecureOnly { get; set; }

            public string ServerType { get; set; }

            public Task<string> FindBestAddressTask { get; set; }
        }

        /// <summary>
        /// Probes https addresses first. Plain http is tried only when secureOnly is false. When
        /// nothing answers, the first address is returned, or null for an empty list.
        /// </summary>
        private static async Task<string> FindBestAddressForSiteAsyncOAuth(List<string> addressAlternatives, bool secureOnly)
        {
            try
            {
                if (addressAlternatives.Count == 1)
                {
                    return addressAlternatives[0];
                }

                // new Uri throws on a malformed address. The catch below then falls back to the
                // first address rather than probing the rest.
                var httpsAddresses = addressAlternatives.Select(a => new Uri(a)).Where(uri => uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)).ToList();
                var addressFoundSecure = await Task.Run(() => ParallelHandler.FindBestAddressOAuth(httpsAddresses, secureOnly)).ConfigureAwait(false);

                if (addressFoundSecure != null)
                {
                    return addressFoundSecure;
                }

                if (!secureOnly)
                {
                    var httpAddreses = addressAlternatives.Select(a => new Uri(a)).Where(uri => uri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)).ToList();
                    var addressFoundInsecure = await Task.Run(() => ParallelHandler.FindBestAddressOAuth(httpAddreses, secureOnly)).ConfigureAwait(false);

                    if (addressFoundInsecure != null)
                    {
                        return addressFoundInsecure;
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "FindBestAddressForSiteAsyncOAuth", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to find best address from addresses: {0}. Error: {1}", string.Join(", ", addressAlternatives), ex.Message));
            }

            // This is reached after a failed probe or an exception. An empty list returns null,
            // which makes BuildUri fail later so that site is skipped.
            if (addressAlternatives.Count == 0)
            {
                return null;
            }
            return addressAlternatives[0];
        }
    }
}
