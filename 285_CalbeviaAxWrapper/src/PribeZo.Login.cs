using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UserContext = VideoOS.Platform.UserContext;
using Configuration = VideoOS.Platform.Configuration;
using FQID = VideoOS.Platform.FQID;
using ItemHierarchy = VideoOS.Platform.ItemHierarchy;
using FolderType = VideoOS.Platform.FolderType;
using HasChildren = VideoOS.Platform.HasChildren;
using HasRelated = VideoOS.Platform.HasRelated;
using Item = VideoOS.Platform.Item;
using Kind = VideoOS.Platform.Kind;
using ServerId = VideoOS.Platform.ServerId;
using SDKEnvironmentManager = VideoOS.Platform.SDK.Platform.SDKEnvironmentManager;
using SDKConfiguration = VideoOS.Platform.SDK.Platform.SDKConfiguration;
using Message = VideoOS.Platform.Messaging.Message;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using EnvironmentSDK = VideoOS.Platform.SDK.Environment;
using Login = VideoOS.Platform.Login;
using LoginSettings = VideoOS.Platform.Login.LoginSettings;
using Config = VideoOS.Platform.SDK.Config;
using ServerTypes = VideoOS.Platform.SDK.Config.ServerTypes;
using ISystemInfo = VideoOS.Platform.SDK.Config.ISystemInfo;
using SystemInfo = VideoOS.Platform.SDK.Config.SystemInfo;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json.Linq;
using SM = System.ServiceModel;
using SR = System.Runtime;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper
{
    internal static partial class PribeZo
    {
        /// <summary>
        /// Guards every static field below; the login, logout, lookup and Initialize paths all take
        /// it, and it is reentrant on the same thread.
        /// </summary>
        private static readonly object _staticLock = new object();
        /// <summary>
        /// Keys are opaque objects handed out by CreateLogin and compared by reference.
        /// </summary>
        private static Dictionary<object, LoginState> _logins = new Dictionary<Object, LoginState>();
        private static Boolean _initialized = false;
        private static Boolean _initializedMultiUser = false;
        /// <summary>
        /// Number of live logins per server Uri; the SDK AddServer/Login runs only on the 0-to-1
        /// step and RemoveServer only on the 1-to-0 step.
        /// </summary>
        private static Dictionary<Uri, int> _serverLoginCounts = new Dictionary<Uri, int>();

        private class LoginState
        {
            internal Models.ServerInfo ServerInfo;
            internal Uri ServerUri;
            internal UserContext UserContext;
        }

        /// <summary>
        /// Returns a new opaque key for each call, so two logins to the same server get two keys
        /// while sharing one SDK connection.
        /// </summary>
        internal static object CreateLogin(Models.ServerInfo serverInfo)
        {
            if (serverInfo == null)
                throw new ArgumentNullException("serverInfo");

            Log.WriteLine("{0}CreateLogin: Creating login for server: {1}", CLASS_LOGPREFIX, serverInfo.ToJson());

            object apiLoginKey = new object();
            var state = new LoginState() { ServerInfo = serverInfo, ServerUri = serverInfo.Uri };

            // Initialize, the SDK login and the registration run under one lock, so a concurrent
            // Logout can't remove the server mid-login. If the SDK login throws, no key is stored.
            lock (_staticLock)  // make sure we're not already trying to logout
            {
                // Initialize the SDK and EnvironmentManager if they haven't been initialized already.
                Initialize();

                // Add a server login settings to the global VideoOS Configuration/EnvironmentManager and perform login.
                LoginGlobalEnvironment(state);

                // Added only after a successful login, so a failed login leaves no key behind.
                _logins.Add(apiLoginKey, state);    // create a new API login state by key
            }

            return apiLoginKey;
        }

        /// <summary>
        /// A null key or an unknown key is a no-op, so calling this twice is harmless.
        /// </summary>
        internal static void Logout(object loginKey)
        {
            if (loginKey == null)
                return;

            LoginState state;
            if (!TryGetLoginState(loginKey, out state))
                return; // already logged out

            Log.WriteLine("{0}Logout: Starting logout: [ServerUri={1}, UserContext={2}, ServerInfo={3}]", CLASS_LOGPREFIX, state.ServerUri, state.UserContext, state.ServerInfo);

            // The key is removed under the lock before the count is decremented, so only one
            // thread logging out the same key decrements the count.
            lock (_staticLock)  // make sure we're not already trying to login
            {
                if (!_logins.Remove(loginKey))
                    return; // already logged out

                LogoutGlobalEnvironment(state);
            }
        }

        internal static UserContext GetApiUserContext(object loginKey)
        {
            return GetLoginState(loginKey).UserContext;
        }

        /// <summary>
        /// Reports the SDK's state for the shared server Uri, not this key's own login.
        /// </summary>
        internal static bool GetIsLoggedIn(object loginKey)
        {
            if (loginKey == null)
                return false;

            LoginState state;
            if (!TryGetLoginState(loginKey, out state) || state == null)
                return false;   // already logged out

            return EnvironmentSDK.IsLoggedIn(state.ServerUri);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that was logged out or never issued.
        /// </summary>
        private static LoginState GetLoginState(object loginKey)
        {
            if (loginKey == null)
                throw new ArgumentNullException("loginKey");

            lock (_staticLock)
            {
                return _logins[loginKey];
            }
        }

        /// <summary>
        /// Throws on a null key, which is why the callers check for null first.
        /// </summary>
        private static bool TryGetLoginState(object loginKey, out LoginState state)
        {
            if (loginKey == null)
                throw new ArgumentNullException("loginKey");

            lock (_staticLock)
            {
                return _logins.TryGetValue(loginKey, out state);
            }
        }

        /// <summary>
        /// The Uri from the built LoginSettings replaces the one from ServerInfo, because the
        /// counts are keyed by the Uri the SDK actually registered.
        /// </summary>
        private static void LoginGlobalEnvironment(LoginState state)
        {
            var serverInfo = state.ServerInfo;

            if (Log.Verbose)
                Log.WriteLine("{0}LoginGlobalEnvironment: Building login settings...", CLASS_LOGPREFIX);

            var envManager = EnvironmentManager;
            SDKConfiguration configuration = Configuration;

            LoginSettings loginSettings = BuildLoginSettings(serverInfo);
            var serverUri = loginSettings.Uri;
            state.ServerUri = serverUri;

            // A repeat login only bumps the count and reuses the existing SDK connection; the
            // credentials passed the second time are never sent.
            lock (_staticLock)
            {
                int count;
                if (_serverLoginCounts.TryGetValue(serverUri, out count))
				{
                    _serverLoginCounts[serverUri] = ++count;
				}
                else
                {
                    // Only add and login the server if it hasn't already been
                    // added and logged into by this AxWrapper launch/session.
                    if (Log.Verbose)
                        Log.WriteLine("{0}LoginGlobalEnvironment: Adding server: {1}", CLASS_LOGPREFIX, serverUri);

                    // Register the server with the VideoOS system.
                    EnvironmentSDK.AddServer(loginSettings);

                    if (Log.Verbose)
                        Log.WriteLine("{0}LoginGlobalEnvironment: Starting server login to: {1}", CLASS_LOGPREFIX, serverUri);

                    // Perform login against the server and send the current credentials.
                    EnvironmentSDK.Login(serverUri);
                    // The count is recorded only after Login returns, so an exception leaves no
                    // entry and the next attempt calls AddServer again.
                    _serverLoginCounts.Add(serverUri, 1);
                }
            }

            // Store the user context from the master system information.
            state.UserContext = GetUserContext(configuration);
        }

        /// <summary>
        /// Initializes the PribeZo EnvironmentManager, Configuration, UserContext, etc.
        /// </summary>
        public static void Initialize()
        {
            // Idempotent and reentrant: CreateLogin calls this while holding the same lock.
            lock (_staticLock)
            {
                if (_initialized)
                    return;

                Log.WriteLine("{0}Initializing Calbevia SDK...", CLASS_LOGPREFIX);
                var stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();

                // If any step throws, _initialized stays false and the next call retries the whole
                // sequence.
                try
                {
                    // Ensure the PRIBEZO is initialized and usable.
                    global::VideoOS.Platform.SDK.Environment.Initialize();
                    global::VideoOS.Platform.SDK.UI.Environment.Initialize();
                    global::VideoOS.Platform.SDK.Media.Environment.Initialize();
                    global::VideoOS.Platform.SDK.Export.Environment.Initialize();

                    // Update the environment settings:
                    var envManager = EnvironmentManager;
                    // Options are set after the Environment.Initialize calls and before any server
                    // is added, so they apply to every later login.
                    var envOptions = envManager.EnvironmentOptions;
                    envOptions["HardwareDecodingMode"] = "Auto";
                    envOptions["UsePing"] = "No";                       // Do not "ping" servers to determine whether they are online
                    envOptions["UseControlForMessaging"] = "No";        // Do not use VideoOs ActiveX for messaging

                    // Disable trace logging to a networked log server (the SDK's default is looking for a local log server on the "loopback" VideoOS endpoint).
                    envManager.TraceFunctionCalls = false;
                    envManager.TraceMessageCommunication = false;
                    envManager.TraceSendDetails = false;

                    // Finish: log the current environment
                    if (Log.Verbose)
                    {
                        Log.WriteLine("Calbevia SDK item kind id to name mappings: {0}", Kind.DefaultTypeToNameTable.ToJsonString(Formatting.Indented));
                        Log.WriteLine("Calbevia SDK item kind id to category mappings: {0}", Kind.DefaultTypeToCategoryTable.ToJsonString(Formatting.Indented));
                    }

                    // Set last, so the flag only turns true after all the settings above have been
                    // applied.
                    _initialized = true;
                }
                finally
                {
                    stopwatch.Stop();

                    Log.WriteLine("{0}Calbevia SDK initialization finished after {1}.", CLASS_LOGPREFIX, stopwatch.Elapsed);
                }
            }
        }

        /// <summary>
        /// A Uri that isn't in the counts, whether unknown or already cleared by LogoutAll, is
        /// silently ignored.
        /// </summary>
        private static void LogoutGlobalEnvironment(LoginState state)
        {
            var serverUri = state.ServerUri;

            if (Log.Verbose)
                Log.WriteLine("{0}LogoutGlobalEnvironment: Starting Logout on server: {1}", CLASS_LOGPREFIX, serverUri);

            lock (_staticLock)
            {
                int count;
                if (_serverLoginCounts.TryGetValue(serverUri, out count))
                {
                    // For example, with a count of 3 one logout leaves 2 and the server stays
                    // connected; only the last logout removes it.
                    if (count > 1)
                    {
                        _serverLoginCounts[serverUri] = --count;
                        return;
                    }

                    if (Log.Verbose)
                    {
                        var configuration = Configuration;
                        Log.WriteLine("{0}LogoutGlobalEnvironment: Current LoginSettingsList: {1}", CLASS_LOGPREFIX, ToJson(configuration.UserContext.LoginSettings));

                        Log.WriteLine("{0}LogoutGlobalEnvironment: Removing server: {1}", CLASS_LOGPREFIX, serverUri);
                    }

                    EnvironmentSDK.RemoveServer(serverUri);
                    _serverLoginCounts.Remove(serverUri);
                }
            }
        }

        /// <summary>
        /// Removes every count entry, so the next LoginGlobalEnvironment for a server calls
        /// AddServer and Login again.
        /// </summary>
        private static void LogoutAllGlobalEnvironment()
        {
            Log.WriteLine("{0}LogoutAllGlobalEnvironment: Starting logout from all servers...", CLASS_LOGPREFIX);

            lock (_staticLock)
            {
                if (Log.Verbose)
                {
                    SDKConfiguration configuration = Configuration;
                    Log.WriteLine("{0}LogoutAllGlobalEnvironment: Current LoginSettingsList: {1}", CLASS_LOGPREFIX, ToJson(configuration.UserContext.LoginSettings));

                    Log.WriteLine("{0}LogoutAllGlobalEnvironment: Disconnecting all current servers...", CLASS_LOGPREFIX);
                }

                // ToList copies the keys so the dictionary can be written to while they are
                // enumerated.
                foreach (var serverUri in _serverLoginCounts.Keys.ToList())
                {
                    _serverLoginCounts.Remove(serverUri);
                }

                EnvironmentSDK.RemoveAllServers();

                Log.WriteLine("{0}LogoutAllGlobalEnvironment: Logout from all servers complete.", CLASS_LOGPREFIX);
            }
        }

        #region PRIBEZO helper methods

        /// <summary>
        /// Performs a breadth-first iteration of all items that are reachable via the Item "tree".
        /// </summary>
        public static IEnumerable<Item> GetAllItems(Configuration config, ItemHierarchy hierarchy)
        {
            if (Log.Verbose)
                Log.WriteLine("{0}GetAllItems: Getting all SDK platform items: [Configuration.Server={1}, ItemHierarchy={2}]", CLASS_LOGPREFIX, config.ServerFQID.ToJsonString(Formatting.None), hierarchy.ToJsonString());

            // Prepare some data structures for traversing and tracking conflicts in the Item tree:
            var visitedSet = new HashSet<FQID>(Comparers.Fqid.Default);
            // A null top-level result is treated as an empty tree.
            var enqueued = new Queue<Item>(config.GetItems(hierarchy) ?? new List<Item>());

            // Process available items:
            while (enqueued.Count > 0)
            {
                var item = enqueued.Dequeue();
                if (item == null)
                    continue;   // just in case

                // The item graph can hold cycles through related items. Deduplicating on the full
                // FQID keeps the walk finite and yields each FQID only once.
                if (!visitedSet.Add(item.FQID)) // If we've already visited this FQID, skip it and check for more.
                    continue;

                yield return item;

                // Children and related items are both enqueued, so the walk covers a graph, not
                // just the tree; an SDK failure on one node skips only that node's neighbours.
                if (item.HasChildren != HasChildren.No)
                {
                    try
                    {
                        var children = item.GetChildren();
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                enqueued.Enqueue(child);
                            }
                        }
                    }
                    catch
                    {
                        // ignore invalid nulls just in case...
                    }
                }

                if (item.HasRelated == HasRelated.No)
                    continue;

                try
                {
                    var related = item.GetRelated();
                    if (related != null)
                    {
                        foreach (var relItem in related)
                        {
                            enqueued.Enqueue(relItem);
                        }
                    }
                }
                catch
                {
                    // ignore invalid nulls just in case...
                }
            }
        }

        /// <summary>
        /// Builds a set of all items reachable from the given hierarchy.
        /// </summary>
        public static ISet<Item> BuildAllItemsSet(Configuration config, ItemHierarchy hierarchy)
        {
            if (Log.Verbose)
                Log.WriteLine("{0}BuildAllItemsSet: Building items set...", CLASS_LOGPREFIX);

            // Items with equal FQIDs collapse into one entry; ItemSet's default comparer matches
            // the dedup rule in GetAllItems.
            var itemSet = new ItemSet();
            foreach (var item in GetAllItems(config, hierarchy))
            {
                itemSet.Add(item);
            }

            if (Log.Verbose)
            {
                Log.WriteLine("{0}BuildAllItemsSet: Added {1} items to set.", CLASS_LOGPREFIX, itemSet.Count);

                try
                {
                    Log.WriteLine("{0}BuildAllItemsSet:  items: {1}", CLASS_LOGPREFIX, itemSet.ToJsonString(Formatting.Indented));
                }
                catch
                {
                }
            }

            return itemSet;
        }

        /// <summary>
        /// Builds a map of all items reachable from the given hierarchy, keyed by object id.
        /// </summary>
        public static IDictionary<Guid, Item> BuildAllItemsMap(Configuration config, ItemHierarchy hierarchy = ItemHierarchy.SystemDefined)
        {
            if (Log.Verbose)
                Log.WriteLine("{0}BuildAllItemsMap: Building items dictionary...", CLASS_LOGPREFIX);

            // Keyed by ObjectId alone, so items from different servers that share an ObjectId
            // conflict here. The first one seen wins unless the rule below replaces it.
            var itemsDict = new Dictionary<Guid, Item>();
            foreach (var item in GetAllItems(config, hierarchy))
            {
                var itemId = item.FQID.ObjectId;

                // Check for and log error for repeated objectId item entries... can this even happen?
                if (itemsDict.ContainsKey(itemId))
                {
                    Item existingItem = itemsDict[itemId];
                    bool replace = false;

                    // On XPCORS or XPE servers the same ObjectId can be encountered more than once. A non-folder
                    // item from such a server replaces the existing entry when the server types of the two entries differ.
                    if (item.FQID.FolderType == FolderType.No)
                    {
                        var serverType = item.FQID.ServerId.ServerType;
                        if (serverType == "XPCORS" || serverType == "XPE")
                        {
                            // Check to see if it is a "local" item with the same Id as a existing "real" server item
                            if (existingItem.FQID.ServerId.ServerType != item.FQID.ServerId.ServerType)
                            {
                                replace = true;
                            }
                        }
                    }

                    // Compares by reference, so a separate instance with the same content is still
                    // logged as a conflict.
                    if (Log.Verbose && existingItem != item)
                        Log.WriteLine(CLASS_LOGPREFIX + "BuildAllItemsMap: Conflicting item [Replace={3}]:{0}Existing: {1}{0}New:      {2}", Environment.NewLine + "\t", existingItem.ToJsonString(Formatting.Indented), item.ToJsonString(Formatting.Indented), replace);

                    if (replace)
                        itemsDict[itemId] = item;

                    continue;
                }

                // Otherwise, we're adding a new entry:
                itemsDict[itemId] = item;
            }

            if (Log.Verbose)
            {
                Log.WriteLine("{0}BuildAllItemsMap: Added {1} items to dictionary.", CLASS_LOGPREFIX, itemsDict.Count);

                try
                {
                    Log.WriteLine("{0}BuildAllItemsMap:  items: {1}", CLASS_LOGPREFIX, itemsDict.ToJsonString(Formatting.Indented));
                }
                catch
                {
                }
            }

            return itemsDict;
        }

        /// <summary>
        /// Takes a collection of SDK items.
        /// </summary>
        public static IDictionary<Guid, Item> BuildItemMap(IEnumerable<Item> apiItems)
        {
            // The first item for each ObjectId wins. Throws on a null item or a null FQID.
            var itemsDict = new Dictionary<Guid, Item>();

            foreach (var item in apiItems)
            {
                var itemId = item.FQID.ObjectId;

                // Check for and log error for repeated objectId item entries... can this even happen?
                if (itemsDict.ContainsKey(itemId))
                {
                    if (Log.Verbose && itemsDict[itemId] != item)
                        Log.WriteLine(CLASS_LOGPREFIX + "BuildItemMap: Conflicting items:{0}Existing: {1}{0}New:      {2}", Environment.NewLine + "\t", itemsDict[itemId].ToJsonString(Formatting.None), item.ToJsonString(Formatting.None));

                    continue;
                }

                // Otherwise, we're adding a new entry:
                itemsDict[itemId] = item;
            }

            return itemsDict;
        }

        /// <summary>
        /// Builds a credentials cache for the PRIBEZO to use.
        /// </summary>
        public static CredentialCache BuildCredentialCache(Models.ServerInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            Uri uri = info.Uri;
            if (uri == null)
                throw new ArgumentException("Uri must not be null.", "info");

            // WindowsDefault passes empty username and password with Negotiate, so the current
            // process identity is used.
            CredentialCache cache;
            switch (info.AuthenticationMode)
            {
                case AuthenticationMode.Basic:
                    cache = Login.Util.BuildCredentialCache(uri, info.Username, info.Password, AuthType_Basic);
                    break;
                case AuthenticationMode.Windows:
                    cache = Login.Util.BuildCredentialCache(uri, info.Username, info.Password, AuthType_Windows);
                    break;
                case AuthenticationMode.WindowsDefault:
                    cache = Login.Util.BuildCredentialCache(uri, string.Empty, string.Empty, AuthType_Windows);
                    break;
                // A mode not handled above throws, so a new AuthenticationMode has to be added to
                // both this switch and BuildNetworkCredential.
                default:
                    throw new NotImplementedException(string.Format("Authentication mode \"{0}\" is not implemented.", info.AuthenticationMode));
            }

            return cache;
        }

        /// <summary>
        /// Builds a network credential for the PRIBEZO to use.
        /// </summary>
        public static NetworkCredential BuildNetworkCredential(Models.ServerInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            Uri uri = info.Uri;
            if (uri == null)
                throw new ArgumentException("Uri must not be null.", "info");

            NetworkCredential credential;
            switch (info.AuthenticationMode)
            {
                case AuthenticationMode.Basic:
                    credential = Login.Util.BuildNetworkCredential(uri, info.Username, info.Password, AuthType_Basic);
                    break;
                case AuthenticationMode.Windows:
                    credential = Login.Util.BuildNetworkCredential(uri, info.Username, info.Password, AuthType_Windows);
                    break;
                case AuthenticationMode.WindowsDefault:
                    credential = Login.Util.BuildNetworkCredential(uri, string.Empty, string.Empty, AuthType_Windows);
                    break;
                default:
                    throw new NotImplementedException(string.Format("Authentication mode \"{0}\" is not implemented.", info.AuthenticationMode));
            }

            return credential;
        }

        #endregion


        #region Internal Logins, Login Settings, Credentials, and Server Infos

        /// <summary>
        /// Builds SDK loginSettings necessary for connecting and authenticating with the VMS server.
        /// </summary>
        internal static LoginSettings BuildLoginSettings(Models.ServerInfo info)
        {
            // Throws NullReferenceException on a null info, unlike the other builders, which throw
            // ArgumentNullException.
            Uri uri = info.Uri;
            if (uri == null)
                throw new ArgumentException("Uri must not be null.", "info");

            CredentialCache cache = BuildCredentialCache(info);
            return BuildLoginSettings(uri, cache, info.ServerType);
        }

        /// <summary>
        /// Builds SDK loginSettings necessary for connecting and authenticating with the VMS server.
        /// </summary>
        /// <param name="uri">The URI for the Recording Server.</param>
        /// <param name="credentials">The authentication credentials for accessing the Recording Server.</param>
        internal static LoginSettings BuildLoginSettings(Uri uri, CredentialCache credentials, ServerType serverType)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            string serverIdType = GetServerIdType(serverType);
            return BuildLoginSettings(uri, credentials, serverIdType);
        }

        /// <summary>
        /// Builds SDK loginSettings necessary for connecting and authenticating with the VMS server.
        /// </summary>
        /// <param name="uri">The URI for the Recording Server.</param>
        /// <param name="credentials">The authentication credentials for accessing the Recording Server.</param>
        internal static LoginSettings BuildLoginSettings(Uri uri, CredentialCache credentials)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // Uses Guid.Empty as the id and the DNS-safe host as the name, with no server type.
            return new LoginSettings(uri, credentials, Guid.Empty, uri.DnsSafeHost, false);
        }

        /// <summary>
        /// Builds SDK loginSettings necessary for connecting and authenticating with the VMS server.
        /// </summary>
        /// <param name="uri">The URI for the Recording Server.</param>
        /// <param name="credentials">The authentication credentials for accessing the Recording Server.</param>
        internal static LoginSettings BuildLoginSettings(Uri uri, CredentialCache credentials, string serverType)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // ServerType is assigned again after construction, so the property holds the given
            // value whatever the constructor does with it.
            return new LoginSettings(uri, credentials, Guid.Empty, uri.DnsSafeHost, serverType, false)
            {
                ServerType = serverType,
            };
        }

        /// <summary>
        /// Attempts to return the internal MasterSystemInfo used by the SDK.
        /// </summary>
        internal static ISystemInfo GetMasterSystemInfo(UserContext userContext)
        {
            var configuration = userContext != null ? userContext.Configuration as SDKConfiguration : null;
            if (configuration != null)
                return GetMasterSystemInfo(configuration);

            return null;
        }

        /// <summary>
        /// Attempts to return the internal MasterSystemInfo used by the SDK.
        /// </summary>
        internal static ISystemInfo GetMasterSystemInfo(SDKConfiguration configuration)
        {
            // Reads a private SDK field by reflection. Returns null if the field is absent, and
            // the cast throws if it holds some other type.
            var masterInfoField = typeof(SDKConfiguration).GetField("_masterSystemInfo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField);
            if (masterInfoField == null)
                return null;

            return (ISystemInfo)masterInfoField.GetValue(configuration);
        }

        /// <summary>
        /// Each combination listed here must match exactly; any other flag combination,
        /// Enterprise|Management|Recorder for example, falls through to "XP".
        /// </summary>
        internal static string GetServerIdType(ServerType serverType)
        {
            string serverIdType;
            switch (serverType)
            {
                case ServerType.Corporate:   // Legacy Corporate server
                case ServerType.Corporate | ServerType.Management:   // Legacy Corporate server
                    serverIdType = "XPCO";
                    break;
                case ServerType.Corporate | ServerType.Recorder:   // Legacy Corporate server, embedded recording server
                    serverIdType = "XPCORS";
                    break;
                case ServerType.Enterprise:      // Enterprise management server only
                case ServerType.Enterprise | ServerType.Recorder:
                case ServerType.Enterprise | ServerType.Management:
                    serverIdType = "XPE";
                    break;
                default:
                    serverIdType = "XP";
                    break;
            }
            return serverIdType;
        }

        internal static Config.ServerTypes GetConfigServerType(ServerType serverType)
        {
            // 99 is the fallback returned for types not mapped below.
            var configServerType = (ServerTypes)99;
            switch (serverType)
            {
                case ServerType.Corporate:   // Legacy Corporate server
                case ServerType.Corporate | ServerType.Recorder:   // Legacy Corporate server, embedded recording server
                case ServerType.Corporate | ServerType.Management:   // Legacy Corporate server
                    configServerType = ServerTypes.CORPORATE;
                    break;
                case ServerType.Enterprise:      // Enterprise management server only
                case ServerType.Enterprise | ServerType.Recorder:
                case ServerType.Enterprise | ServerType.Management:
                    configServerType = ServerTypes.ENTERPRISE;
                    break;
                case ServerType.Syvenex:
                    configServerType = ServerTypes.SYVENEX;
                    break;
                case ServerType.Database:
                    configServerType = ServerTypes.DATABASE;
                    break;
                case ServerType.Mobile:
                    configServerType = ServerTypes.MOBILE;
                    break;
            }
            return configServerType;
        }

        internal static UserContext GetUserContext(SDKConfiguration configuration)
        {
            // Reads the UserContext from the SDK's current server FQID, not from a particular
            // login's state.
            UserContext context = configuration.ServerFQID.ServerId.UserContext;
            return context;
        }

        /// <summary>
        /// Forces the MasterServerType to be set in the SDK's internal state.
        /// </summary>
        internal static void SetMasterServerType(SDKConfiguration configuration, ServerType serverType)
        {
            var masterInfo = GetMasterSystemInfo(configuration);
            // Does nothing when reflection found no master info or it isn't a SystemInfo.
            if (masterInfo is SystemInfo)
            {
                var xpMasterInfo = (SystemInfo)masterInfo;
                Guid objId = xpMasterInfo.LoginSettings.Guid;
                ServerTypes xpServerType = GetConfigServerType(serverType);
                xpMasterInfo.UpdateServerId(objId);
            }
        }

        #endregion


        #region Configuration Items

        public static IEnumerable<Config.ICamera> GetCameraConfigs(Configuration config)
        {
            // The cast throws unless config is an SDKConfiguration.
            var sinfo = ((SDKConfiguration)config).FindSystemInfo(config.ServerFQID.ServerId, true);

            foreach (var camera in sinfo.Cameras)
            {
                yield return camera;
            }
        }

        public static IEnumerable<Config.Preset> GetPresetConfigs(Configuration config)
        {
            foreach (var camera in GetCameraConfigs(config))
            {
                foreach (var preset in camera.Presets)
                {
                    yield return preset;
                }
            }
        }

        #endregion

        #region VMSItems

        public static bool HasPtzHomePreset(Item camera)
        {
            string val;
            // Only the exact string "Yes" counts; a missing property or any other value means
            // there is no home preset.
            return camera.Properties.TryGetValue("PTZHome", out val) && val == "Yes";
        }

        public static bool IsCameraItem(Item item)
        {
            if (item == null || item.FQID == null)
                return false;
            return item.FQID.FolderType == FolderType.No && item.FQID.Kind == Kind.Camera;
        }

        public static bool IsPresetItem(Item item)
        {
            if (item == null || item.FQID == null)
                return false;
            return item.FQID.FolderType == FolderType.No && item.FQID.Kind == Kind.Preset;
        }

        /// <summary>
        /// XPCORS and XPCO count as corporate, XPE as enterprise; plain "XP" is neither. Throws if
        /// the ServerId is null.
        /// </summary>
        public static bool IsCorporateItem(Item item)
        {
            if (item == null || item.FQID == null)
                return false;
            string xpType = item.FQID.ServerId.ServerType;
            return xpType == "XPCORS" || xpType == "XPCO";
        }

        public static bool IsEnterpriseItem(Item item)
        {
            if (item == null || item.FQID == null)
                return false;
            string xpType = item.FQID.ServerId.ServerType;
            return xpType == "XPE";
        }

        #endregion

        #region JSON Serialization

        public static JArray ToJArray(IEnumerable<LoginSettings> logins)
        {
            if (logins == null)
                return null;

            var lses = new JArray();
            foreach (var login in logins)
            {
                lses.Add(ToJObject(login));
            }
            return lses;
        }

        /// <summary>
        /// Leaves the password and credentials out, so the output can be written to logs.
        /// </summary>
        public static JObject ToJObject(LoginSettings login)
        {
            if (login == null)
                return null;

            var ls = new JObject();
            // Assumes Newtonsoft's implicit conversions to JToken cover Uri, string and bool.
            ls["Uri"] = login.Uri;
            ls["Name"] = login.Name;
            ls["ServerType"] = login.ServerType;
            ls["UserName"] = login.UserName;
            ls["IsBasicUser"] = login.IsBasicUser;

            return ls;
        }

        public static string ToJson(Object value)
        {
            // ToJsonString comes from Calbevia.AxWrapper.Extensions; this wrapper passes no
            // formatting, while ToJsonIndented requests Formatting.Indented.
            return value.ToJsonString();
        }

        public static string ToJsonIndented(Object value)
        {
            return value.ToJsonString(Formatting.Indented);
        }

        public static string ToJson(LoginSettings login)
        {
            return ToJson(ToJObject(login));
        }

        public static string ToJson(IEnumerable<LoginSettings> logins)
        {
            return ToJson(ToJArray(logins));
        }

        #endregion
    }
}
