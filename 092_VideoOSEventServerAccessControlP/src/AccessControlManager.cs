/*
 * Hosts the event server's access control systems. It loads plugin wrappers, rebuilds the systems
 * stored for them, and creates, reconfigures and deletes systems. It also turns each system's
 * state, event, credential-holder, fetch and connection notifications into environment messages
 * and processed events. LoadConfiguration fills the plugin-to-system map and
 * SetConfigurationDataCache supplies stored configurations; both must run before Init rebuilds
 * systems, and Start then arms the periodic timers. Configuration changes collect in pending and
 * removed lists under a reader-writer lock. SaveConfiguration drains them into a snapshot that is
 * kept until ConfigurationSaved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Alarms;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.AccessControl.Infrastructure.Repository;
using VideoOS.EventServer.AccessControl.Plugin.Data;
using VideoOS.EventServer.AccessControl.Plugin.Properties;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Security;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using AccessControlMessageId = VideoOS.Platform.AccessControl.Internal.Message.AccessControl;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.AccessControl.Plugin
{
    /// <summary>
    /// Besides the manager contract it implements IConfigurable, so the configuration framework
    /// loads it through LoadConfiguration, polls ShouldSave, takes SaveConfiguration's snapshot and
    /// confirms with ConfigurationSaved; Dispose releases the lock, timers and the static category
    /// subscription.
    /// </summary>
    public class AccessControlManager : IAccessControlManager, IDisposable, IConfigurable
    {
        /// <summary>
        /// Environment.TickCount of the last "no system found" warning, shared by all instances, so
        /// LookupAccessControlSystem logs at most one such warning per second: misses at ticks 5000
        /// and 5400 log once, a miss at 6000 logs again.
        /// </summary>
        static private long _lastErrorTimestamp = 0;
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed manager;
        /// neither Close nor Dispose clears it.
        /// </summary>
        static private AccessControlManager _instance;
        readonly IAuditLogger _auditLogger;
        readonly NoValidation _noValidation;
        readonly IAccessControlCredentialValidation _accessControlCredentialValidation;
        readonly IActionAuthorizationCache _accessControlItemAuthorizationCache;
        readonly IEventRetentionConfig _eventRetentionConfig;
        readonly IEventProcessor _eventProcessor;
        readonly AccessControlUserRightsUtils _userRightsUtils;
        /// <summary>
        /// Supplied through SetConfigurationDataCache rather than the constructor; Init
        /// dereferences it when stored systems exist and LookupPersonalizedConfiguration falls back
        /// to it, so it must be set before either runs.
        /// </summary>
        ConfigurationDataCache _configurationDataCache;
        /// <summary>
        /// Result of the last SaveConfiguration, guarded by _configurationDataLock; while it is
        /// non-null, further saves return it unchanged and personalized lookups still find the data
        /// it drained, until ConfigurationSaved sets it back to null.
        /// </summary>
        VideoOS.EventServer.Common.Domain.Configuration.Configuration _snapshotConfiguration;
        readonly AccessControlLicenseManager _licenseManager;
        /// <summary>
        /// One-shot timer (AutoReset false) created in Init and set to null by Close; every access
        /// takes _licenseExpirationTimerLock and checks for null first, so handlers that fire after
        /// Close do nothing.
        /// </summary>
        System.Timers.Timer _licenseExpirationTimer;
        /// <summary>
        /// Created without a due time in the constructor, so it stays idle until Start calls Change
        /// with the 30 minute interval.
        /// </summary>
        readonly System.Threading.Timer _obsoleteUsersCleanupTimer;
        /// <summary>
        /// Also idle until Start, which runs it at once and then at the configured interval.
        /// </summary>
        readonly System.Threading.Timer _obsoleteCredentialHoldersCleanupTimer;
        // Expiration check/removal every 30 min.
        const int OBSOLETE_USERS_CLEANUP_INTERVAL = 1800000;
        // User/Person expires/is obsolete after 7 days of not being updated/created.
        const int OBSOLETE_USERS_MAX_AGE = 604800000;

        /// <summary>
        /// Receives each system through RegisterSystem when it is created or loaded and loses it
        /// through RemoveSystem on deletion.
        /// </summary>
        readonly AccessControlAlarmManager _accessControlAlarmManager;
        readonly IDowntimesRepository _downtimesRepository;
        readonly IAccessControlCredentialHoldersRepository _credentialHoldersRepository;
        readonly AccessControlLogger _accessControlLogger;
        readonly ILogger _logger;
        readonly IEncryptionService _encryptionService;
        readonly LocalizationHelper _localizationHelper;

        /// <summary>
        /// Guards _accessControlSystems; the plugin list, the being-created list and
        /// _loadedPluginToSystems are locked on the collections themselves instead.
        /// </summary>
        readonly object _accessControlSystemsPadlock = new object();
        readonly List<ACPluginWrapper> _accessControlPlugins = new List<ACPluginWrapper>();
        /// <summary>
        /// Systems that have a configuration; lookups match on GetAccessControlSystemManager().Id,
        /// and FindSystemsToSave writes these ids out on save.
        /// </summary>
        readonly List<IAccessControlSystem> _accessControlSystems = new List<IAccessControlSystem>();
        // Systems given when creating CreateAccessControlSystem but not given a configuration and saved yet
        readonly List<IAccessControlSystem> _accessControlSystemsBeingCreated = new List<IAccessControlSystem>();

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised with a direct call even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler AccessControlSystemsChanged = (d, e) => { };
        public event EventHandler<BaseEventArgs> ExecutingEvents = (d, e) => { };
        
        // Info what access control systems belongs to what plugin
        readonly Dictionary<Guid, IList<Guid>> _loadedPluginToSystems = new Dictionary<Guid, IList<Guid>>();

        // AccessControlSystem id -> userName -> AccessControlPersonalizedConfigurationData
        readonly Dictionary<Guid, IDictionary<string, AccessControlPersonalizedConfigurationData>> _personalizedConfiguration = new Dictionary<Guid, IDictionary<string, AccessControlPersonalizedConfigurationData>>();
        /// <summary>
        /// Guards _personalizedConfiguration; it is taken on its own, and the write lock is entered
        /// only after it is released, never while holding it.
        /// </summary>
        readonly object _personalizedConfigurationLock = new object();
        readonly IAccessControlUserIdUtilities _accessControlUserIdUtilities;
        readonly IUserHandler _userHandler;
        readonly IServerConfigManager _serverConfigManager;
        readonly AccessControlSystemUpdater _accessControlSystemUpdater;

        /// <summary>
        /// Pending serialized configurations keyed either by a system id (the main configuration)
        /// or by a personalized mapping id; SaveConfiguration copies them into the snapshot and
        /// empties the dictionary.
        /// </summary>
        readonly Dictionary<Guid, string> _configurationData = new Dictionary<Guid, string>();
        /// <summary>
        /// Ids of stored data to delete on the next save: a deleted system's manager id with its
        /// personalized mapping ids, plus mapping ids of expired personalized entries; an id listed
        /// here also keeps a pending entry with the same key out of the saved data.
        /// </summary>
        readonly List<Guid> _removedConfigurationData = new List<Guid>();
        /// <summary>
        /// Recursion is allowed, so code already holding the lock on a thread can enter it again
        /// without deadlocking.
        /// </summary>
        readonly ReaderWriterLockSlim _configurationDataLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        readonly object _licenseExpirationTimerLock = new object();

        /// <summary>
        /// Logged-in access control users keyed by system id, then by user Sid;
        /// ObsoleteUsersCleanupTimerProc keeps these users and their personalized entries from
        /// being cleaned up.
        /// </summary>
        readonly Dictionary<Guid, IDictionary<string, VideoOS.Common.UserAuthentication.IUser>> _activeAccessControlUsers = new Dictionary<Guid, IDictionary<string, VideoOS.Common.UserAuthentication.IUser>>();
        readonly object _activeAccessControlUsersLock = new object();
        /// <summary>
        /// Every 60 seconds it drains the credential holder ids queued by DelayedGetCredentials.
        /// </summary>
        readonly System.Threading.Timer _delayedGetCredentialsTimer;

        /// <summary>
        /// True until the first LoadConfiguration completes; it limits the SettingsChanged and
        /// UserDefinedCategoriesChanged subscriptions to the first load, so reloading does not
        /// attach the handlers twice.
        /// </summary>
        bool _firstTimeLoad = true;

        /// <summary>
        /// Builds the helpers and the three threading timers without starting them and registers
        /// this object as Instance; the license timer is created later in Init and the periodic
        /// timers are armed by Start.
        /// </summary>
        public AccessControlManager(string rootPath, IAuditLogger auditLogger, NoValidation noValidation, IAccessControlCredentialValidation accessControlCredentialValidation, IEventRetentionConfig eventRetentionConfig, IEncryptionService encryptionService, IEventProcessor eventProcessor, IUserHandler userHandler, IItemHandler itemHandler, IServerConfigManager serverConfigManager, IAlarmRepository alarmRepository, IAlarmSettingsRepository alarmSettingsRepository, IActionAuthorizationCache accessControlItemAuthorizationCache, ILogger logger)
        {
            _instance = this;
            _auditLogger = auditLogger;
            _noValidation = noValidation;
            _accessControlCredentialValidation = accessControlCredentialValidation;
            _eventRetentionConfig = eventRetentionConfig;
            _encryptionService = encryptionService;
            _eventProcessor = eventProcessor;
            _logger = logger;
            _accessControlLogger = new AccessControlLogger(rootPath, logger);
            _accessControlUserIdUtilities = new AccessControlUserIdUtilities();
            _userHandler = userHandler;
            _serverConfigManager = serverConfigManager;
            _accessControlItemAuthorizationCache = accessControlItemAuthorizationCache;
            _userRightsUtils = new AccessControlUserRightsUtils(itemHandler, userHandler);

            // GlobalSettings is created here, but its SettingsChanged subscription is made in
            // LoadConfiguration.
            GlobalSettings = new AccessControlGlobalSettings(auditLogger, eventRetentionConfig);
            _licenseManager = new AccessControlLicenseManager();
            _accessControlAlarmManager = new AccessControlAlarmManager(this, new AccessControlAlarmRepository(logger), alarmRepository, alarmSettingsRepository, logger);

            _obsoleteUsersCleanupTimer = new System.Threading.Timer(ObsoleteUsersCleanupTimerProc);

            _obsoleteCredentialHoldersCleanupTimer = new System.Threading.Timer(ObsoleteCredentialHoldersTimerProc);
            _downtimesRepository = new AccessControlDowntimesRepository(logger);
            _credentialHoldersRepository = new AccessControlCredentialHoldersRepository(logger);
            _localizationHelper = new LocalizationHelper(logger);

            _accessControlSystemUpdater = new AccessControlSystemUpdater(_serverConfigManager);

            _delayedGetCredentialsTimer = new System.Threading.Timer(DelayedGetCredentialsTimerProc);
        }
        

        static public AccessControlManager Instance
        {
            get { return _instance; }
        }

        public AccessControlGlobalSettings GlobalSettings { get; private set; }

        /// <summary>
        /// Arms the periodic work: the obsolete-user cleanup first runs after 30 minutes and then
        /// every 30 minutes. The credential-holder cleanup runs immediately and then at the
        /// configured interval. The delayed credential fetch runs every 60 seconds after an initial
        /// 60 second wait.
        /// </summary>
        public void Start()
        {
            _accessControlAlarmManager.Start();
            _obsoleteUsersCleanupTimer.Change(OBSOLETE_USERS_CLEANUP_INTERVAL, OBSOLETE_USERS_CLEANUP_INTERVAL);
            // Reads an app setting in TimeSpan text form, so "01:30:00" gives 90 minutes; a
            // missing or unparsable value falls back to one hour.
            var interval = GetAppConfigSettingAsTimeSpan("AccessControlObsoleteCredentialHolderRemovalTimeSpan", new TimeSpan(1, 0, 0));
            _obsoleteCredentialHoldersCleanupTimer.Change(TimeSpan.Zero, interval);
            _delayedGetCredentialsTimer.Change(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Subscribes all nine system events; RemoveEventHandlers detaches the same set, and Init,
        /// CreateAccessControlSystem, DeleteAccessControlSystem and ClearAccessControlSystems call
        /// it whenever they drop a system.
        /// </summary>
        public void AddEventHandlers(AccessControlSystem accessControlSystem)
        {
            // We don't care about Id's anymore since we have a separate AccessControlSystem for each AccessControlSystem so
            // we don't have to inspect what AccessControlSystem in AccessControlManager generated the event.
            accessControlSystem.StatesChanged += accessControlSystem_StatesChanged;
            accessControlSystem.StatesInvalidated += accessControlSystem_StatesInvalidated;
            accessControlSystem.EventsOccurred += accessControlSystem_EventsOccurred;
            accessControlSystem.CredentialHoldersChanged += accessControlSystem_CredentialHoldersChanged;
            accessControlSystem.CredentialHoldersAdded += accessControlSystem_CredentialHoldersAdded;
            accessControlSystem.CredentialHoldersInvalidated += accessControlSystem_CredentialHoldersInvalidated;
            accessControlSystem.FetchConfigurationStatusChanged += accessControlSystem_FetchConfigurationStatusChanged;
            accessControlSystem.FetchPersonalizedConfigurationStatusChanged += accessControlSystem_FetchPersonalizedConfigurationStatusChanged;
            accessControlSystem.SystemConnectionStateChanged += accessControlSystem_SystemConnectionStateChanged;
        }

        /// <summary>
        /// Takes the interface type so it can detach systems taken from either the active list or
        /// the being-created list.
        /// </summary>
        public void RemoveEventHandlers(IAccessControlSystem accessControlSystem)
        {
            // We don't care about Id's anymore since we have a separate AccessControlSystem for each AccessControlSystem so
            // we don't have to inspect what AccessControlSystem in AccessControlManager generated the event.
            accessControlSystem.StatesChanged -= accessControlSystem_StatesChanged;
            accessControlSystem.StatesInvalidated -= accessControlSystem_StatesInvalidated;
            accessControlSystem.EventsOccurred -= accessControlSystem_EventsOccurred;
            accessControlSystem.CredentialHoldersChanged -= accessControlSystem_CredentialHoldersChanged;
            accessControlSystem.CredentialHoldersAdded -= accessControlSystem_CredentialHoldersAdded;
            accessControlSystem.CredentialHoldersInvalidated -= accessControlSystem_CredentialHoldersInvalidated;
            accessControlSystem.FetchConfigurationStatusChanged -= accessControlSystem_FetchConfigurationStatusChanged;
            accessControlSystem.FetchPersonalizedConfigurationStatusChanged -= accessControlSystem_FetchPersonalizedConfigurationStatusChanged;
            accessControlSystem.SystemConnectionStateChanged -= accessControlSystem_SystemConnectionStateChanged;
        }

        /// <summary>
        /// For each plugin wrapper it registers the plugin's categories, then rebuilds the systems
        /// recorded for that plugin in _loadedPluginToSystems using the configuration held in
        /// _configurationDataCache. A system whose Init fails is detached and dropped. The change
        /// notification goes out once at the end, and only when at least one system loaded.
        /// </summary>
        public void Init(IEnumerable<ACPluginWrapper> acPluginWrappers)
        {
            // The timer exists before LicenseUpdated is subscribed and the license manager is
            // initialized, so from then on the handler finds a non-null timer until Close.
            lock (_licenseExpirationTimerLock)
            {
                _licenseExpirationTimer = new System.Timers.Timer
                {
                    AutoReset = false
                };
                _licenseExpirationTimer.Elapsed += LicenseExpirationTimer_Elapsed;
            }

            _licenseManager.LicenseUpdated += LicenseManager_LicenseUpdated;
            _licenseManager.Init();

            var systemsLoaded = false;

            var addedPlugins = new HashSet<Guid>();
            // Plugins are deduplicated by Id: the first wrapper with a given Id wins, and later
            // ones are logged and skipped entirely, categories included.
            foreach (var acPlugin in acPluginWrappers)
            {
                if (addedPlugins.Contains(acPlugin.Id))
                {
                    _logger.LogError(
                        $"Skipping Access Control plugin with name {acPlugin.Name} (id='{acPlugin.Id}') since a plugin with the same id has already been loaded.");
                    continue;
                }
                else
                {
                    addedPlugins.Add(acPlugin.Id);
                }
                
                var acCategoryInfos = acPlugin.GetCategories();

                var pluginCategories = new List<PluginCategory>();
                // Each category's ACType selects the domain type stored with it; for example a
                // CommandType category becomes a PluginCategory tied to AccessControlCommandType.
                foreach (var acCategoryinfo in acCategoryInfos)
                {
                    Type type;
                    switch (acCategoryinfo.ACType)
                    {
                        case ACCategoryInfo.ACTypes.StateType:
                            type = typeof(AccessControlStateType);
                            break;
                        case ACCategoryInfo.ACTypes.CommandType:
                            type = typeof(AccessControlCommandType);
                            break;
                        case ACCategoryInfo.ACTypes.EventType:
                            type = typeof(AccessControlEventType);
                            break;
                        case ACCategoryInfo.ACTypes.ServerType:
                            type = typeof(AccessControlServerType);
                            break;
                        case ACCategoryInfo.ACTypes.UnitType:
                            type = typeof(AccessControlUnitType);
                            break;
                        default:
                            // This continue applies to the foreach, so a category of an
                            // unrecognized type is left out of pluginCategories.
                            continue;
                    }
                    pluginCategories.Add(new PluginCategory(acPlugin.Id, acCategoryinfo.Id, acCategoryinfo.Name, type));
                }

                CategoryHandler.SetAccessControlPluginCategories(acPlugin.Id, pluginCategories);

                lock (_accessControlPlugins)
                {
                    _accessControlPlugins.Add(acPlugin);
                }

                // The system ids are copied under the lock, so the slow per-system initialization
                // below runs without holding _loadedPluginToSystems.
                List<Guid> systemIds;
                lock (_loadedPluginToSystems)
                {
                    IList<Guid> mappings;
                    systemIds = _loadedPluginToSystems.TryGetValue(acPlugin.Id, out mappings)
                        ? new List<Guid>(mappings)
                        : null;
                }

                if (systemIds != null)
                {
                    foreach (var accessControlSystemId in systemIds)
                    {
                        // A missing configuration is only logged; the system is still created and
                        // its Init decides from the empty value whether it loads.
                        var serializedConfiguration = _configurationDataCache.GetConfigurationData(accessControlSystemId);
                        if (string.IsNullOrEmpty(serializedConfiguration))
                        {
                            _logger.LogError("Found no configuration for AccessControlSystem with ID " + accessControlSystemId);
                        }
                        var accessControlSystem = new AccessControlSystem(_licenseManager, _encryptionService, _userRightsUtils, _auditLogger, _credentialHoldersRepository, _accessControlUserIdUtilities, _accessControlItemAuthorizationCache, _localizationHelper, _logger);
                        AddEventHandlers(accessControlSystem);

                        bool initOk;
                        // Adding and initializing inside the padlock makes other threads' lookups
                        // wait until Init returns; handlers raised on the same thread still get
                        // through, because Monitor locks are reentrant.
                        lock (_accessControlSystemsPadlock)
                        {
                            _accessControlSystems.Add(accessControlSystem);
                            initOk = accessControlSystem.Init(acPlugin, accessControlSystemId, serializedConfiguration);
                        }

                        // Only a successful Init registers the system with the alarm manager and
                        // passes its name to the system updater.
                        if (initOk)
                        {
                            systemsLoaded = true;
                            _accessControlAlarmManager.RegisterSystem(accessControlSystemId, accessControlSystem);
                            _accessControlSystemUpdater.UpdateAccessControlSystem(accessControlSystemId, accessControlSystem.GetAccessControlSystemManager().Name);
                        }
                        else
                        {
                            RemoveEventHandlers(accessControlSystem);

                            lock (_accessControlSystemsPadlock)
                            {
                                _accessControlSystems.Remove(accessControlSystem);
                            }
                            _logger.LogError("Failed to load the access control system with id '" + accessControlSystemId + "' of type " + acPlugin.Name);
                        }
                    }
                }
            }

            // One combined notification after all plugins are processed, instead of one per
            // system.
            if (systemsLoaded)
            {
                AccessControlSystemsChanged(this, new EventArgs());
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication,
                    new FQID { Kind = AccessControlKind.AccessControlServerKind }) { Reason = "Initialized" });
            }
        }
        

        /// <summary>
        /// Gives the system a fresh Guid and parks it in _accessControlSystemsBeingCreated, where
        /// only lookups with includeSystemsBeingCreated find it. It joins the active list, and is
        /// persisted, only when SetAccessControlSystemConfiguration runs for its id. Returns null
        /// when the plugin is unknown or Init fails.
        /// </summary>
        public AccessControlSystem CreateAccessControlSystem(Guid accessControlPluginId, string name, IEnumerable<Property> properties)
        {
            var plugin = LookupAccessControlPlugin(accessControlPluginId);
            if (plugin == null)
            {
                _logger.LogError("CreateAccessControlSystem. No system created, could not find plugin");
                return null;
            }

            var accessControlSystem = new AccessControlSystem(_licenseManager, _encryptionService, _userRightsUtils, _auditLogger, _credentialHoldersRepository, _accessControlUserIdUtilities, _accessControlItemAuthorizationCache, _localizationHelper, _logger);
            AddEventHandlers(accessControlSystem);
            lock (_accessControlSystemsBeingCreated)
            {
                _accessControlSystemsBeingCreated.Add(accessControlSystem);
            }
            var accessControlSystemId = Guid.NewGuid();
            // If Init fails, the system is removed from the being-created list and detached again,
            // so nothing of it remains.
            if (!accessControlSystem.Init(plugin, accessControlSystemId, name, properties))
            {
                RemoveEventHandlers(accessControlSystem);
                lock (_accessControlSystemsBeingCreated)
                {
                    _accessControlSystemsBeingCreated.Remove(accessControlSystem);
                }
                _logger.LogError("CreateAccessControlSystem. Initialization failed");
                return null;
            }

            // Alarm registration happens before the system is configured;
            // DeleteAccessControlSystem removes it from the alarm manager whether or not
            // configuration was ever set.
            _accessControlAlarmManager.RegisterSystem(accessControlSystemId, accessControlSystem);

            return accessControlSystem;
        }

        /// <summary>
        /// Looks in the active list first (disconnected systems included) and then in the
        /// being-created list. For a configured system it unregisters the license, queues its
        /// stored data and personalized configurations for deletion, audits, removes the config
        /// host and the user rights items, and notifies. For a system still being created it only
        /// closes and forgets it. An unknown id does nothing.
        /// </summary>
        public void DeleteAccessControlSystem(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid accessControlSystemId)
        {
            var inCreation = false;
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, false);
            if (accessControlSystem == null)
            {
                // The second lookup also accepts systems being created, which marks the deletion
                // as one of an unsaved system.
                accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, true);
                inCreation = true;
            }
            if (accessControlSystem != null)
            {
                // The system is closed and detached before it leaves the lists, so its events stop
                // before the manager forgets it.
                accessControlSystem.Close();
                RemoveEventHandlers(accessControlSystem);
                _accessControlAlarmManager.RemoveSystem(accessControlSystemId);
                lock (_accessControlSystemsPadlock)
                {
                    _accessControlSystems.Remove(accessControlSystem);
                }

                // An unsaved system has no stored configuration, license registration or config
                // host, so only its being-created entry is removed and no notification is sent.
                if (inCreation)
                {
                    lock (_accessControlSystemsBeingCreated)
                    {
                        _accessControlSystemsBeingCreated.Remove(accessControlSystem);
                    }
                }
                else
                {
                    var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
                    var accessControlSystemManagerId = accessControlSystemManager.Id;
                    var accessControlSystemManagerName = accessControlSystemManager.Name;
                    // Removing License on Deletion
                    _licenseManager.UnregisterSystemManager(accessControlSystemManagerId);
                    _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Access control system unregistered with license manager: {0} ({1})", accessControlSystemManagerName, accessControlSystemManagerId));

                    // The manager id covers the main configuration; the personalized mapping ids
                    // gathered below make the save delete every per-user configuration of the
                    // system too.
                    var removedData = new List<Guid>();
                    removedData.Add(accessControlSystemManagerId);

                    // Need to remove all personalized configurations related to this access control system
                    lock (_personalizedConfigurationLock)
                    {
                        IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                        if (_personalizedConfiguration.TryGetValue(accessControlSystemManagerId, out users))
                        {
                            removedData.AddRange(users.Values.Select(x => x.MappingId));
                            _personalizedConfiguration.Remove(accessControlSystemManagerId);
                        }
                    }
                    _configurationDataLock.EnterWriteLock();
                    try
                    {
                        _removedConfigurationData.AddRange(removedData);
                    }
                    finally
                    {
                        _configurationDataLock.ExitWriteLock();
                    }

                    _auditLogger.LogAccessControlSystemDeleted(userIds, accessControlSystemId, accessControlSystemManagerName);
                    _serverConfigManager.DeleteConfigHost(accessControlSystemId);
                    
                    _userRightsUtils.RemoveAccessControlItemsAndUser(accessControlSystemId);
                    // Marks the configuration dirty so the plugin-to-system list without this
                    // system gets written on the next save.
                    ShouldSave = true;

                    AccessControlSystemsChanged(this, new EventArgs());
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication,
                        new FQID { Kind = AccessControlKind.AccessControlServerKind, ObjectId = accessControlSystemManagerId }) { Reason = "Deleted" });
                }
            }
        }
        
        /// <summary>
        /// Applies a serialized configuration either to an active system, audited as an update, or
        /// to a system still being created, which it moves into the active list and audits as
        /// created. The string is passed by ref, so the value stored in _configurationData for the
        /// next save is whatever the system leaves in it. For an active system, notifications go
        /// out only when the update reports proper changes; for a new system they always go out.
        /// </summary>
        public void SetAccessControlSystemConfiguration(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid accessControlSystemId, string serializedConfiguration, bool doNotNotify = false)
        {
            // Holds the system promoted from the being-created list, if any; it selects the
            // "Created" notification at the end.
            AccessControlSystem inCreateFromle = null;
            AccessControlSystemManager.UpdateResult updateResult = null;

            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, false);
            if (accessControlSystem != null)
            {
                var name = accessControlSystem.GetAccessControlSystemManager().Name;
                _auditLogger.LogAccessControlSystemConfigurationUpdated(userIds, accessControlSystemId, name);

                // Returns what changed; it is null only on the creation path, where no update
                // result is kept.
                updateResult = accessControlSystem.SetAccessControlSystemConfiguration(ref serializedConfiguration);

                _accessControlSystemUpdater.UpdateAccessControlSystem(accessControlSystemId, name);

                _configurationDataLock.EnterWriteLock();
                try
                {
                    _configurationData[accessControlSystemId] = serializedConfiguration;
                }
                finally
                {
                    _configurationDataLock.ExitWriteLock();
                }
            }
            else
            {
                // Lookup and removal happen under one lock on the being-created list, so two
                // concurrent calls for the same id cannot both promote the same system.
                lock (_accessControlSystemsBeingCreated)
                {
                    inCreateFromle = LookupAccessControlSystem(accessControlSystemId, false, true);
                    if (inCreateFromle != null)
                    {
                        _accessControlSystemsBeingCreated.Remove(inCreateFromle);
                    }
                }
                if (inCreateFromle != null)
                {
                    inCreateFromle.SetAccessControlSystemConfiguration(ref serializedConfiguration);
                    
                    lock (_accessControlSystemsPadlock)
                    {
                        _accessControlSystems.Add(inCreateFromle);
                    }

                    var name = inCreateFromle.GetAccessControlSystemManager().Name;
                    _auditLogger.LogAccessControlSystemCreated(userIds, accessControlSystemId, name);
                    _accessControlSystemUpdater.UpdateAccessControlSystem(accessControlSystemId, name);

                    _configurationDataLock.EnterWriteLock();
                    try
                    {
                        _configurationData[accessControlSystemId] = serializedConfiguration;
                    }
                    finally
                    {
                        _configurationDataLock.ExitWriteLock();
                    }
                }
            }

            // Each changed part is pushed to the system before anything is announced, so enabled
            // instances and event types are current when listeners react.
            if (accessControlSystem != null && updateResult != null && updateResult.HasProperUpdates)
            {
                if (updateResult.OperationableInstanceConfigurationUpdated)
                {
                    accessControlSystem.OperationableInstanceEnabledStateChanged(updateResult.ChangedOperationableInstances);
                }

                if (updateResult.CategoryMappingConfigurationUpdated)
                {
                    accessControlSystem.EventTypeEnabledStateChanged(updateResult.ChangedEventTypes);
                }
                AccessControlSystemsChanged(this, new EventArgs());
                // Enabled and Disabled are both false unless EnabledUpdated is set: a system just
                // switched on gives Enabled true and Disabled false, and one switched off gives
                // the reverse.
                var eventData = new VideoOS.Platform.AccessControl.Internal.Message.AccessControlSystemConfigurationChangedData
                {
                    Enabled = updateResult.EnabledUpdated && accessControlSystem.GetAccessControlSystemManager().Enabled,
                    Disabled = updateResult.EnabledUpdated && !accessControlSystem.GetAccessControlSystemManager().Enabled,
                    DoNotNotify = doNotNotify,
                    NameChanged = updateResult.NameUpdated,
                    DescriptionChanged = updateResult.DescriptionUpdated,
                    PersonalizedLoginEnabledChanged = updateResult.PersonalizedLoginEnabledUpdated,
                    PropertiesChanged = updateResult.ChangedProperties.Count > 0,
                    SystemConfigurationChanged = updateResult.AccessControlSystemConfigurationUpdated,
                    CategoryMappingChanged = updateResult.CategoryMappingConfigurationUpdated,
                    CameraMappingChanged = updateResult.SurveillanceItemMappingConfigurationUpdated,
                    EnabledDoorsChanged = updateResult.OperationableInstanceConfigurationUpdated,
                    RuleConfigurationChanged = updateResult.RuleConfigurationUpdated
                };
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication, new FQID { Kind = AccessControlKind.AccessControlServerKind, ObjectId = accessControlSystem.GetAccessControlSystemManager().Id }) { Reason = "Changed", Data = eventData });

                ShouldSave = true;
            }
            else if (inCreateFromle != null)
            {
                AccessControlSystemsChanged(this, new EventArgs());
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication, new FQID { Kind = AccessControlKind.AccessControlServerKind, ObjectId = inCreateFromle.GetAccessControlSystemManager().Id }) { Reason = "Created" });

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Converts the internal unit Guid to the plugin's external id, finds the unit in the
        /// current configuration and changes its position in place. It then persists by
        /// re-serializing the whole system through SetAccessControlSystemConfiguration with
        /// doNotNotify true. The position-changed call is made only when ACUnit.ValidatePosition
        /// accepts the coordinates, but SetPosition and the save run regardless of that check.
        /// </summary>
        public void SetAccessControlUnitPosition(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid accessControlSystemId, Guid acUnitId, double latitude, double longitude)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, false);
            if (accessControlSystem == null)
            {
                _logger.LogError("SetAccessControlUnitPosition. No Access control system found with the provided system Id: " + accessControlSystemId);
                return;
            }
            var accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
            var configuration = accessControlSystemManager.GetAcConfiguration();
            var unitId = accessControlSystemManager.GetExternalFromInternalId(acUnitId);
            var accessControlUnit = (ACUnit)configuration.ACElements.FirstOrDefault(e => e.Id == unitId);
            if (accessControlUnit == null)
            {
                _logger.LogError("SetAccessControlUnitPosition. No Access control unit found with the provided unit Id: " + acUnitId);
                return;
            }
            accessControlUnit.SetPosition(latitude, longitude);
        
            var serializedConfiguration = accessControlSystemManager.SerializeAccessControlSystem();
            SetAccessControlSystemConfiguration(userIds, accessControlSystemId, serializedConfiguration, true);

            if (ACUnit.ValidatePosition(latitude, longitude))
            {
                accessControlSystem.AccessControlUnitPositionChanged(new List<Tuple<string, double, double>>() { Tuple.Create(unitId, latitude, longitude) });
            }
        }

        /// <summary>
        /// Systems being created are included, so a newly created system can fetch its
        /// configuration before it is saved; an unknown id is ignored.
        /// </summary>
        public void StartFetchAccessControlSystemConfiguration(Guid accessControlSystemId)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, true);
            accessControlSystem?.StartFetchConfiguration();
        }

        /// <summary>
        /// Mirrors the start call: the same lookup, and no effect for an unknown id.
        /// </summary>
        public void CancelFetchAccessControlSystemConfiguration(Guid accessControlSystemId)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, true, true);
            accessControlSystem?.CancelFetchConfiguration();
        }

        /// <summary>
        /// Queues credential holder ids per system for the 60 second timer; an empty batch is
        /// skipped, and the set union merges repeats, so batches {a,b} and {b,c} lead to one fetch
        /// of {a,b,c}.
        /// </summary>
        void DelayedGetCredentials(Guid accessControlSystemId, IEnumerable<string> credentialHolderIds)
        {
            if (credentialHolderIds.Any())
            {
                lock (_toBeCheckedCredentials)
                {
                    HashSet<string> asd;
                    if (!_toBeCheckedCredentials.TryGetValue(accessControlSystemId, out asd))
                    {
                        asd = new HashSet<string>();
                        _toBeCheckedCredentials.Add(accessControlSystemId, asd);
                    }
                    asd.UnionWith(credentialHolderIds);
                }
            }
        }
        /// <summary>
        /// Guarded by locking on itself; field initializers run at construction no matter where the
        /// field is declared, so the dictionary exists before any handler uses it.
        /// </summary>
        readonly Dictionary<Guid, HashSet<string>> _toBeCheckedCredentials = new Dictionary<Guid, HashSet<string>>();

        /// <summary>
        /// Swaps the queue out under the lock and makes the slow calls outside it, so events
        /// arriving meanwhile start a fresh batch. The copy holds the original sets, which Clear no
        /// longer references, so only this run touches them. Each system's call is wrapped
        /// separately, so one failure does not skip the rest, and the returned holders are
        /// discarded.
        /// </summary>
        void DelayedGetCredentialsTimerProc(object state)
        {
            Dictionary<Guid, HashSet<string>> copy;
            lock (_toBeCheckedCredentials)
            {
                copy = new Dictionary<Guid, HashSet<string>>(_toBeCheckedCredentials);
                _toBeCheckedCredentials.Clear();
            }
            foreach (var entry in copy)
            {
                try
                {
                    GetCredentialHolders(entry.Key, entry.Value);
                }
                catch (Exception any)
                {
                    _logger.LogError(any, "Exception in DelayedGetCredentialsTimerProc");
                }
            }
        }

        /// <summary>
        /// Only connected systems are asked; an unknown or disconnected system yields an empty
        /// array rather than null.
        /// </summary>
        public IEnumerable<VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolder> GetCredentialHolders(Guid accessControlSystemId, IEnumerable<string> credentialHolderIds)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            if (accessControlSystem != null)
            {
                return accessControlSystem.GetCredentialHolders(credentialHolderIds);
            }
            return new VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolder[] { };
        }

        /// <summary>
        /// Silently does nothing when the system is unknown or disconnected.
        /// </summary>
        public void SetCredentialHolderImage(Guid accessControlSystemId, string credentialHolderId,
            byte[] pictureData)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            accessControlSystem?.SetCredentialHolderImage(credentialHolderId, pictureData);
        }

        /// <summary>
        /// An unknown or disconnected system yields false with an empty result set.
        /// </summary>
        public Tuple<bool, IEnumerable<VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult>> SearchCredentialHolders(Guid accessControlSystemId, string searchString, int searchLimit)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            if (accessControlSystem != null)
            {
                return accessControlSystem.SearchCredentialHolders(searchString, searchLimit);
            }
            return new Tuple<bool, IEnumerable<VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult>>(false, Array.Empty<VideoOS.Platform.AccessControl.Internal.Data.AccessControlCredentialHolderSearchResult>());
        }

        /// <summary>
        /// An unknown or disconnected system yields an empty state list.
        /// </summary>
        public IEnumerable<VideoOS.Platform.AccessControl.Internal.Data.AccessControlState> GetStates(Guid accessControlSystemId, IEnumerable<Guid> accessControlOperationableInstanceIds)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            if (accessControlSystem != null)
            {
                return accessControlSystem.GetStates(accessControlOperationableInstanceIds);
            }
            return new VideoOS.Platform.AccessControl.Internal.Data.AccessControlState[] { };
        }

        public VideoOS.Platform.AccessControl.Internal.Data.AccessControlCommandResult ExecuteCommand(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid accessControlSystemId, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId)
        {
            // Passes a null culture, which leaves the choice of language to the localization
            // helper.
            return ExecuteCommand(userIds, accessControlSystemId, accessControlOperationableInstanceId,
                accessControlCommandTypeId, null);
        }

        /// <summary>
        /// Fails in two distinct ways with localized messages: an unknown or disconnected system,
        /// or an id that is not an operationable instance in that system. The resource string
        /// passed to GetLocalizedString is the text to use when no localized form is found.
        /// </summary>
        public VideoOS.Platform.AccessControl.Internal.Data.AccessControlCommandResult ExecuteCommand(VideoOS.Common.UserAuthentication.IUser[] userIds, Guid accessControlSystemId, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId, CultureInfo culture)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            if (accessControlSystem != null)
            {
                if (accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(accessControlOperationableInstanceId) is AccessControlOperationableInstance)
                {
                    return accessControlSystem.ExecuteCommand(userIds, accessControlOperationableInstanceId,
                        accessControlCommandTypeId, culture);
                }
                return new VideoOS.Platform.AccessControl.Internal.Data.AccessControlCommandResult(false,
                    _localizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownUnit", culture,
                        VideoOS.EventServer.AccessControl.Domain.Resources.AccessControlResources
                            .AccessControl_CommandResult_UnknownUnit));
            }
            return new VideoOS.Platform.AccessControl.Internal.Data.AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_UnknownSystem", culture, VideoOS.EventServer.AccessControl.Domain.Resources.AccessControlResources.AccessControl_UnknownSystem));
        }

        public ACPluginWrapper GetAccessControlPlugin(Guid accessControlPluginId)
        {
            return LookupAccessControlPlugin(accessControlPluginId);
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while plugins are
        /// added.
        /// </summary>
        public IEnumerable<ACPluginWrapper> GetAccessControlPlugins()
        {
            var list = new List<ACPluginWrapper>();
            lock (_accessControlPlugins)
            {
                list.AddRange(_accessControlPlugins);
            }
            return list;
        }

        /// <summary>
        /// Searches the active list only, whether or not the system is connected; systems still
        /// being created are not found.
        /// </summary>
        public bool TryGetAccessControlSystem(Guid accessControlSystemId, out IAccessControlSystem accessControlSystem)
        {
            lock (_accessControlSystems)
            {
                accessControlSystem = _accessControlSystems.FirstOrDefault(acs => acs.GetAccessControlSystemManager().Id == accessControlSystemId);
                return (accessControlSystem != null);
            }
        }

        /// <summary>
        /// Disconnected systems are included, but systems being created are not.
        /// </summary>
        public IAccessControlSystem GetAccessControlSystem(Guid accessControlSystemId)
        {
            return LookupAccessControlSystem(accessControlSystemId, true, false);
        }

        public IEnumerable<IAccessControlSystem> GetAccessControlSystems()
        {
            // Guid.Empty as the plugin id matches every plugin, so this returns all active
            // systems, disabled ones included.
            return GetAccessControlSystems(Guid.Empty, true);
        }

        /// <summary>
        /// Resolves the user's mapping id for the system and then the stored configuration for it;
        /// an unknown system or user leaves the id at Guid.Empty, which returns null without any
        /// lookup.
        /// </summary>
        public string GetPersonalizedConfiguration(VideoOS.Common.UserAuthentication.IUser acUser, Guid systemId)
        {
            var personalizedConfigurationDataMappingId = Guid.Empty;
            lock (_personalizedConfigurationLock)
            {
                IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                AccessControlPersonalizedConfigurationData data;
                if (_personalizedConfiguration.TryGetValue(systemId, out users)
                    && users.TryGetValue(acUser.Username, out data))
                {
                    personalizedConfigurationDataMappingId = data.MappingId;
                }
            }
            return personalizedConfigurationDataMappingId != Guid.Empty ? LookupPersonalizedConfiguration(personalizedConfigurationDataMappingId) : null;
        }

        /// <summary>
        /// Builds a new list under the padlock, so callers may enumerate the result without locking
        /// and without seeing later changes.
        /// </summary>
        public IEnumerable<AccessControlSystem> GetAccessControlSystems(Guid accessControlPluginId, bool includeDisabledSystems)
        {
            var readOnly = new List<AccessControlSystem>();

            lock (_accessControlSystemsPadlock)
            {
                foreach (AccessControlSystem acs in _accessControlSystems)
                {
                    if (accessControlPluginId == Guid.Empty || acs.GetAccessControlSystemManager().PluginId == accessControlPluginId)
                    {
                        if (includeDisabledSystems || acs.GetAccessControlSystemManager().Enabled)
                        {
                            readOnly.Add(acs);
                        }
                    }
                }
            }

            return readOnly;
        }

        /// <summary>
        /// Empties the active list under the padlock, then closes and detaches each system outside
        /// it, so a slow Close cannot block lookups; systems still being created and the alarm
        /// manager registrations are left as they are.
        /// </summary>
        public void ClearAccessControlSystems()
        {
            var toBeClosed = new List<IAccessControlSystem>();
            lock (_accessControlSystemsPadlock)
            {
                toBeClosed.AddRange(_accessControlSystems);
                _accessControlSystems.Clear();
            }

            foreach (var accessControlSystem in toBeClosed)
            {
                RemoveEventHandlers(accessControlSystem);
                accessControlSystem.Close();
            }

            AccessControlSystemsChanged(this, new EventArgs());
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication,
                new FQID { Kind = AccessControlKind.AccessControlServerKind }) { Reason = "Closed" });
        }

        /// <summary>
        /// An unknown or disconnected system is reported by throwing, not by a failed result.
        /// </summary>
        public ACUserCredentialsValidationResult ValidateUserCredentials(Guid accessControlSystemId, string username, string password)
        {
            var accessControlSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            if (accessControlSystem != null)
            {
                var result = accessControlSystem.ValidateUserCredentials(username, password);
                return result;
            }
            throw new AccessControlErrorValidatingCredentialsException(
                VideoOS.EventServer.AccessControl.Domain.Resources.AccessControlResources.AccessControl_UnknownSystem);
        }


        public static string GetInternalAdminUserName()
        {
            return AccessControlSystem.GetInternalAdminUserName();
        }

        /// <summary>
        /// Returns null when the system is unknown or disconnected.
        /// </summary>
        public VideoOS.Common.UserAuthentication.IUser GetInternalAdminUserId(Guid accessControlSystemId)
        {
            var acSystem = LookupAccessControlSystem(accessControlSystemId, false, false);
            return acSystem?.GetInternalAdminUserId();
        }

        /// <summary>
        /// Reprograms the three threading timers with Change(0, 0), detaches and closes the license
        /// manager, closes the alarm manager, and disposes the license timer. The timer is set to
        /// null, so later expiry or LicenseUpdated handling returns early. Pending credential ids
        /// are discarded and the delayed timer is disposed under the same lock the queue uses.
        /// </summary>
        public void Close()
        {
            _obsoleteUsersCleanupTimer.Change(0, 0);
            _obsoleteCredentialHoldersCleanupTimer.Change(0, 0);
            _delayedGetCredentialsTimer.Change(0, 0);
            _licenseManager.LicenseUpdated -= LicenseManager_LicenseUpdated;
            _licenseManager.Close();
            _accessControlAlarmManager.Close();
            lock (_licenseExpirationTimerLock)
            {
                if (_licenseExpirationTimer != null)
                {
                    _licenseExpirationTimer.Elapsed -= LicenseExpirationTimer_Elapsed;
                    _licenseExpirationTimer.Stop();
                    _licenseExpirationTimer.Dispose();
                    _licenseExpirationTimer = null;
                }
            }
            lock (_toBeCheckedCredentials)
            {
                _toBeCheckedCredentials.Clear();
                _delayedGetCredentialsTimer.Dispose();
            }
        }

        // AccessControlSystem id (Guid) -> The other map key and value are the userName
        public string GetLastPersonalizedConfigVersion(Guid accessControlSystemId, string userName)
        {
            // Returns null when the system or user has no personalized entry, or when the entry
            // has no version.
            lock (_personalizedConfigurationLock)
            {
                IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                AccessControlPersonalizedConfigurationData data;
                if (_personalizedConfiguration.TryGetValue(accessControlSystemId, out users)
                    && users.TryGetValue(userName, out data))
                {
                    return data.ConfigVersion;
                }
            }
            return null;
        }

        /// <summary>
        /// Only access control users are tracked, keyed by system then by Sid; a second add with
        /// the same Sid keeps the first user object.
        /// </summary>
        public void AddUser(VideoOS.Common.UserAuthentication.IUser user)
        {
            if (user.Type == VideoOS.Common.UserAuthentication.UserType.AccessControlUser)
            {
                lock (_activeAccessControlUsersLock)
                {
                    IDictionary<string, VideoOS.Common.UserAuthentication.IUser> internalId2UserMapping;
                    if (!_activeAccessControlUsers.TryGetValue(user.SystemId, out internalId2UserMapping))
                    {
                        internalId2UserMapping = new Dictionary<string, VideoOS.Common.UserAuthentication.IUser>();
                        _activeAccessControlUsers.Add(user.SystemId, internalId2UserMapping);
                    }
                    if (!internalId2UserMapping.ContainsKey(user.Sid))
                    {
                        internalId2UserMapping.Add(user.Sid, user);
                    }
                }
            }
        }

        /// <summary>
        /// When a system's last user is removed, its inner map is dropped too, so the cleanup
        /// treats that system as having no active users.
        /// </summary>
        public void RemoveUser(VideoOS.Common.UserAuthentication.IUser user)
        {
            if (user.Type == VideoOS.Common.UserAuthentication.UserType.AccessControlUser)
            {
                lock (_activeAccessControlUsersLock)
                {
                    IDictionary<string, VideoOS.Common.UserAuthentication.IUser> internalId2UserMapping;
                    if (_activeAccessControlUsers.TryGetValue(user.SystemId, out internalId2UserMapping))
                    {
                        internalId2UserMapping.Remove(user.Sid);
                        if (internalId2UserMapping.Count == 0)
                        {
                            _activeAccessControlUsers.Remove(user.SystemId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Settings changes only mark the configuration dirty; the write happens on the next save.
        /// </summary>
        void GlobalSettings_SettingsChanged(object sender, EventArgs e)
        {
            ShouldSave = true;
        }

        /// <summary>
        /// Announces the change with an empty object id, so it refers to the access control server
        /// as a whole, and marks the configuration dirty.
        /// </summary>
        void CategoryHandler_UserDefinedCategoriesChanged(object sender, EventArgs e)
        {
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.Server.ConfigurationChangedIndication,
                new FQID { Kind = AccessControlKind.AccessControlServerKind, ObjectId = Guid.Empty })
            { Reason = "Changed", Data = new VideoOS.Platform.AccessControl.Internal.Message.AccessControlSystemConfigurationChangedData { UserDefinedCategoriesChanged = true } });
            ShouldSave = true;
        }

        /// <summary>
        /// Ignores events from senders that are not systems, or whose system is unknown or
        /// disconnected. It keeps only the changes whose element is an operationable instance and
        /// traces each kept change. The message is sent even when every change was filtered out, in
        /// which case its list is empty.
        /// </summary>
        void accessControlSystem_StatesChanged(object sender, StatesChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null || LookupAccessControlSystem(accessControlSystem.GetAccessControlSystemManager().Id, false, false) == null)
            {
                _logger.LogError("AccessControlSystem_StateChanged. Could not find access control system");
                return;
            }

            var readOnly = new List<StateChangedInfo>();
            foreach (var info in e.StateChangedInfos)
            {
                if (!(accessControlSystem.GetAccessControlSystemManager()
                    .GetAccessControlElement(info.NewAccessControlState.AccessControlOperationableInstanceId) is
                        AccessControlOperationableInstance))
                {
                    _logger.LogError("AccessControlSystem_StateChanged. AccessControlOperationableInstance is null: " +
                                     info.NewAccessControlState.AccessControlOperationableInstanceId);
                    continue;
                }
                readOnly.Add(info);
                System.Diagnostics.Trace.WriteLine("AC State change on " + accessControlSystem.GetAccessControlSystemManager().Name + " : " + info.NewAccessControlState.AccessControlOperationableInstanceId + "=" + string.Join(",", info.NewAccessControlState.AccessControlStateTypeIds));
            }

            EnvironmentManager.Instance.SendMessage(
                new Message(AccessControlMessageId.StatesChangedIndication)
                {
                    Data = new StatesChangedData
                    {
                        StateChangedInfos = readOnly
                    }
                });
        }

        /// <summary>
        /// Wraps the invalidated instance ids of the sending system in a single-entry list; unlike
        /// the state change handler, it does not check that the system is registered.
        /// </summary>
        void accessControlSystem_StatesInvalidated(object sender, StatesInvalidatedEventArgs e)
        {
            var data = new VideoOS.Platform.AccessControl.Internal.Message.StatesInvalidatedInfo();
            data.AccessControlSystemId = ((AccessControlSystem)sender).GetAccessControlSystemManager().Id;
            data.AccessControlOperationableInstanceIds = e.OperationableInstanceIds;

            EnvironmentManager.Instance.SendMessage(
                new Message(AccessControlMessageId.StatesInvalidatedIndication)
                {
                    Data = new VideoOS.Platform.AccessControl.Internal.Message.StatesInvalidatedData()
                    {
                        StatesInvalidatedInfos = new List<VideoOS.Platform.AccessControl.Internal.Message.StatesInvalidatedInfo>() { data }
                    }
                });
        }

        /// <summary>
        /// Turns each occurred event into an AccessControlEvent with a header and the related ids,
        /// categories, surveillance items and properties. The distinct credential holder ids are
        /// collected and queued for the delayed fetch. The events then go to the event processor
        /// and the ExecutingEvents subscribers. Senders that are unknown or disconnected are
        /// dropped.
        /// </summary>
        void accessControlSystem_EventsOccurred(object sender, EventsOccurredEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null || LookupAccessControlSystem(accessControlSystem.GetAccessControlSystemManager().Id, false, false) == null)
            {
                _logger.LogError("AccessControlSystem_EventsOccurred. Could not find access control system");
                return;
            }
            System.Diagnostics.Trace.WriteLine("AC Event occurred on " + accessControlSystem.GetAccessControlSystemManager().Name + " : count: " + e.EventOccurredInfos.Count());
            var baseEvents = new List<BaseEvent>();
            var credentialHolderIds = new HashSet<string>();
            foreach (var info in e.EventOccurredInfos)
            {
                var acEvent = new AccessControlEvent();
                acEvent.EventHeader = new EventHeader();
                acEvent.EventHeader.ID = info.EventId;
                // The event name joins source and type names with a dot, so source "Door 1" and
                // type "Access granted" give "Door 1.Access granted".
                acEvent.EventHeader.Name = info.AccessControlEventSource.Name + "." +
                                           info.AccessControlEventType.Name;
                acEvent.EventHeader.Timestamp = info.TimeStamp;
                acEvent.EventHeader.Type = "Access Control System Event";
                acEvent.EventHeader.Message = info.Message;
                acEvent.EventHeader.MessageId = info.AccessControlEventType.Id;
                var drarivelItem = info.AccessControlEventSource.DrarivelItem;
                acEvent.EventHeader.Source = new EventSource() { FQID = drarivelItem.FQID, Name = info.AccessControlEventSource.Name };
                acEvent.AccessControlSystemEventId = info.ACSystemEventId;
                acEvent.AccessControlSystemId = info.AccessControlEventSource.AccessControlSystemManager.Id;
                acEvent.AccessControlEventTypeId = info.AccessControlEventType.Id;
                acEvent.AccessControlEventSourceTypeId = info.AccessControlEventSourceType.Id;
                acEvent.AccessControlEventSourceId = info.AccessControlEventSource.Id;
                // OfType<string> drops null entries, so only real ids reach the event and the
                // credential queue.
                acEvent.RelatedAccessControlCredentialHolderIds = info.RelatedAccessControlCredentialHolders.OfType<string>().ToArray();
                foreach (var credentialHolderId in acEvent.RelatedAccessControlCredentialHolderIds)
                {
                    credentialHolderIds.Add(credentialHolderId);
                }
                acEvent.RelatedAccessControlElementIds = info.RelatedAccessControlElementIds.ToArray();
                acEvent.EventCategories = info.EventCategories.Select(category => category.Id).ToArray();
                acEvent.RelatedSurveillanceItems = info.RelatedSurveillanceItems.ToArray();
                acEvent.Properties = info.Properties.ToArray();
                acEvent.Reason = info.Reason;

                // ZoneList is always set, possibly empty; each unit property whose key equals the
                // built-in zone id key, ignoring case, adds the zone name resolved by the system,
                // and empty names are skipped.
                acEvent.EventHeader.ZoneList = new ZoneList();
                if (info.ACUnitProperties != null)
                {
                    foreach (var property in info.ACUnitProperties.Where(prop => prop.Key.Equals(VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInZonesProperties.ZoneId, StringComparison.OrdinalIgnoreCase)))
                    {
                        var zoneName = GetZoneName(acEvent.AccessControlSystemId, property.Value);
                        if (!string.IsNullOrEmpty(zoneName))
                        {
                            acEvent.EventHeader.ZoneList.Add(new Zone { ZoneName = zoneName });
                        }
                    }
                }

                baseEvents.Add(acEvent);
            }
            // Credential holders are fetched later by the 60 second timer rather than here, so the
            // event path does not wait on the system.
            DelayedGetCredentials(accessControlSystem.GetAccessControlSystemManager().Id, credentialHolderIds.ToArray());
            // The events are processed before the ExecutingEvents subscribers are notified.
            _eventProcessor.ProcessBaseEvents(baseEvents, false);
            ExecutingEvents(this, new BaseEventArgs(baseEvents));
        }

        /// <summary>
        /// The repository stores the changed holders and returns picture data, which goes back to
        /// the raising system through the event arguments.
        /// </summary>
        void accessControlSystem_CredentialHoldersChanged(object sender, CredentialHoldersChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null || LookupAccessControlSystem(accessControlSystem.GetAccessControlSystemManager().Id, false, false) == null)
            {
                _logger.LogError("AccessControlSystem_CredentialHoldersChanged. Could not find access control system");
                return;
            }
            var toBeUpdated = _credentialHoldersRepository.UpdateCredentialHolders(e.AccessControlCredentialHolders);

            e.PictureData = toBeUpdated;
        }

        /// <summary>
        /// Same handling as the change handler: holders are stored and the returned picture data is
        /// set on the arguments.
        /// </summary>
        void accessControlSystem_CredentialHoldersAdded(object sender, CredentialHoldersChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null || LookupAccessControlSystem(accessControlSystem.GetAccessControlSystemManager().Id, false, false) == null)
            {
                _logger.LogError("AccessControlSystem_CredentialHoldersAdded. Could not find access control system");
                return;
            }
            var toBeUpdated = _credentialHoldersRepository.UpdateCredentialHolders(e.AccessControlCredentialHolders);
            
            e.PictureData = toBeUpdated;
        }

        /// <summary>
        /// Builds a single-entry message for the sending system; like the states handler, it does
        /// not check that the system is registered.
        /// </summary>
        void accessControlSystem_CredentialHoldersInvalidated(object sender, CredentialHoldersInvalidatedEventArgs e)
        {
            var data = new VideoOS.Platform.AccessControl.Internal.Message.CredentialHoldersInvalidatedInfo();
            data.AccessControlSystemId = ((AccessControlSystem)sender).GetAccessControlSystemManager().Id;
            data.AccessControlCredentialHolderIds = e.AccessControlCredentialHolderIds;

            EnvironmentManager.Instance.SendMessage(
                new Message(AccessControlMessageId.CredentialHoldersInvalidatedIndication)
                {
                    Data = new VideoOS.Platform.AccessControl.Internal.Message.CredentialHoldersInvalidatedData()
                    {
                        CredentialHoldersInvalidatedInfos = new List<VideoOS.Platform.AccessControl.Internal.Message.CredentialHoldersInvalidatedInfo>() { data }
                    }
                });
        }

        /// <summary>
        /// Forwards progress, result and error for a configuration fetch; the system id comes from
        /// the event arguments, so systems still being created are reported too.
        /// </summary>
        void accessControlSystem_FetchConfigurationStatusChanged(object sender, FetchConfigurationStatusChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null)
            {
                _logger.LogError("AccessControlSystem_FetchConfigurationStatusChanged. Sender not an access control system");
                return;
            }
            var messageData = new FetchConfigurationStatusChangedData
            {
                AccessControlSystemId = e.AccessControlSystemId,
                Progress = e.Progress,
                ProgressMessage = e.ProgressMessage,
                SerializedACConfiguration = e.SerializedACConfiguration,
                ErrorMessage = e.ErrorMessage
            };

            EnvironmentManager.Instance.SendMessage(
                new Message(AccessControlMessageId.FetchConfigurationStatusChangedIndication)
                {
                    Data = messageData
                });
        }

        /// <summary>
        /// Handles per-user fetch progress on a background task, so the system's event thread is
        /// not held up. A received configuration gets a mapping id (new or existing), and is stored
        /// and announced only when it is new or differs from the stored one. An error instead
        /// revalidates the user's credentials. Either way a status message follows, with Finished
        /// set once a result or error arrived. The internal admin user is skipped entirely.
        /// </summary>
        void accessControlSystem_FetchPersonalizedConfigurationStatusChanged(object sender, FetchPersonalizedConfigurationStatusChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null)
            {
                _logger.LogError("AccessControlSystem_FetchPersonalizedConfigurationStatusChanged. Sender not an access control system");
                return;
            }
            if (e.UserName != GetInternalAdminUserName())
            {
                Task.Factory.StartNew(() =>
                {
                    var finished = false;
                    if (!string.IsNullOrEmpty(e.SerializedACConfiguration))
                    {
                        Guid mappingId;
                        // The entry's LastChanged and ConfigVersion are refreshed even when the
                        // configuration turns out unchanged, which keeps the cleanup from treating
                        // the user as expired.
                        lock (_personalizedConfigurationLock)
                        {
                            IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                            if (!_personalizedConfiguration.TryGetValue(accessControlSystem.GetAccessControlSystemManager().Id, out users))
                            {
                                users = new Dictionary<string, AccessControlPersonalizedConfigurationData>();
                                _personalizedConfiguration.Add(accessControlSystem.GetAccessControlSystemManager().Id, users);
                            }

                            AccessControlPersonalizedConfigurationData data;
                            if (users.TryGetValue(e.UserName, out data))
                            {
                                mappingId = data.MappingId;
                                data.LastChanged = DateTime.UtcNow;
                                data.ConfigVersion = e.ConfigVersion;
                            }
                            else
                            {
                                mappingId = Guid.NewGuid();
                                users[e.UserName] = new AccessControlPersonalizedConfigurationData(mappingId, e.ConfigVersion);
                            }
                        }

                        var serializedAccessControlSystemConfiguration = LookupPersonalizedConfiguration(mappingId);
                        // With no stored configuration the new one is always saved; otherwise both
                        // are parsed and compared, so a new version string with an equivalent
                        // configuration stores nothing and sends no changed message.
                        var update = serializedAccessControlSystemConfiguration == null;
                        if (serializedAccessControlSystemConfiguration != null)
                        {
                            var currentManager = new AccessControlSystemManager(e.AccessControlSystemId, serializedAccessControlSystemConfiguration);
                            var currentAcConfiguration = currentManager.GetAcConfiguration();

                            var newManager = new AccessControlSystemManager(e.AccessControlSystemId, e.SerializedACConfiguration);
                            var newACConfiguration = newManager.GetAcConfiguration();
                            if (!currentAcConfiguration.EquivalentTo(newACConfiguration))
                            {
                                update = true;
                            }
                        }

                        if (update)
                        {
                            _configurationDataLock.EnterWriteLock();
                            try
                            {
                                _configurationData[mappingId] = e.SerializedACConfiguration;
                            }
                            finally
                            {
                                _configurationDataLock.ExitWriteLock();
                            }

                            EnvironmentManager.Instance.SendMessage(
                                new Message(AccessControlMessageId.PersonalizedConfigurationChangedIndication)
                                {
                                    Data = new VideoOS.Platform.AccessControl.Internal.Message.PersonalizedConfigurationChangedData
                                    {
                                        AccessControlSystemId = e.AccessControlSystemId,
                                        Username = e.UserName
                                    }
                                });
                        }


                        // Set even when nothing was stored, because the updated LastChanged and
                        // ConfigVersion must be written on the next save.
                        ShouldSave = true;

                        finished = true;
                    }
                    else if (!string.IsNullOrWhiteSpace(e.ErrorMessage))
                    {
                        // The user is looked up through the internal sid built from user name and
                        // system id; an unknown user sends no invalid-credentials message, but the
                        // fetch still counts as finished.
                        var internalUsername = InternalSID.CreateAccessControlInternalSid(e.UserName,
                            e.AccessControlSystemId);
                        var user = _noValidation.GetUserId(internalUsername);
                        if (user != null)
                        {
                            var userCredentialsValidResult =
                                _accessControlCredentialValidation.Validate(user, e.AccessControlSystemId, true);
                            if (!userCredentialsValidResult.CredentialsValid)
                            {
                                // Add to AC data info about ACUser does not match current config on ACS
                                var userCredentialsInvalidData = new VideoOS.Platform.AccessControl.Internal.Message.UserCredentialsInvalidData
                                {
                                    AccessControlSystemId = e.AccessControlSystemId,
                                    ErrorCode = userCredentialsValidResult.ErrorCode,
                                    ErrorMessage = userCredentialsValidResult.ErrorMessage,
                                    Username = e.UserName
                                };
                                EnvironmentManager.Instance.SendMessage(
                                    new Message(AccessControlMessageId.UserCredentialsInvalidIndication)
                                    {
                                        Data = userCredentialsInvalidData
                                    });
                            }
                        }

                        finished = true;
                    }

                    // Sent for every update; Finished stays false for pure progress updates that
                    // carry neither a configuration nor an error.
                    EnvironmentManager.Instance.SendMessage(
                        new Message(AccessControlMessageId.FetchPersonalizedConfigurationStatusChangedIndication)
                        {
                            Data = new VideoOS.Platform.AccessControl.Internal.Message.FetchPersonalizedConfigurationStatusChangedData
                            {
                                AccessControlSystemId = e.AccessControlSystemId,
                                Progress = e.Progress,
                                ProgressMessage = e.ProgressMessage,
                                ErrorMessage = e.ErrorMessage,
                                Username = e.UserName,
                                Finished = finished
                            }
                        });
                });
            }
        }

        /// <summary>
        /// Records the start or end of a downtime for the system at the current UTC time, passing a
        /// cutoff of now minus the retention days; a retention of 30 gives a cutoff 30 days back.
        /// </summary>
        void accessControlSystem_SystemConnectionStateChanged(object sender, SystemConnectionStateChangedEventArgs e)
        {
            var accessControlSystem = sender as AccessControlSystem;
            if (accessControlSystem == null)
            {
                _logger.LogError("accessControlSystem_ConnectionStateDown. Sender not an access control system");
                return;
            }

            var accessControlSystemId = accessControlSystem.GetAccessControlSystemManager().Id;

            var now = DateTime.UtcNow;
            var retention = _eventRetentionConfig.AccessControlRetention;
            var cutoff = now.AddDays(-retention);

            if (e.Connected)
            {
                _downtimesRepository.RegisterDowntimeEnd(accessControlSystemId, now, cutoff);
            }
            else
            {
                _downtimesRepository.RegisterDowntimeStart(accessControlSystemId, now, cutoff);
            }
        }

        /// <summary>
        /// Logs an error when no plugin with the id is loaded and returns null.
        /// </summary>
        ACPluginWrapper LookupAccessControlPlugin(Guid accessControlPluginId)
        {
            lock (_accessControlPlugins)
            {
                foreach (var accessControlPlugin in _accessControlPlugins)
                {
                    if (accessControlPlugin.Id == accessControlPluginId)
                    {

                        return accessControlPlugin;
                    }
                }
            }
            _logger.LogError("LookupAccessControlPlugin. No access control plugin found. Id: " + accessControlPluginId);
            return null;
        }

        /// <summary>
        /// Searches the active list, then the being-created list when asked. When includeInactive
        /// is false, a matching system that is not connected returns null at once, without
        /// consulting the being-created list. Systems whose manager is still null are skipped. A
        /// miss logs a throttled warning.
        /// </summary>
        AccessControlSystem LookupAccessControlSystem(Guid accessControlSystemId, bool includeInactive, bool includeSystemsBeingCreated)
        {
            lock (_accessControlSystemsPadlock)
            {
                foreach (AccessControlSystem accessControlSystem in _accessControlSystems)
                {
                    if (accessControlSystem.GetAccessControlSystemManager() != null
                        && accessControlSystem.GetAccessControlSystemManager().Id == accessControlSystemId)
                    {
                        if (!includeInactive && !accessControlSystem.IsConnected)
                        {
                            return null;
                        }
                        return accessControlSystem;
                    }
                }
            }
            if (includeSystemsBeingCreated)
            {
                lock (_accessControlSystemsBeingCreated)
                {
                    foreach (AccessControlSystem accessControlSystem in _accessControlSystemsBeingCreated)
                    {
                        if (accessControlSystem.GetAccessControlSystemManager() != null
                            && accessControlSystem.GetAccessControlSystemManager().Id == accessControlSystemId)
                        {
                            return accessControlSystem;
                        }
                    }
                }
            }
            // Misses for Guid.Empty are never logged; other misses log at most once per 1000 ms of
            // tick count.
            if (Environment.TickCount - _lastErrorTimestamp >= 1000 && accessControlSystemId != Guid.Empty)
            {
                _lastErrorTimestamp = Environment.TickCount;
                _logger.LogWarning("LookupAccessControlSystem. No access control system found. Id: " + accessControlSystemId);
            }
            return null;
        }

        /// <summary>
        /// Appends to the plugin's list or starts a new one; duplicate system ids are not filtered
        /// out.
        /// </summary>
        static private void AddToMapping(IDictionary<Guid, IList<Guid>> mapping, Guid accessControlPluginId, Guid accessControlSystemId)
        {
            IList<Guid> systemIds;
            if (mapping.TryGetValue(accessControlPluginId, out systemIds))
            {
                systemIds.Add(accessControlSystemId);
            }
            else
            {
                mapping[accessControlPluginId] = new List<Guid>(new[] { accessControlSystemId });
            }
        }

        /// <summary>
        /// Checks, in order, the pending unsaved data, the last save snapshot and finally the
        /// configuration data cache. Data drained by SaveConfiguration therefore stays reachable
        /// until ConfigurationSaved and the cache take over. Returns null when none of them has the
        /// id.
        /// </summary>
        string LookupPersonalizedConfiguration(Guid id)
        {
            _configurationDataLock.EnterReadLock();
            try
            {
                string serializedConfiguration;
                if (_configurationData.TryGetValue(id, out serializedConfiguration))
                {
                    return serializedConfiguration;
                }
                if (_snapshotConfiguration != null)
                {
                    // Copies the snapshot's entries into a list and searches it linearly by id.
                    var entry = new List<ConfigurationData>(_snapshotConfiguration.ConfigurationData).Find(x => x.Id.Equals(id));
                    if (entry != null)
                    {
                        return entry.Data;
                    }
                }
            }
            finally
            {
                _configurationDataLock.ExitReadLock();
            }
            // The cache is read after the read lock is released.
            return _configurationDataCache.GetConfigurationData(id);
        }

        /// <summary>
        /// Uses a cutoff of now minus seven days. For each active system it asks the user handler
        /// to clean up users older than the cutoff, passing the Sids of logged-in users. It also
        /// drops personalized entries of users who are not logged in and whose LastChanged is older
        /// than the cutoff, queuing their mapping ids for deletion. Exceptions are logged, so the
        /// timer keeps running.
        /// </summary>
        void ObsoleteUsersCleanupTimerProc(object state)
        {
            try
            {
                var wantedTimeStamp = DateTime.UtcNow - TimeSpan.FromMilliseconds(OBSOLETE_USERS_MAX_AGE);

                List<Guid> systems;
                lock (_accessControlSystemsPadlock)
                {
                    // System ids are copied under the padlock, so the cleanup itself runs without
                    // blocking lookups.
                    systems = _accessControlSystems.ConvertAll(x => x.GetAccessControlSystemManager().Id);
                }

                var removedData = new List<Guid>();

                foreach (var system in systems)
                {
                    var activeUsers = new List<VideoOS.Common.UserAuthentication.IUser>();
                    lock (_activeAccessControlUsersLock)
                    {
                        IDictionary<string, VideoOS.Common.UserAuthentication.IUser> activeUsersMap;
                        if (_activeAccessControlUsers.TryGetValue(system, out activeUsersMap))
                        {
                            activeUsers = activeUsersMap.Values.ToList();
                        }
                    }
                    _userHandler.UsersCleanupExtended(system, wantedTimeStamp, activeUsers.ConvertAll(x => x.Sid));

                    // Also need to remove all personalized configurations that expired
                    lock (_personalizedConfigurationLock)
                    {
                        IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                        if (_personalizedConfiguration.TryGetValue(system, out users))
                        {
                            // remove names that are not valid anymore first
                            var removeFromUsers = new List<string>();
                            // For example, an entry last changed eight days ago is removed when
                            // its user is not logged in, while one changed six days ago stays.
                            var activeUsersNames = new HashSet<string>(activeUsers.ConvertAll(x => x.Username));
                            foreach (var user in users)
                            {
                                // Only remove entries that have not been active during this time frame (entries may exist while still active, because the current entry is left as is until active configuration fetched)
                                if (!activeUsersNames.Contains(user.Key) && user.Value.LastChanged < wantedTimeStamp)
                                {
                                    removedData.Add(user.Value.MappingId);
                                    removeFromUsers.Add(user.Key);
                                }
                            }
                            // Removal happens after the loop, because removing entries from the
                            // dictionary while enumerating it would throw.
                            foreach (var username in removeFromUsers)
                            {
                                users.Remove(username);
                            }
                            // A system whose entries were all removed is dropped from the map, so
                            // it is not written as an empty element.
                            if (users.Count == 0)
                            {
                                _personalizedConfiguration.Remove(system);
                            }
                        }
                    }
                }
                // The write lock and the dirty flag are touched only when something expired.
                if (removedData.Count > 0)
                {
                    _configurationDataLock.EnterWriteLock();
                    try
                    {
                        _removedConfigurationData.AddRange(removedData);
                    }
                    finally
                    {
                        _configurationDataLock.ExitWriteLock();
                    }
                    ShouldSave = true;
                }
            }
            catch (Exception any)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error running ObsoleteUsersCleanupTimerProc with message: {0}", any.Message), any);
            }
        }

        /// <summary>
        /// For each active system it takes the holders the repository reports as unreferenced and
        /// asks the system for those ids. Holders the system still returns are kept, compared by
        /// id, and the rest are deleted. A disconnected system returns nothing, so all of its
        /// unreferenced holders are deleted. Errors are logged, not thrown.
        /// </summary>
        void ObsoleteCredentialHoldersTimerProc(object state)
        {
            try
            {
                List<Guid> accessControlSystemIds;
                lock (_accessControlSystemsPadlock)
                {
                    accessControlSystemIds = _accessControlSystems.ConvertAll(x => x.GetAccessControlSystemManager().Id);
                }
                foreach (var accessControlSystemId in accessControlSystemIds)
                {
                    var unreferenced = _credentialHoldersRepository.GetUnreferencedCredentialHolders(accessControlSystemId);
                    var credentialHolders = GetCredentialHolders(accessControlSystemId, unreferenced.Select(x => x.AccessControlCredentialHolderId));
                    var wantedToDelete = unreferenced.Except(credentialHolders, new AccessControlCredentialHolderIdComparer());
                    _credentialHoldersRepository.DeleteCredentialHolders(wantedToDelete);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Failed to remove obsolete credential holders. Error: {0}", exception.Message), exception);
            }
        }

        /// <summary>
        /// Invalidates every system's states, then arms the one-shot timer for the next license
        /// expiration, unless no expiration exists (DateTime.MaxValue) or Close has already cleared
        /// the timer.
        /// </summary>
        void InvalidateStatesAndResetTimer()
        {
            var now = DateTime.UtcNow;
            InvalidateStates();
            var nextExpiration = _licenseManager.NextLicenseExpiration(now);
            if (nextExpiration != DateTime.MaxValue)
            {
                var time = nextExpiration - DateTime.UtcNow;
                if (time >= TimeSpan.Zero)
                {
                    lock (_licenseExpirationTimerLock)
                    {
                        if (_licenseExpirationTimer == null)
                        {
                            return;
                        }
                        // The interval is clamped to Int32.MaxValue milliseconds: an expiration 30
                        // days away, 2,592,000,000 ms, waits only about 24.8 days, after which the
                        // elapsed handler recomputes and waits again.
                        var totalMilliseconds = Math.Min(time.TotalMilliseconds + 1, Int32.MaxValue);
                        _licenseExpirationTimer.Interval = totalMilliseconds;
                        _licenseExpirationTimer.Start();
                    }
                }
                else
                {
                    // An expiration that has already passed by the time the interval is computed
                    // invalidates the states again and recomputes from a fresh now.
                    InvalidateStatesAndResetTimer();
                }
            }
        }

        void LicenseExpirationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            InvalidateStatesAndResetTimer();
        }

        /// <summary>
        /// Stops the pending expiry timer, reschedules it from the updated license, and logs the
        /// licenses of all active systems when there are any; after Close it returns without doing
        /// anything.
        /// </summary>
        void LicenseManager_LicenseUpdated(object sender, System.EventArgs e)
        {
            lock (_licenseExpirationTimerLock)
            {
                if (_licenseExpirationTimer == null)
                {
                    return;
                }
                _licenseExpirationTimer.Stop();
            }
            InvalidateStatesAndResetTimer();

            List<Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager> systemManagers;
            lock (_accessControlSystemsPadlock)
            {
                systemManagers = _accessControlSystems.Select(s => s.GetAccessControlSystemManager()).ToList();
            }

            if (systemManagers.Count > 0)
            {
                _logger.LogInformation("Access control license updated.");
                _accessControlLogger.LogSystemLicenses(systemManagers);
            }
        }

        /// <summary>
        /// Works on a copy of the list, so the per-system invalidation runs without the padlock.
        /// </summary>
        void InvalidateStates()
        {
            List<IAccessControlSystem> accessControlSystems;
            lock (_accessControlSystemsPadlock)
            {
                accessControlSystems = _accessControlSystems.ToList();
            }
            foreach (var accessControlSystem in accessControlSystems)
            {
                accessControlSystem.InvalidateStatesDueToLicenseChange();
            }
        }

        /// <summary>
        /// Returns the parsed app setting, or the default when the key is missing, blank,
        /// unparsable or the configuration cannot be read; only configuration and argument-range
        /// errors are caught and logged.
        /// </summary>
        TimeSpan GetAppConfigSettingAsTimeSpan(string key, TimeSpan defaultValue)
        {
            try
            {
                var settingAsText = ConfigurationManager.AppSettings.Get(key);
                TimeSpan result;
                if (!string.IsNullOrWhiteSpace(settingAsText) && TimeSpan.TryParse(settingAsText, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
            }
            catch (Exception exception) when (exception is ConfigurationErrorsException || exception is ArgumentOutOfRangeException)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "{0} failed.", key), exception);
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns an empty string for an unknown or disconnected system, which the event handler
        /// then skips.
        /// </summary>
        string GetZoneName(Guid systemGuid, string zoneId)
        {
            var accessControlSystem = LookupAccessControlSystem(systemGuid, false, false);
            if (accessControlSystem == null)
            {
                return string.Empty;
            }
            return accessControlSystem.GetZoneName(zoneId);
        }

        #region IConfigurable
        /// <summary>
        /// Matches the root element name that SaveConfiguration writes.
        /// </summary>
        public string ConfigurationName
        {
            get { return "AccessControlEnvironment"; }
        }

        /// <summary>
        /// A null node leaves everything unchanged, while a missing GlobalSettings,
        /// UserDefinedCategories or AccessControlSystems node throws. It rebuilds the
        /// plugin-to-system map that Init uses. It also rebuilds the personalized entries from
        /// scratch, so entries absent from the XML are gone after a reload.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode == null)
            {
                return;
            }
            var globalSettingsNode = configurationNode["GlobalSettings"];
            if (globalSettingsNode == null)
            {
                throw new ArgumentException("No GlobalSettings node found");
            }
            GlobalSettings.Deserialize(globalSettingsNode);
            if (_firstTimeLoad)
            {
                GlobalSettings.SettingsChanged += GlobalSettings_SettingsChanged;
            }

            var categoriesNode = configurationNode["UserDefinedCategories"];
            if (categoriesNode == null)
            {
                throw new ArgumentException("No UserDefinedCategories node found");
            }
            CategoryHandler.SetUserDefinedCategories(categoriesNode.InnerXml);
            if (_firstTimeLoad)
            {
                CategoryHandler.UserDefinedCategoriesChanged += CategoryHandler_UserDefinedCategoriesChanged;
            }
            var systemsNode = configurationNode["AccessControlSystems"];
            if (systemsNode == null)
            {
                throw new ArgumentException("No AccessControlSystems node found");
            }
            // The map is cleared first, so only the systems in this document are rebuilt by Init.
            lock (_loadedPluginToSystems)
            {
                _loadedPluginToSystems.Clear();
                foreach (XmlNode pluginNode in systemsNode.SelectNodes("AccessControlPlugin"))
                {
                    var pluginId = new Guid(pluginNode.Attributes["Id"].InnerText);
                    foreach (XmlNode systemNode in pluginNode.SelectNodes("AccessControlSystem"))
                    {
                        var systemId = new Guid(systemNode.Attributes["Id"].InnerText);
                        AddToMapping(_loadedPluginToSystems, pluginId, systemId);
                    }
                }
            }

            // Try to match up all personalized configurations with Access Control Systems
            lock (_personalizedConfigurationLock)
            {
                _personalizedConfiguration.Clear();

                // The same fixed culture is used when SaveConfiguration writes LastChanged, so the
                // number parses the same way on any machine.
                var culture = new CultureInfo("en-US");
                var personalizedConfigurationNodes = configurationNode["PersonalizedConfigurations"];
                if (personalizedConfigurationNodes != null)
                {
                    foreach (XmlNode personalizedConfigurationNode in personalizedConfigurationNodes.SelectNodes("PersonalizedConfiguration"))
                    {
                        var accessControlSystemElement = personalizedConfigurationNode["AccessControlSystem"];
                        if (accessControlSystemElement != null)
                        {
                            var accessControlSystemId = new Guid(accessControlSystemElement.Attributes["Id"].InnerText);
                            foreach (XmlNode userNode in accessControlSystemElement.SelectNodes("Users"))
                            {
                                var userName = (userNode.Attributes["Username"])?.InnerText;
                                if (userName == null) userName = userNode.Attributes["UserName"]?.InnerText; // Use for handling upgrade

                                var id = new Guid(userNode.Attributes["MappingId"].InnerText);
                                // LastChanged holds DateTime.ToBinary output, so FromBinary
                                // restores the value including its kind.
                                var lastChanged = DateTime.FromBinary(
                                    long.Parse(userNode.Attributes["LastChanged"].InnerText,
                                        NumberStyles.Any,
                                        culture));
                                var configVersionAttribute = userNode.Attributes["ConfigVersion"];
                                string configVersion = null;
                                if (configVersionAttribute != null)
                                {
                                    configVersion = configVersionAttribute.InnerText;
                                }

                                IDictionary<string, AccessControlPersonalizedConfigurationData> users;
                                if (!_personalizedConfiguration.TryGetValue(accessControlSystemId, out users))
                                {
                                    users = new Dictionary<string, AccessControlPersonalizedConfigurationData>();
                                    _personalizedConfiguration.Add(accessControlSystemId, users);
                                }
                                // The indexer overwrites, so if a user name appears twice for a
                                // system the last entry wins.
                                users[userName] =
                                    new AccessControlPersonalizedConfigurationData(id, configVersion, lastChanged);
                            }
                        }
                    }
                }
            }

            _firstTimeLoad = false;
        }

        public void CreateDefaultConfiguration()
        {
        }

        /// <summary>
        /// Returns the pending snapshot if one exists. Otherwise it writes the environment XML
        /// (version, global settings, categories, plugin-to-system ids and personalized entries)
        /// and moves the pending and removed data into a new snapshot. The snapshot is kept until
        /// ConfigurationSaved. ShouldSave is cleared first, so changes made during the save mark it
        /// dirty again.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            ShouldSave = false;
            var configurationData = new List<ConfigurationData>();
            var removedData = new List<Guid>();
            _configurationDataLock.EnterWriteLock();
            try
            {
                // An unconfirmed snapshot is handed out again, so changes queued since then wait
                // for the following save.
                if (_snapshotConfiguration != null)
                {
                    return _snapshotConfiguration;
                }
                var xmlBuilder = new StringBuilder();

                using (var writer = XmlWriter.Create(xmlBuilder, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    writer.WriteStartElement("AccessControlEnvironment");

                    writer.WriteElementString("Version", AssemblyInfo.CompareVersion);

                    writer.WriteStartElement("GlobalSettings");
                    writer.WriteRaw(GlobalSettings.Serialize());
                    writer.WriteEndElement();

                    writer.WriteStartElement("UserDefinedCategories");

                    writer.WriteRaw(CategoryHandler.SerializeUserDefinedCategories());

                    writer.WriteEndElement();

                    writer.WriteStartElement("AccessControlSystems");

                    // Plugins whose systems never loaded keep their stored ids; see
                    // FindSystemsToSave.
                    foreach (var pluginToSystem in FindSystemsToSave())
                    {
                        writer.WriteStartElement("AccessControlPlugin");
                        writer.WriteAttributeString("Id", pluginToSystem.Key.ToString());

                        foreach (var systemId in pluginToSystem.Value)
                        {
                            writer.WriteStartElement("AccessControlSystem");
                            writer.WriteAttributeString("Id", systemId.ToString());
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    writer.WriteStartElement("PersonalizedConfigurations");
                    lock (_personalizedConfigurationLock)
                    {
                        var culture = new CultureInfo("en-US");

                        foreach (var system in _personalizedConfiguration)
                        {
                            writer.WriteStartElement("PersonalizedConfiguration");
                            writer.WriteStartElement("AccessControlSystem");
                            writer.WriteAttributeString("Id", system.Key.ToString());
                            foreach (var user in system.Value)
                            {
                                writer.WriteStartElement("Users");
                                writer.WriteAttributeString("Username", user.Key);
                                writer.WriteAttributeString("MappingId", user.Value.MappingId.ToString());
                                writer.WriteAttributeString("LastChanged", user.Value.LastChanged.ToBinary().ToString(culture));
                                if (user.Value.ConfigVersion != null)
                                {
                                    writer.WriteAttributeString("ConfigVersion", user.Value.ConfigVersion);
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                // Personal Configurations (AC Access Control Configuration)
                foreach (var configuration in _configurationData)
                {
                    // A key that was also queued for removal is left out, so a deleted system's
                    // last pending configuration is not written back.
                    if (!_removedConfigurationData.Contains(configuration.Key))
                    {
                        configurationData.Add(new ConfigurationData(configuration.Key, configuration.Value));
                    }
                }
                // Both lists are emptied here, so each change is written once; the snapshot now
                // holds the only copy until ConfigurationSaved.
                _configurationData.Clear();

                removedData.AddRange(_removedConfigurationData);
                _removedConfigurationData.Clear();

                _snapshotConfiguration = new VideoOS.EventServer.Common.Domain.Configuration.Configuration(xmlBuilder.ToString(), configurationData.ToArray(),
                    removedData.ToArray());

                return _snapshotConfiguration;
            }
            finally
            {
                _configurationDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Maps plugin ids to the ids of the active systems. For plugins that are not loaded, it
        /// also copies the systems recorded at load time, so their stored configuration survives a
        /// save even though no system object exists for them.
        /// </summary>
        IDictionary<Guid, IList<Guid>> FindSystemsToSave()
        {
            var accessControlPluginIdToSystems = new Dictionary<Guid, IList<Guid>>();

            lock (_accessControlSystemsPadlock)
            {
                foreach (var accessControlSystem in _accessControlSystems)
                {
                    var pluginId = accessControlSystem.GetAccessControlSystemManager().PluginId;
                    var systemId = accessControlSystem.GetAccessControlSystemManager().Id;
                    AddToMapping(accessControlPluginIdToSystems, pluginId, systemId);
                }
            }

            HashSet<Guid> pluginIdCache;
            lock (_accessControlPlugins)
            {
                pluginIdCache =
                    new HashSet<Guid>(_accessControlPlugins.Select(plugin => plugin.Id));
            }

            lock (_loadedPluginToSystems)
            {
                foreach (var pluginId in _loadedPluginToSystems)
                {
                    if (!pluginIdCache.Contains(pluginId.Key))
                    {
                        // if plugin was not loaded then the systems in this mapping was not created and needs to be included in plugin to system-id mapping
                        foreach (var systemId in pluginId.Value)
                        {
                            AddToMapping(accessControlPluginIdToSystems, pluginId.Key, systemId);
                        }
                    }
                }
            }

            return accessControlPluginIdToSystems;
        }

        /// <summary>
        /// Confirms the last save by dropping the snapshot, so the next SaveConfiguration builds a
        /// new one and lookups fall back to the cache.
        /// </summary>
        public void ConfigurationSaved()
        {
            _configurationDataLock.EnterWriteLock();
            try
            {
                _snapshotConfiguration = null;
            }
            finally
            {
                _configurationDataLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Must be called before Init and before any personalized lookup reaches the cache
        /// fallback.
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            _configurationDataCache = configurationDataCache;
        }

        /// <summary>
        /// Set by any change that must be persisted and cleared at the start of SaveConfiguration.
        /// </summary>
        public bool ShouldSave { get; private set; }
        #endregion


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes the settings handler and the static category handler, then disposes the
        /// license manager, the reader-writer lock and the two cleanup timers; the license timer
        /// and the delayed credential timer are released in Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                GlobalSettings.SettingsChanged -= GlobalSettings_SettingsChanged;
                CategoryHandler.UserDefinedCategoriesChanged -= CategoryHandler_UserDefinedCategoriesChanged;
                _licenseManager.Dispose();
                _configurationDataLock.Dispose();
                _obsoleteUsersCleanupTimer.Dispose();
                _obsoleteCredentialHoldersCleanupTimer.Dispose();
            }
        }
    }
}
