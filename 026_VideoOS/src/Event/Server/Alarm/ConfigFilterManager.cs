/*
 * Keeps the event server's catalogue of alarm event types and answers lookups against it. Two
 * separately locked stores are shared: a message-keyed table of built-in system filters, filled by
 * AddXPCOSystemTypes during Start when the default host has a config host, and a GUID-keyed map of
 * EventType objects built by LoadEventTypes from those filters, repository hardware and devices,
 * plugin providers and the access-control provider, where the first entry seen for an ID wins.
 * Start must run before the query methods return anything useful, because it stores the providers
 * and feature flags, fills both stores and launches a background thread. That thread rebuilds only
 * the hardware and device entries whenever ConfigurationChanged messages arrive.
 * ReloadPluginEventTypes replaces the entries of one source kind, and Close stops the watcher
 * thread.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Resources.Strings;
using VideoOS.Event.Server.Communication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Util;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;
using EventType = VideoOS.EventServer.Common.Domain.Config.EventType;
using VideoOS.EventServer.DRARIVEL.Plugins;
using Integration::VideoOS.Common.Integration.Definition.Event;

namespace VideoOS.Event.Server.Alarm
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// The ConfigFilterManager class loads event types from different XPCO subsystems
    /// and provides access to the event types via methods, such as GetEventTypes, GetEventTypeGroups etc.
    /// </summary>
    internal class ConfigFilterManager : IConfigFilterManager, IConfigFilterMessageManager, IDisposable
    {
        /// <summary>
        /// Created once by Start and cleared by Close; while it is non-null, a second Start call
        /// does not launch another watcher.
        /// </summary>
        private Thread _configurationChangeWatcherThread;
        /// <summary>
        /// Volatile so the watcher loop, which runs on its own thread, sees the stop request set by
        /// Close without a lock.
        /// </summary>
        private volatile bool _closeConfigurationWatcherThread;
        /// <summary>
        /// Null until Start runs, which is why the query methods read it with ?. and treat a
        /// missing value as every feature being off.
        /// </summary>
        private IFeatureFlags _featureFlags;
        private IPacketHandlerProvider _packetHandlerProvider;
        private IPluginsEventTypesProvider _pluginsEventTypesProvider;
        private IPluginsEventGroupsProvider _pluginsEventGroupsProvider;
        private readonly IServerConfigManagerProvider _serverConfigManagerProvider;
        /// <summary>
        /// Central map from event type ID to EventType, holding system, hardware, device and plugin
        /// entries together; guarded by _pluginMessageMappingLock, as are the three maps below.
        /// </summary>
        private readonly Dictionary<Guid, EventType> _eventTypeMapping = new Dictionary<Guid, EventType>();
        /// <summary>
        /// Records which IDs in _eventTypeMapping were added for each source kind, so
        /// ReloadPluginEventTypes can remove exactly those before re-adding the kind's current
        /// list.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _pluginEventTypeMapping = new Dictionary<Guid, List<Guid>>();
        /// <summary>
        /// Remembers the repository items behind hardware entries so ReloadItemEventTypes can
        /// remove their IDs and GetHardwareEventTypes can re-localize their names;
        /// _deviceEventTypeMapping does the same for devices.
        /// </summary>
        private readonly Dictionary<Guid, BaseItem> _hardwareEventTypeMapping = new Dictionary<Guid, BaseItem>();
        private readonly Dictionary<Guid, BaseItem> _deviceEventTypeMapping = new Dictionary<Guid, BaseItem>();

        /// <summary>
        /// System filters keyed by their English message text, compared with the default
        /// case-sensitive string comparer; guarded by _messagesLock, not by the mapping lock.
        /// </summary>
        private readonly Dictionary<string, ConfigFilterDetail> _messages = new Dictionary<string, ConfigFilterDetail>();
        private readonly ReaderWriterLockSlim _messagesLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Despite its name, this lock guards all four GUID-keyed maps, not only the plugin map.
        /// </summary>
        private readonly ReaderWriterLockSlim _pluginMessageMappingLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Created when the object is constructed; LoadEventTypes and ReloadPluginEventTypes use it
        /// instead of the plugin provider for the access-control server kind.
        /// </summary>
        private readonly IDrarivelEventTypeProvider _accessControlEventTypeProvider = EventTypeProviderFactory.CreateACEventTypeProvider();
        private IItemRepository _itemRepository;

        /// <summary>
        /// Fallback culture for ParseCultureInfo, and the culture in which plugin event type
        /// messages are cached in _eventTypeMapping.
        /// </summary>
        private static CultureInfo _defaultCulture = new CultureInfo("en-US");

        /// <summary>
        /// Initializes an instance of the ConfigFilterManager class.
        /// </summary>
        /// <param name="serverConfigManagerProvider"></param>
        public ConfigFilterManager(IServerConfigManagerProvider serverConfigManagerProvider)
        {
            // Only the config manager provider is kept here; everything else is supplied by Start,
            // so the object cannot serve lookups until then.
            _serverConfigManagerProvider = serverConfigManagerProvider;
        }

        /// <summary>
        /// Dictionary mapping event id to group id
        /// </summary>
        public Dictionary<Guid, Guid> AllEventTypeGroups
        {
            get
            {
                _pluginMessageMappingLock.EnterReadLock();
                try
                {
                    // Returns a fresh dictionary built under the read lock, so callers can
                    // enumerate it while the watcher thread rewrites the underlying map.
                    return _eventTypeMapping.ToDictionary(item => item.Key, item => item.Value.GroupID);
                }
                finally
                {
                    _pluginMessageMappingLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Initiales the ConfigFilterManager for usage.
        /// </summary>
        /// <param name="featureFlags"></param>
        /// <param name="packetHandlerProvider"></param>
        /// <param name="pluginsEventTypesProvider"></param>
        /// <param name="pluginsEventGroupsProvider"></param>
        /// <param name="itemRepository"></param>
        /// <exception cref="ArgumentNullException">In case any of the parameters are null</exception>
        public void Start(IFeatureFlags featureFlags, IPacketHandlerProvider packetHandlerProvider, IPluginsEventTypesProvider pluginsEventTypesProvider,
                IPluginsEventGroupsProvider pluginsEventGroupsProvider, IItemRepository itemRepository)
        {
            // Every dependency is checked before any state is touched, so a null argument leaves
            // the manager exactly as it was.
            _featureFlags = featureFlags ?? throw new ArgumentNullException(nameof(featureFlags));
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
            _pluginsEventTypesProvider = pluginsEventTypesProvider ?? throw new ArgumentNullException(nameof(pluginsEventTypesProvider));
            _pluginsEventGroupsProvider = pluginsEventGroupsProvider ?? throw new ArgumentNullException(nameof(pluginsEventGroupsProvider));
            _itemRepository = itemRepository ?? throw new ArgumentNullException(nameof(itemRepository));

            // System filters must be in _messages before LoadEventTypes runs, because
            // LoadEventTypes copies them into _eventTypeMapping first and they therefore win any
            // ID clash with hardware, devices or plugins.
            AddSystemTypes();

            // Register a thread, to receive message when a device add/remove/change name
            if (_configurationChangeWatcherThread == null)
            {
                // Reset in case an earlier Close set it; otherwise the new thread's loop would
                // exit at once.
                _closeConfigurationWatcherThread = false;
                _configurationChangeWatcherThread = new Thread(ConfigurationWatcherThread, ThreadConstants.DefaultThreadStackSize);
                _configurationChangeWatcherThread.Name = "ConfigFilterManager";
                _configurationChangeWatcherThread.Start();
            }

            // Runs after the watcher has started, so a configuration change arriving during this
            // load triggers a later rebuild of the hardware and device entries.
            LoadEventTypes();
        }

        /// <summary>
        /// Closes down the manager, stops all threads and unregisters message recipients properly.
        /// </summary>
        public void Close()
        {
            // unregister
            if (_configurationChangeWatcherThread != null)
            {
                // The watcher checks this flag once per loop pass, roughly every 50 ms, so Join
                // waits at most one sleep plus any reload already under way.
                _closeConfigurationWatcherThread = true;
                _configurationChangeWatcherThread.Join();
                // Clearing the reference lets a later Start launch a fresh watcher thread.
                _configurationChangeWatcherThread = null;
            }
        }

        /// <summary>
        /// Gets all the configured event types.
        /// </summary>
        /// <param name="cultureStr">Culture string for the localization</param>
        /// <returns>An object of type EventType</returns>
        public virtual EventType[] GetEventTypes(string cultureStr)
        {
            // Bit mask whose XPCO bit is set when any configured host is a CorporateSmartClient,
            // and is zero otherwise.
            TargetServerType currentTargetServerType = GetCurrentServerTypes();

            List<EventType> retEventTypes = new List<EventType>();
            CultureInfo cultureInfo = ParseCultureInfo(cultureStr);
            // Returns an empty array before Start, since the ?. comparison is false while
            // _featureFlags is null.
            if (_featureFlags?.IsAlarmsSystemFeatureEnabled == true)
            {
                // AllFilters hands back a copy, so the loop runs without holding _messagesLock; if
                // the XPCO bit is clear, the test below fails on every pass and no system type is
                // added.
                foreach (ConfigFilterDetail eventType in AllFilters)
                {
                    // System types are added only when the bitmask from GetCurrentServerTypes has
                    // the XPCO (corporate management server) bit set.
                    if ((TargetServerType.XPCO & currentTargetServerType) > 0)
                    {
                        // Unlike the cached entries, system types are built here with the caller's
                        // culture, so their messages come back localized.
                        retEventTypes.Add(CreateSystemEventType(eventType, cultureInfo));
                    }
                }

                // Hardware and device types need both the system and the plugin flag to be set;
                // plugin types below need only the plugin flag.
                if (_featureFlags?.IsAlarmsPluginFeatureEnabled == true)
                {
                    retEventTypes.AddRange(GetHardwareEventTypes(cultureInfo));
                }
            }
            if (_featureFlags?.IsAlarmsPluginFeatureEnabled == true)
            {
                // Plugin types are fetched from the provider in the requested culture rather than
                // read from the en-US copies cached in _eventTypeMapping.
                retEventTypes.AddRange(GetPluginEventTypes(cultureInfo));
            }
            return retEventTypes.ToArray();
        }

        /// <summary>
        /// Gets the configured event type using the give eventId
        /// </summary>
        /// <param name="eventId">The id of the sought event type.</param>
        /// <returns>An object of type EventType</returns>
        /// <exception cref="KeyNotFoundException">If the sought event type is not found.</exception>
        public EventType GetEventType(Guid eventId)
        {
            _pluginMessageMappingLock.EnterReadLock();
            try
            {
                // The read lock is released by the finally block on both the found and the
                // not-found path before the exception below is thrown.
                if (_eventTypeMapping.TryGetValue(eventId, out var eventType))
                {
                    return eventType;
                }
            }
            finally
            {
                _pluginMessageMappingLock.ExitReadLock();
            }

            throw new KeyNotFoundException(string.Format("Unable to find event type with ID: {0}", eventId));
        }

        /// <summary>
        /// Gets all the configured event type groups.
        /// </summary>
        /// <param name="cultureStr">Culture string for the localization</param>
        /// <returns>An array of event type groups.</returns>
        public EventTypeGroup[] GetEventTypeGroups(string cultureStr)
        {
            // Get Client Sources or Manager Sources if it applies.
            GetCurrentServerTypes();
            // Keyed by group ID, so a plugin group whose ID matches a built-in group is skipped
            // and the built-in name is kept.
            Dictionary<Guid, EventTypeGroup> retGroups = new Dictionary<Guid, EventTypeGroup>();
            CultureInfo cultureInfo = ParseCultureInfo(cultureStr);
            if (_featureFlags?.IsAlarmsSystemFeatureEnabled == true)
            {
                // The same host check as AddSystemTypes: the built-in groups are offered only when
                // the default host has a config host entry.
                Guid hostGuid = _serverConfigManagerProvider.GetServerConfigManager().DefaultHostGuid;  // by definition
                // Is local host MeltaLio Corporate/MeltaLio Smart Client
                if (_serverConfigManagerProvider.GetServerConfigManager().GetConfigHost(hostGuid) != null)
                {
                    retGroups.Add(Constants.DeviceEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_DeviceEvents", cultureInfo), Constants.DeviceEventsGroup));
                    retGroups.Add(Constants.HardwareEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_HardwareEvents", cultureInfo), Constants.HardwareEventsGroup));
                    retGroups.Add(Constants.SystemEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_SystemEvents", cultureInfo), Constants.SystemEventsGroup));
                    retGroups.Add(Constants.RecordingServerEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_RecordServerEvents", cultureInfo), Constants.RecordingServerEventsGroup));
                    retGroups.Add(Constants.ExternalEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_ExternalEvents", cultureInfo), Constants.ExternalEventsGroup));
                    retGroups.Add(Constants.SystemMonitorEventsGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_SystemMonitorEvents", cultureInfo), Constants.SystemMonitorEventsGroup));
                }

                // The unknown group is added whenever the system flag is on, even without a config
                // host, because LookupGroupId falls back to this ID.
                retGroups.Add(Constants.UnknownEventGroup, new EventTypeGroup(Resources.Strings.EventServerResources.ResourceManager.GetString("EventTypeGroup_NoGroup", cultureInfo), Constants.UnknownEventGroup));
            }

            // Get all event types defined in all all plug-ins
            if (_featureFlags?.IsAlarmsPluginFeatureEnabled == true)
            {
                // Plugin groups are added after the built-in ones, so for a repeated ID the first
                // occurrence stays and later ones are dropped.
                IEnumerable<EventGroup> pluginGroups = _pluginsEventGroupsProvider.GetEventGroups(cultureInfo);
                foreach (var eventType in pluginGroups)
                {
                    if (!retGroups.ContainsKey(eventType.ID))
                    {
                        EventTypeGroup newEventGroup = new EventTypeGroup(eventType.Name, eventType.ID);
                        retGroups.Add(eventType.ID, newEventGroup);
                    }
                }
            }

            return retGroups.Values.ToArray();
        }

        /// <summary>
        /// Returns opening event, if the parameter is a closing event
        /// </summary>
        /// <param name="closingMsg">The closing event to look up from.</param>
        /// <returns>Id from opening message</returns>
        public Guid FindOpeningMsgId(string closingMsg)
        {
            _messagesLock.EnterReadLock();
            try
            {
                // Linear scan that returns the ID of the first filter whose MessageClose equals
                // the argument; for example, 'Disabled' is registered with closing message
                // 'Enabled', so passing 'Enabled' finds the 'Disabled' entry.
                foreach (ConfigFilterDetail msgFilter in _messages.Values)
                {
                    if (msgFilter.MessageClose == closingMsg)
                    {
                        return msgFilter.ID;
                    }
                }
                // Guid.Empty means no filter names the argument as its closing message.
                return Guid.Empty;
            }
            finally
            {
                _messagesLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns config filter detail for a specific message
        /// </summary>
        /// <param name="msg">The message to check on</param>
        /// <returns>Message details, of type ConfigFilterDetail or null if not found</returns>
        public ConfigFilterDetail GetMsgDetail(string msg)
        {
            _messagesLock.EnterReadLock();
            try
            {
                // Exact, case-sensitive lookup by message text; a null message is not guarded here
                // and makes TryGetValue throw.
                if (_messages.TryGetValue(msg, out var returnValue))
                {
                    return returnValue;
                }
                return null;
            }
            finally
            {
                _messagesLock.ExitReadLock();
            }
        }

        /// <summary>
        /// If an event time is "registered" with a message we can look up the message, which is typcially a localized string.
        /// </summary>
        /// <param name="eventId">The event ID as string to look up with.</param>
        /// <returns>The eventId as message if not found, else the messsage looked up is returned.</returns>
        public string LookupMessage(string eventId)
        {
            Guid eventGuid;
            // A string that is not a valid GUID, or a GUID that is not in the map, makes the
            // method return the argument unchanged rather than fail.
            if (Guid.TryParse(eventId, out eventGuid))
            {
                _pluginMessageMappingLock.EnterReadLock();
                try
                {
                    if (_eventTypeMapping.TryGetValue(eventGuid, out var eventType))
                    {
                        // This is the cached message: en-US for plugin types and the repository
                        // item name for hardware and devices.
                        return eventType.Message;
                    }
                }
                finally
                {
                    _pluginMessageMappingLock.ExitReadLock();
                }
            }
            return eventId;
        }

        /// <summary>
        /// Returns the group id for a given event id
        /// </summary>
        /// <param name="eventTypeId">The event type guid for the sought event type group ID</param>
        /// <returns>An object, of type Guid, with the event type group.</returns>
        public Guid LookupGroupId(Guid eventTypeId)
        {
            _pluginMessageMappingLock.EnterReadLock();
            try
            {
                if (_eventTypeMapping.TryGetValue(eventTypeId, out var eventType))
                {
                    return eventType.GroupID;
                }
                // Unmapped IDs are reported as belonging to the unknown group instead of raising
                // an error.
                return Constants.UnknownEventGroup;
            }
            finally
            {
                _pluginMessageMappingLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Add/modify message filters
        /// </summary>
        private void AddSetMsgFilter(string msg, Guid id, Guid groupId, string msgClose, Guid closeId, bool check, string sources)
        {
            _messagesLock.EnterWriteLock();
            try
            {
                // When a filter already exists for this message, only its enable flag is updated
                // and the other arguments are ignored, so the first registration's IDs and sources
                // stay in effect.
                if (_messages.TryGetValue(msg, out var alarmLogMessage))
                {
                    alarmLogMessage.eventEnable = check;
                    return;
                }
                // The message text itself is the key, so two filters can share an ID but not a
                // message.
                _messages.Add(msg, new ConfigFilterDetail(check, msg, id, groupId, msgClose, closeId, sources));
            }
            finally
            {
                _messagesLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Iterates f Pool of message, while some message are not being applied at the moment
        /// </summary>
        private void AddXPCOSystemTypes()
        {
            // System events
            AddSetMsgFilter("Disabled", EventMessageIds.Disabled, Constants.SystemEventsGroup, "Enabled", EventMessageIds.Enabled, true, "CIOHM");
            // Closing entries are registered with an empty closing message and Guid.Empty, which
            // marks them as the end of an opening/closing pair rather than as the start of one.
            AddSetMsgFilter("Enabled", EventMessageIds.Enabled, Constants.SystemEventsGroup, "", Guid.Empty, true, "CIOHM");
            AddSetMsgFilter("Not Responding", EventMessageIds.NotResponding, Constants.SystemEventsGroup, "Responding", EventMessageIds.Responding, true, "CH");
            AddSetMsgFilter("Responding", EventMessageIds.Responding, Constants.SystemEventsGroup, "", Guid.Empty, true, "CH");
            // The only entry here registered with its enable flag false; a later AddSetMsgFilter
            // call can switch it on.
            AddSetMsgFilter("Motion Detected", EventMessageIds.MotionDetected, Constants.SystemEventsGroup, "Motion Stopped", EventMessageIds.MotionEnd, false, "C");
            AddSetMsgFilter("Motion Stopped", EventMessageIds.MotionEnd, Constants.SystemEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Output Activated", EventMessageIds.OutputActivated, Constants.SystemEventsGroup, "Output Deactivated", EventMessageIds.OutputDeactivated, true, "O");
            AddSetMsgFilter("Output Deactivated", EventMessageIds.OutputDeactivated, Constants.SystemEventsGroup, "", Guid.Empty, true, "O");
            AddSetMsgFilter("Running Out of Disk Space", EventMessageIds.RunningOutOfDiskSpace, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Server Not Responding", EventMessageIds.ServerNotResponding, Constants.SystemEventsGroup, "Server Responding", EventMessageIds.ServerResponding, true, "S");
            AddSetMsgFilter("Server Responding", EventMessageIds.ServerResponding, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Settings Changed", EventMessageIds.SettingsChanged, Constants.SystemEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Settings Changed Error", EventMessageIds.SettingsChangedError, Constants.SystemEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Input Activated", EventMessageIds.InputActivated, Constants.SystemEventsGroup, "Input Deactivated", EventMessageIds.InputDeactivated, true, "I");
            AddSetMsgFilter("Input Deactivated", EventMessageIds.InputDeactivated, Constants.SystemEventsGroup, "", Guid.Empty, true, "I");

            // New Events:
            AddSetMsgFilter("Scheduled password change started", BuiltInEventTypes.EventIDs.ScheduledPasswordChangeStarted, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Scheduled password change completed successfully", BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedSuccessfully, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Scheduled password change completed with errors", BuiltInEventTypes.EventIDs.ScheduledPasswordChangeCompletedWithErrors, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Failover management server started", BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Device License Removed", BuiltInEventTypes.EventIDs.DeviceLicenseRemoved, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("System configuration changed", BuiltInEventTypes.EventIDs.SystemConfigurationChanged, Constants.SystemEventsGroup, "", Guid.Empty, true, "S");

            // System Monitor Events
            AddSetMsgFilter("CPU Usage Critical", BuiltInEventTypes.EventIDs.CPUUsageCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("CPU Usage Normal", BuiltInEventTypes.EventIDs.CPUUsageNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("CPU Usage Warning", BuiltInEventTypes.EventIDs.CPUUsageWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Memory Usage Critical", BuiltInEventTypes.EventIDs.MemoryUsageCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Memory Usage Normal", BuiltInEventTypes.EventIDs.MemoryUsageNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Memory Usage Warning", BuiltInEventTypes.EventIDs.MemoryUsageWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Live FPS Critical", BuiltInEventTypes.EventIDs.LiveFPSCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Live FPS Normal", BuiltInEventTypes.EventIDs.LiveFPSNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Live FPS Warning", BuiltInEventTypes.EventIDs.LiveFPSWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Recording FPS Critical", BuiltInEventTypes.EventIDs.RecordingFPSCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Recording FPS Normal", BuiltInEventTypes.EventIDs.RecordingFPSNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Recording FPS Warning", BuiltInEventTypes.EventIDs.RecordingFPSWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Used Space Critical", BuiltInEventTypes.EventIDs.UsedSpaceCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Used Space Normal", BuiltInEventTypes.EventIDs.UsedSpaceNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Used Space Warning", BuiltInEventTypes.EventIDs.UsedSpaceWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "C");
            AddSetMsgFilter("Free Space Critical", BuiltInEventTypes.EventIDs.FreeSpaceCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Free Space Normal", BuiltInEventTypes.EventIDs.FreeSpaceNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Free Space Warning", BuiltInEventTypes.EventIDs.FreeSpaceWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            // Retention Time events are available in case of an advanced data storage scenario.
            AddSetMsgFilter("Retention Time Critical", BuiltInEventTypes.EventIDs.RetentionTimeCritical, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Retention Time Normal", BuiltInEventTypes.EventIDs.RetentionTimeNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Retention Time Warning", BuiltInEventTypes.EventIDs.RetentionTimeWarning, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");
            // This pair takes its closing message from EventMessages rather than a literal, and
            // the same constant keys the closing entry on the next line, so FindOpeningMsgId can
            // match the two.
            AddSetMsgFilter("Service Available Critical", BuiltInEventTypes.EventIDs.ServiceAvailableCritical, Constants.SystemMonitorEventsGroup, EventMessages.ServiceAvailableNormal, BuiltInEventTypes.EventIDs.ServiceAvailableNormal, true, "S");
            AddSetMsgFilter(EventMessages.ServiceAvailableNormal, BuiltInEventTypes.EventIDs.ServiceAvailableNormal, Constants.SystemMonitorEventsGroup, "", Guid.Empty, true, "S");

            // External Events Group
            AddSetMsgFilter("External Event", EventMessageIds.ExternalEvent, Constants.ExternalEventsGroup, "", Guid.Empty, true, "I");

            // Recording Server Events
            AddSetMsgFilter("Database being repaired", EventMessageIds.DatabaseBeingRepaired, Constants.RecordingServerEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Archive Failure: Disk Unavailable", EventMessageIds.ArchiveFailureDiskUnavailable, Constants.RecordingServerEventsGroup, "Archive Disk Available", EventMessageIds.ArchiveDiskAvailable, true, "S");
            AddSetMsgFilter("Archive Disk Available", EventMessageIds.ArchiveDiskAvailable, Constants.RecordingServerEventsGroup, "", Guid.Empty, true, "S");
            AddSetMsgFilter("Recording Storage Failure: Disk Unavailable", EventMessageIds.DatabaseDiskUnavailable, Constants.RecordingServerEventsGroup, "Recording Storage Disk Available", EventMessageIds.DatabaseDiskAvailable, true, "S");
            AddSetMsgFilter("Recording Storage Disk Available", EventMessageIds.DatabaseDiskAvailable, Constants.RecordingServerEventsGroup, "", Guid.Empty, true, "S");
        }

        private void AddSystemTypes()
        {
            // Fetches the server config manager from the provider for each call rather than
            // caching it.
            Guid hostGuid = _serverConfigManagerProvider.GetServerConfigManager().DefaultHostGuid;  // by definition

            // Is local host MeltaLio Corporate/MeltaLio Smart client
            if (_serverConfigManagerProvider.GetServerConfigManager().GetConfigHost(hostGuid) != null)
            {
                AddXPCOSystemTypes();
            }
        }

        /// <summary>
        /// Returns event types specific to the local server.
        /// Note that even if managed with a CONFIG client or RULE client, the message list corresponds to source since the message is send to the client, if requested.
        /// </summary>
        private TargetServerType GetCurrentServerTypes()
        {
            // Starts with no bits set, so a server with no CorporateSmartClient host yields zero
            // and GetEventTypes omits the system types.
            TargetServerType currentTargetServerType = (TargetServerType)0;
            foreach (ConfigHost configHost in _serverConfigManagerProvider.GetServerConfigManager().GetAllConfigHost())   // by definition, local host is the default
            {
                if (configHost.Type == ConfigHost.ServerType.CorporateSmartClient)
                {
                    currentTargetServerType |= TargetServerType.XPCO;
                }
            }

            return currentTargetServerType;
        }

        /// <summary>
        /// The list of messages is private to the class. This gets a copy.
        /// </summary>
        private List<ConfigFilterDetail> AllFilters
        {
            get
            {
                _messagesLock.EnterReadLock();
                try
                {
                    // ToList copies the values while the read lock is held, so callers can iterate
                    // the result after the lock is released.
                    return _messages.Values.ToList();
                }
                finally
                {
                    _messagesLock.ExitReadLock();
                }
            }
        }

        private List<EventType> GetPluginEventTypes(CultureInfo culture)
        {
            List<EventType> result = new List<EventType>();
            Dictionary<Guid, EventType> eventsDictionary = new Dictionary<Guid, EventType>();

            // Get all event types defined in all plug-ins
            foreach (var typesPerPlatformInfo in _pluginsEventTypesProvider.GetEventTypes(culture).Values)
            {
                foreach (var eventType in typesPerPlatformInfo)
                {
                    // Plugin types with an empty ID cannot be told apart by ID, so each one is
                    // kept; types with a real ID are de-duplicated, keeping the first one seen
                    // across all platforms.
                    Guid id = Guid.Empty;
                    if (id.Equals(eventType.ID))
                    {
                        result.Add(CreatePluginEventType(eventType));
                    }
                    else if (!eventsDictionary.ContainsKey(eventType.ID))
                    {
                        eventsDictionary.Add(eventType.ID, CreatePluginEventType(eventType));
                    }
                }
            }
            // Empty-ID types come first in the result, followed by the de-duplicated ones.
            result.AddRange(eventsDictionary.Values);
            return result;
        }

        private List<EventType> GetHardwareEventTypes(CultureInfo culture)
        {
            Dictionary<Guid, EventType> eventsDictionary = new Dictionary<Guid, EventType>();

            // Only a read lock is needed, since this method only reads the hardware and device
            // maps and builds its own local dictionary.
            _pluginMessageMappingLock.EnterReadLock();
            try
            {
                EventLocalizationHelper eventLocalizationHelper = new EventLocalizationHelper();

                // Devices are processed before hardware, so if both share an ID the device entry
                // is kept.
                foreach (var deviceEventType in _deviceEventTypeMapping)
                {
                    var eventId = deviceEventType.Key;
                    if (!eventsDictionary.ContainsKey(eventId))
                    {
                        BaseItem device = deviceEventType.Value;
                        string message = eventLocalizationHelper.TranslateMessage(culture, device.Name);

                        // Names that ConvertToMessageId recognizes return a non-empty ID and are
                        // skipped; only names that convert to Guid.Empty are offered as device
                        // event types.
                        if (EventMessageConverter.ConvertToMessageId(device.Name) == Guid.Empty)
                        {
                            eventsDictionary.Add(eventId, CreateDeviceEventType(eventId, message));
                        }
                    }
                }

                foreach (var hardwareEventType in _hardwareEventTypeMapping)
                {
                    var eventId = hardwareEventType.Key;
                    if (!eventsDictionary.ContainsKey(eventId))
                    {
                        BaseItem hardware = hardwareEventType.Value;
                        string message = eventLocalizationHelper.TranslateMessage(culture, hardware.Name);

                        // Same rule as for devices: a name that maps to a known message ID is left
                        // out of the hardware list.
                        if (EventMessageConverter.ConvertToMessageId(hardware.Name) == Guid.Empty)
                        {
                            eventsDictionary.Add(eventId, CreateHardwareEventType(eventId, message));
                        }
                    }
                }
            }
            finally
            {
                _pluginMessageMappingLock.ExitReadLock();
            }

            return eventsDictionary.Values.ToList();
        }

        private void LoadEventTypes()
        {
            // Both item lists are read before the write lock is taken, so the repository calls do
            // not block readers of the maps.
            ReadOnlyCollection<BaseItem> hardwaresUnderDevice = _itemRepository.GetItemsByType(ItemType.Hardware);    // Onboard sensors for example.
            ReadOnlyCollection<BaseItem> devices = _itemRepository.GetItemsByType(ItemType.Device);

            // A copy of the system filters taken under _messagesLock; it is released before the
            // mapping lock is entered, so the two locks are never held together here.
            List<ConfigFilterDetail> systemEventTypes = AllFilters;

            var pluginEventTypes = _pluginsEventTypesProvider.GetEventTypes(_defaultCulture);
            // Any access-control entries returned by the plugin provider are replaced by the list
            // from the dedicated access-control provider.
            pluginEventTypes[AccessControlKind.AccessControlServerKind] = _accessControlEventTypeProvider.GetEventTypes().Select(data => data.EventType).ToList();

            _pluginMessageMappingLock.EnterWriteLock();
            try
            {
                // The full rebuild starts from empty maps, so a repeated Start also drops entries
                // whose items have since disappeared.
                _eventTypeMapping.Clear();
                _pluginEventTypeMapping.Clear();
                _hardwareEventTypeMapping.Clear();
                _deviceEventTypeMapping.Clear();

                // Insertion order sets precedence: system types, then hardware, then devices, then
                // plugins, each skipping an ID that an earlier source already claimed.
                foreach (var systemEventType in systemEventTypes)
                {
                    if (!_eventTypeMapping.ContainsKey(systemEventType.ID))
                        _eventTypeMapping.Add(systemEventType.ID, CreateSystemEventType(systemEventType));
                }


                foreach (var hardware in hardwaresUnderDevice)
                {
                    // Items whose Id is not a parsable GUID are ignored.
                    if (Guid.TryParse(hardware.Id, out Guid hardwareId))
                    {
                        if (!_eventTypeMapping.ContainsKey(hardwareId))
                            _eventTypeMapping.Add(hardwareId, CreateHardwareEventType(hardwareId, hardware.Name));

                        // The item is recorded even when its ID was already taken in
                        // _eventTypeMapping by a system type, so both maps can name the same ID.
                        if (!_hardwareEventTypeMapping.ContainsKey(hardwareId))
                            _hardwareEventTypeMapping.Add(hardwareId, hardware);
                    }
                }

                foreach (var device in devices)
                {
                    if (Guid.TryParse(device.Id, out Guid deviceId))
                    {
                        if (!_eventTypeMapping.ContainsKey(deviceId))
                            _eventTypeMapping.Add(deviceId, CreateDeviceEventType(deviceId, device.Name));

                        if (!_deviceEventTypeMapping.ContainsKey(deviceId))
                            _deviceEventTypeMapping.Add(deviceId, device);
                    }
                }

                foreach (var eventTypesPerPlatform in pluginEventTypes)
                {
                    List<Guid> eventsForPlatform = new List<Guid>();

                    foreach (var eventType in eventTypesPerPlatform.Value)
                    {
                        // Empty IDs are never stored, and an ID taken by an earlier source or
                        // platform is skipped, so it is not listed under this platform either.
                        if (!_eventTypeMapping.ContainsKey(eventType.ID) && (eventType.ID != Guid.Empty))
                        {
                            _eventTypeMapping.Add(eventType.ID, CreatePluginEventType(eventType));
                            eventsForPlatform.Add(eventType.ID);
                        }
                    }

                    // Every platform gets an entry, possibly an empty list; the keys come from a
                    // dictionary and the map was cleared above, so Add does not collide.
                    _pluginEventTypeMapping.Add(eventTypesPerPlatform.Key, eventsForPlatform);
                }
            }
            finally
            {
                _pluginMessageMappingLock.ExitWriteLock();
            }
        }

        private void ConfigurationWatcherThread()
        {
            try
            {
                // Uses the CorporateSmartClient packet handler and receives only
                // ConfigurationChanged messages on its queue.
                var packetHandler = _packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.CorporateSmartClient);
                // Receive queue
                var queue = packetHandler.Queue;

                // Register receiver on our queue
                int receiver = queue.RegisterRecipient(
                    new List<MessageType>
                    {
                        MessageType.ConfigurationChanged
                    });
                try
                {
                    // Polling loop ended by Close through the volatile flag; it reads the queue
                    // count only through this receiver's registration.
                    while (!_closeConfigurationWatcherThread)
                    {
                        bool eventTypesReload = false;

                        if (queue.Count(receiver) > 0)
                        {
                            // The message contents are discarded: any number of changes that
                            // arrive between two passes cause a single reload.
                            while (queue.Count(receiver) > 0)
                                queue.Dequeue(receiver);

                            eventTypesReload = true;
                        }

                        if (eventTypesReload)
                        {
                            // Only hardware and device entries are rebuilt; system and plugin
                            // entries are left as they are.
                            ReloadItemEventTypes();
                        }

                        // No need to do this all the time
                        Thread.Sleep(50);
                    }
                }
                finally
                {
                    // The receiver is unregistered on every exit from the loop, including an
                    // exception inside it.
                    queue.UnregisterRecipient(receiver);
                }
            }
            catch (Exception eIn)
            {
                // Any exception ends the thread after it is logged; it is not restarted, and
                // because the thread field stays non-null, Start will not launch a new one until
                // Close runs.
                string message = eIn.Message;
                if (eIn.InnerException != null)
                    message = eIn.InnerException.Message;
                Log.Error("ConfigFilterManager", string.Format(CultureInfo.InvariantCulture, "Error in ConfigFilterManager configuration watcher main loop with message: {0}", message), eIn);
            }
        }

        private void ReloadItemEventTypes()
        {
            // The repository is queried before the write lock is taken, as in LoadEventTypes.
            ReadOnlyCollection<BaseItem> hardwaresUnderDevice = _itemRepository.GetItemsByType(ItemType.Hardware);    // Onboard sensors for example.
            ReadOnlyCollection<BaseItem> devices = _itemRepository.GetItemsByType(ItemType.Device);

            _pluginMessageMappingLock.EnterWriteLock();
            try
            {
                // Cleans the state of the dictionaries.
                foreach (var deviceId in _hardwareEventTypeMapping.Keys)
                {
                    // Removes from the central map every ID previously recorded for hardware, then
                    // device items, so entries for deleted or renamed items disappear before the
                    // current lists are added.
                    _eventTypeMapping.Remove(deviceId);
                }
                _hardwareEventTypeMapping.Clear();

                foreach (var deviceId in _deviceEventTypeMapping.Keys)
                {
                    _eventTypeMapping.Remove(deviceId);
                }
                _deviceEventTypeMapping.Clear();

                // Re-adds items the same way LoadEventTypes does, but a new item ID that equals a
                // plugin ID still in the map is not added there, while it is still recorded in
                // _hardwareEventTypeMapping.
                foreach (var hardware in hardwaresUnderDevice)
                {
                    if (Guid.TryParse(hardware.Id, out Guid hardwareId))
                    {
                        if (!_eventTypeMapping.ContainsKey(hardwareId))
                            _eventTypeMapping.Add(hardwareId, CreateHardwareEventType(hardwareId, hardware.Name));

                        if (!_hardwareEventTypeMapping.ContainsKey(hardwareId))
                            _hardwareEventTypeMapping.Add(hardwareId, hardware);
                    }
                }

                foreach (var device in devices)
                {
                    if (Guid.TryParse(device.Id, out Guid deviceId))
                    {
                        if (!_eventTypeMapping.ContainsKey(deviceId))
                            _eventTypeMapping.Add(deviceId, CreateDeviceEventType(deviceId, device.Name));

                        if (!_deviceEventTypeMapping.ContainsKey(deviceId))
                            _deviceEventTypeMapping.Add(deviceId, device);
                    }
                }
            }
            finally
            {
                _pluginMessageMappingLock.ExitWriteLock();
            }
        }

        private static EventType CreateSystemEventType(ConfigFilterDetail configFilterDetail, CultureInfo culture = null)
        {
            // The culture is null when called from LoadEventTypes and the caller's culture when
            // called from GetEventTypes.
            return new EventType(configFilterDetail, new EventLocalizationHelper(), culture);
        }

        private static bool IsInputEventType(Guid eventTypeId)
        {
            // The set is rebuilt on every call; membership decides whether a device ID is treated
            // as an input event.
            var inputRelatedEventTypes = new HashSet<Guid>
            {
                BuiltInEventTypes.EventIDs.InputActivated,
                BuiltInEventTypes.EventIDs.InputDeactivated,
                BuiltInEventTypes.EventIDs.InputChanged,
                BuiltInEventTypes.EventIDs.SupervisedInputClosed,
                BuiltInEventTypes.EventIDs.SupervisedInputOpen,
                BuiltInEventTypes.EventIDs.SupervisedInputCut,
                BuiltInEventTypes.EventIDs.SupervisedInputShorted,
            };

            return inputRelatedEventTypes.Contains(eventTypeId);
        }

        private static bool IsMicrophoneEventMessage(Guid eventMessageId)
        {
            var micRelatedEventMessages = new HashSet<Guid>
            {
                EventMessageIds.AudioFalling,
                EventMessageIds.AudioPassing,
                EventMessageIds.AudioRising
            };

            return micRelatedEventMessages.Contains(eventMessageId);
        }

        private static EventType CreateDeviceEventType(Guid id, string message)
        {
            Guid deviceKind;

            // The kind is chosen by the ID alone, in this order: an input-event ID gives
            // InputEvent, an audio message ID gives Microphone, and any other ID, including
            // ordinary repository device IDs, gives Camera.
            if (IsInputEventType(id))
            {
                deviceKind = Kind.InputEvent;
            }
            else if (IsMicrophoneEventMessage(id))
            {
                deviceKind = Kind.Microphone;
            }
            else
            {
                deviceKind = Kind.Camera;
            }

            // The single chosen kind is both the only allowed source kind and the default one; the
            // group is always DeviceEventsGroup.
            return new EventType(
                    message,
                    id,
                    Constants.DeviceEventsGroup,
                    string.Empty,
                    new List<Guid>() { deviceKind },
                    deviceKind,
                    TargetServerType.XPCO);
        }

        private static EventType CreateHardwareEventType(Guid id, string message)
        {
            // Hardware types always use the Hardware kind and HardwareEventsGroup, with the
            // repository item name as the message.
            return new EventType(
                    message,
                    id,
                    Constants.HardwareEventsGroup,
                    string.Empty,
                    new List<Guid>() { Kind.Hardware },
                    Kind.Hardware,
                    TargetServerType.XPCO);
        }

        private static EventType CreatePluginEventType(Platform.Data.EventType eventType)
        {
            // Copies the plugin's message, ID, group and source kinds, and marks each plugin type
            // as an XPCO type.
            return new EventType(eventType.Message, eventType.ID, eventType.GroupID, string.Empty, eventType.SourceKinds, eventType.DefaultSourceKind, TargetServerType.XPCO);
        }

        private static CultureInfo ParseCultureInfo(string cultureStr)
        {
            // Null or empty input, an unknown culture name, and a culture for which GetResourceSet
            // returns null all fall back to en-US.
            if (!string.IsNullOrEmpty(cultureStr))
            {
                try
                {
                    CultureInfo culture = new CultureInfo(cultureStr);
                    // tryParents is true, so a culture is accepted when its resources, or those of
                    // a parent culture, can be found; createIfNotExists is false, so no resources
                    // are loaded just to perform this check.
                    if (Resources.Strings.EventServerResources.ResourceManager.GetResourceSet(culture, true, false) != null)
                    {
                        return culture;
                    }
                }
                catch (CultureNotFoundException)
                {
                    // intentionally left blank
                }
            }

            return _defaultCulture;
        }

        /// <summary>
        /// Standard dispose pattern; the flag makes repeated Dispose calls harmless.
        /// </summary>
        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the two locks are released here; Dispose does not stop the watcher
                    // thread, which is Close's job.
                    _messagesLock.Dispose();
                    _pluginMessageMappingLock.Dispose();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tries to add/refresh filters of event types of all registered plugins
        /// </summary>
        /// <param name="pluginId">Id of plugin, where changed filters come from</param>
        /// <param name="itemKind">Kind of filters</param>
        public void ReloadPluginEventTypes(Guid pluginId, Guid itemKind)
        {
            IEnumerable<Platform.Data.EventType> eventTypes;
            // The access-control kind is served by its own provider, and the plugin ID is not used
            // for it.
            if (itemKind == AccessControlKind.AccessControlServerKind)
            {
                eventTypes = _accessControlEventTypeProvider.GetEventTypes().Select(data => data.EventType).ToList();
            }
            else
            {
                eventTypes = _pluginsEventTypesProvider.GetEventTypes(_defaultCulture, pluginId, itemKind);
            }

            // An empty result changes nothing, so the entries already stored for this kind remain.
            if (eventTypes.Any())
            {
                _pluginMessageMappingLock.EnterWriteLock();
                try
                {
                    // The old IDs are tracked per item kind, not per plugin ID, so a reload
                    // replaces everything previously stored for the kind.
                    if (_pluginEventTypeMapping.TryGetValue(itemKind, out var eventsOfPlugin))
                    {
                        foreach (Guid eventType in eventsOfPlugin)
                            _eventTypeMapping.Remove(eventType);
                        _pluginEventTypeMapping.Remove(itemKind);
                    }

                    List<Guid> pluginEvents = new List<Guid>();
                    foreach (Platform.Data.EventType eventType in eventTypes)
                    {
                        // Same rules as LoadEventTypes: empty IDs are skipped, and so are IDs
                        // still held by system, hardware, device or other-kind entries.
                        if (!_eventTypeMapping.ContainsKey(eventType.ID) && (eventType.ID != Guid.Empty))
                        {
                            _eventTypeMapping.Add(eventType.ID, CreatePluginEventType(eventType));
                            pluginEvents.Add(eventType.ID);
                        }
                    }

                    // Safe to Add because any earlier entry for this kind was removed above; an
                    // empty list is stored when every ID was skipped.
                    _pluginEventTypeMapping.Add(itemKind, pluginEvents);
                }
                finally
                {
                    _pluginMessageMappingLock.ExitWriteLock();
                }
            }
        }
    }
}
