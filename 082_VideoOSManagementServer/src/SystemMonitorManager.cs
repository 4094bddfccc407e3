/*
 * Turns system-monitor counter state changes into built-in events, finds the event sources
 * (cameras, services, recorders) those events are raised for, and passes rule and rule-source
 * configuration changes on to one shared performance-counter updates manager. GetRuleEventType
 * matches a change's counter rule id and state against a static table that is built once on first
 * use. The RuleEventType it returns is what FilterSources, LookupSources and TriggerEvent all
 * switch on. FilterSources picks sources from a list the caller already has, LookupSources queries
 * them by data collector, and TriggerEvent raises the row's event for each source. Counter types
 * are string ids compared case-insensitively, and instance ids are cut out of counter paths by
 * ExtractIdFromPath (square brackets) or GetServiceIdFromCounterPath (parentheses). Device types
 * looked up for camera counters are cached process-wide in a concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.WebService.Common.DataCollectorService;
using RuleEventKind = VideoOS.Common.Integration.Definition.RuleEventType;
using CounterStateChangeData = VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData;
using CounterState = VideoOS.WebService.Common.DataCollectorService.CounterState;

namespace VideoOS.Management.Server
{
    /// <description>
    /// This class contains all supported SystemMonitor counter types.
    /// The counter types are given as id's (strings).
    /// Each counter type is handled in specific fashion:
    /// A specific counter type value semantics.
    /// A specific counter type counter instance mapping to source rule events.
    /// 
    /// Note:
    /// Use strictly the name given by this enumeration when refering to a counter type
    /// </description>
    internal class SystemMonitorManager
    {
        #region Member Types and Constants
        /// <summary>
        /// An immutable source that an event can be raised for: the id TriggerEvent turns into a
        /// Guid, the server type string that the filters match on, the data collector that owns it,
        /// and a name. The camera and failover branches build it with empty ServerType and Name
        /// strings.
        /// </summary>
        internal class EventSource
        {
            /// <summary>
            /// Must hold a Guid string wherever it reaches TriggerEvent, because each source is
            /// passed there as new Guid(SourceId); GetServerSourcesByIds also parses it with
            /// Guid.Parse.
            /// </summary>
            public string SourceId { get; private set; }
            /// <summary>
            /// Compared case-insensitively against service-type names and, for ServiceAvailable,
            /// against the service id taken from a counter path; GetServerSourcesByIds instead
            /// parses it as a Guid.
            /// </summary>
            internal string ServerType { get; private set; }
            internal int DataCollectorId { get; private set; }
            internal string Name { get; private set; }

            internal EventSource(string sourceId, string serverType, int dataCollectorId, string name)
            {
                SourceId = sourceId;
                ServerType = serverType;
                DataCollectorId = dataCollectorId;
                Name = name;
            }
        }

        /// <summary>
        /// One row of the lookup table: a counter type id, the built-in event id to raise, the
        /// RuleEventKind value as an int, and the counter state the row applies to. Rows whose
        /// event id is Guid.Empty are refused by TriggerEvent.
        /// </summary>
        internal class RuleEventType
        {
            public string RuleId { get; private set; }
            public Guid EventId { get; private set; }
            /// <summary>
            /// Holds (int)RuleEventKind; FilterSources, LookupSources and TriggerEvent switch on
            /// this value, and a zero makes TriggerEvent refuse the row.
            /// </summary>
            public int EventType { get; private set; }
            /// <summary>
            /// GetRuleEventType compares this as an int against the raw state in
            /// CounterStateChangeData.
            /// </summary>
            public CounterState State { get; private set; }

            public RuleEventType(string ruleId, Guid eventId, int type, CounterState state)
            {
                RuleId = ruleId;
                EventId = eventId;
                EventType = type;
                State = state;
            }
        }

        /// <summary>
        /// Carries the fields of an EventSource together with a rule id, counter path, numeric
        /// state and trigger value. State here is a plain int, not a CounterState.
        /// </summary>
        internal class DeletedStateData
        {
            public string SourceId { get; private set; }
            internal string ServerType { get; private set; }
            internal int DataCollectorId { get; private set; }
            internal string Name { get; private set; }
            internal string RuleId { get; private set; }
            internal string CounterPath { get; private set; }
            internal int State { get; private set; }
            internal double TriggerValue { get; private set; }

            internal DeletedStateData(string sourceId, string serverType, int dataCollectorId, string name, string ruleId, string counterPath, int state, double triggerValue)
            {
                SourceId = sourceId;
                ServerType = serverType;
                DataCollectorId = dataCollectorId;
                Name = name;
                RuleId = ruleId;
                CounterPath = counterPath;
                State = state;
                TriggerValue = triggerValue;
            }
        }

        /// <summary>
        /// Shared by all six Register methods, which only forward to it; it is created once for the
        /// process.
        /// </summary>
        private static PerformanceCounterUpdatesManager _performanceCounterUpdatesManager = new PerformanceCounterUpdatesManager(new PerformanceCounterSenderFactory());

        /// <summary>
        /// A lazily filled, process-wide lookup table. GetRuleEventType fills it under
        /// _ruleEventTypesLock.
        /// </summary>
        private static List<RuleEventType> _ruleEventTypes = new List<RuleEventType>();

        /// <summary>
        /// Guards only the empty check and the fill in GetRuleEventType; the read after the fill
        /// takes no lock.
        /// </summary>
        private static readonly object _ruleEventTypesLock = new object();

        /// <summary>
        /// Maps a device Guid to its DeviceType. Ids that resolve to no device are stored as
        /// (DeviceType)(-1), so they are not queried again. Nothing in this file removes entries,
        /// so a change in a device's type is not seen once it is cached.
        /// </summary>
        private static ConcurrentDictionary<Guid, DeviceType> _deviceTypesCache = new ConcurrentDictionary<Guid, DeviceType>();

        /// <summary>
        /// Counter type ids. Every comparison in this file uses OrdinalIgnoreCase, so casing
        /// differences such as the lowercase CameraState id make no difference. Each id is the
        /// RuleId of four rows in GenerateEventRuleSources.
        /// </summary>
        public const string CpuUsage = "1E41EC7E-DA4A-44B4-BDF3-E2EB41E18B4C";
        public const string MemoryAvailable = "7F9350E4-55B5-43BF-8146-78D2DC531A42";
        public const string LiveFps = "47AD1879-4F04-4E71-8EE8-6F9D2DAC9148";
        public const string RecordingFps = "2917B174-7E8E-490E-A402-6F5A76E4F9DD";
        public const string CameraUsedSpace = "7AEFC712-5251-4760-8CEB-2D95DA85E5EF";
        public const string DiskFreeSpace = "47B9163F-D9EB-43B4-BB3F-4BCCA591D5F4";
        public const string ServiceAvailable = "063EC923-9E6B-4A95-B949-AE5A76DB8B5C";
        public const string RetentionTime = "BDFC173B-43C7-4600-A483-82ED37CFD73C";
        public const string CameraState = "4a86f306-5a6f-43ef-9c21-f7f52fa86ac8";
        public const string DatabaseAvailableState = "E8240A18-9A93-424D-B45C-E83DCDD99EB5";
        public const string ArchiveAvailableState = "D128E0E8-57E5-481E-8936-74423687CA82";
        public const string FailoverStartedState = "009B1207-FD5F-4506-9660-4074FF04A4A3";
        public const string FailoverErrorState = "E6330FA6-D3FE-4E35-AD50-21ECB7608931";
        public const string GPUDecoding = "FC6A2188-C1AF-48B5-ACB7-E88FE093D30C";
        public const string GPUMemory = "238C1803-601B-4441-9FDE-46E7CBE2FF6E";
        public const string GPURendering = "3732961A-025E-4D80-AEF9-5B884E6B2BAF";
        #endregion

        #region API Methods
        /// <summary>
        /// Because this is async void, it returns to its caller at the first await that does not
        /// complete at once; the caller gets no task, so it can neither wait for the post nor see
        /// its exceptions.
        /// </summary>
        internal static async void RegisterDeletedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig existingConfig)
        {
            await _performanceCounterUpdatesManager.PostDeletedItems(requestContext, existingConfig);
        }

        /// <summary>
        /// Same forwarding pattern as above, for a newly created rule configuration.
        /// </summary>
        internal static async void RegisterCreatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig)
        {
            await _performanceCounterUpdatesManager.PostCreatedItems(requestContext, newConfig);
        }

        /// <summary>
        /// The manager gets the new configuration first and the existing one second, which is the
        /// reverse of this method's parameter order.
        /// </summary>
        internal static async void RegisterUpdatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig existingConfig, PerformanceStateRuleConfig newConfig)
        {
            await _performanceCounterUpdatesManager.PostUpdatedItems(requestContext, newConfig, existingConfig);
        }

        /// <summary>
        /// Overload for rule sources; it forwards to the source-level post rather than the
        /// config-level one.
        /// </summary>
        internal static async void RegisterDeletedItems(IGeminiRequestContext requestContext, RuleSource existingRuleSource)
        {
            await _performanceCounterUpdatesManager.PostDeletedSources(requestContext, existingRuleSource);
        }

        internal static async void RegisterCreatedItems(IGeminiRequestContext requestContext, RuleSource newRuleSource)
        {
            await _performanceCounterUpdatesManager.PostCreatedSources(requestContext, newRuleSource);
        }

        /// <summary>
        /// As with configurations, the new source is passed before the old one, the reverse of the
        /// parameter order.
        /// </summary>
        internal static async void RegisterUpdatedItems(IGeminiRequestContext requestContext, RuleSource oldRuleSource, RuleSource newRuleSource)
        {
            await _performanceCounterUpdatesManager.PostUpdatedSources(requestContext, newRuleSource, oldRuleSource);
        }

        /// <summary>
        /// Raises ruleType's event once per source: through the device variant for the three camera
        /// metric kinds and through the plain variant for all others. Nothing is rethrown, because
        /// every exception is logged and swallowed, but a failure on one source ends the loop and
        /// the sources after it are not raised.
        /// </summary>
        internal static void TriggerEvent(IGeminiRequestContext geminiRequestContext, List<EventSource> sources, RuleEventType ruleType)
        {
            // Refuses rows that carry no event. For example, the ServiceAvailable Warning row and
            // every CameraState, Archive, Database and Failover row have Guid.Empty, so they are
            // logged here and go no further.
            if (ruleType.EventType == 0 || ruleType.EventId.Equals(Guid.Empty))
            {
                ServerExceptionUtilities.LogException(new InvalidArgumentException("Error while triggering System Monitoring event. Type of the event is invalid."));

                return;
            }

            // CameraState shares the camera branch in the filters but not here; its rows always
            // have Guid.Empty, so they are stopped by the check above and never reach this test.
            if (ruleType.EventType == (int)RuleEventKind.CameraAverageFpsLive ||
                ruleType.EventType == (int)RuleEventKind.CameraAverageFpsRecording ||
                ruleType.EventType == (int)RuleEventKind.CameraUsedSpace)
            {
                // All the catch blocks below log the exception the same way, so the kind of
                // failure does not change the outcome.
                try
                {
                    // This branch does not test sources for null. A null list throws inside the
                    // try and is logged by the general catch.
                    foreach (var source in sources)
                    {
                        // new Guid throws FormatException when SourceId is not a Guid string. For
                        // example, an empty id from a path with no brackets ends in the last
                        // catch.
                        SystemMonitorEvent.TriggerSystemMonitorEventDevice(geminiRequestContext, ruleType.EventId, new Guid(source.SourceId));
                    }
                }
                catch (ArgumentNullException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (System.UnauthorizedAccessException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (ManagementServerServiceUnavailableException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (RecordingServerCommunicationException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (Exception exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
            }
            else
            {
                try
                {
                    // A null list means no events are raised and nothing is logged.
                    if (sources != null)
                    {
                        foreach (var source in sources)
                        {
                            // Same per-source Guid conversion as the device branch; the first bad
                            // id stops the loop.
                            SystemMonitorEvent.TriggerSystemMonitorEvent(geminiRequestContext, ruleType.EventId, new Guid(source.SourceId));
                        }
                    }
                }
                catch (ArgumentNullException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (System.UnauthorizedAccessException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (ManagementServerServiceUnavailableException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (RecordingServerCommunicationException exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
                catch (Exception exp)
                {
                    ServerExceptionUtilities.LogException(exp);
                }
            }
        }

        /// <summary>
        /// Is the rule type not using shared category primary key
        /// </summary>
        /// <param name="ruleType"></param>
        /// <returns></returns>
        internal static bool LookupSourcesRequired(string ruleType)
        {
            // Returns false only for the four per-camera counter types, where FilterSources and
            // LookupSources take the source id from the counter path itself. Every other id,
            // including unknown ones, returns true. A null ruleType throws NullReferenceException.
            if (ruleType.Equals(LiveFps, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(RecordingFps, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(CameraUsedSpace, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(CameraState, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Is the rule type an old multi Machine or Recorders counter
        /// </summary>
        /// <param name="ruleType"></param>
        /// <param name="instancePath"></param>
        internal static bool IsOldMultiRuleState(string ruleType, string instancePath)
        {
            // True only when the type is one of the four recorder-level types and the path
            // contains '('. For example, DiskFreeSpace with "\Disk(a)\Free" gives true, and with
            // "\Disk[a]\Free" gives false. The && means IsOldMultiRulePath, which throws on null,
            // runs only after the type has matched.
            return (ruleType.Equals(RetentionTime, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(DiskFreeSpace, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(ArchiveAvailableState, StringComparison.OrdinalIgnoreCase) ||
                ruleType.Equals(DatabaseAvailableState, StringComparison.OrdinalIgnoreCase)) &&
                IsOldMultiRulePath(instancePath);
        }

        private static bool IsOldMultiRulePath(string counterPath)
        {
            if (counterPath == null)
            {
                throw new ArgumentNullException(nameof(counterPath));
            }

            // Any '(' counts, even without a closing ')'; only the presence of the character is
            // tested.
            return counterPath.LastIndexOf('(') != -1;
        }

        /// <summary>
        /// Should the new (from Cache) state be discarded as the state change is an indirect state change
        /// </summary>
        internal static bool CameraStateChangeOnOtherDevice(IGeminiRequestContext requestContext, string counterPath, string type)
        {
            // Applies only to the four camera counter types; for any other type it returns false.
            // It returns true, meaning the change is discarded, unless the bracketed id in the
            // path names a device whose type is Camera.
            if (type.Equals(CameraState, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(CameraUsedSpace, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(LiveFps, StringComparison.OrdinalIgnoreCase) ||
                type.Equals(RecordingFps, StringComparison.OrdinalIgnoreCase))
            {
                var counterInstanceName = ExtractIdFromPath(counterPath);
                // An empty or non-Guid id is discarded at once without querying, and it is not
                // cached.
                if (!Guid.TryParse(counterInstanceName, out Guid counterInstanceGuid))
                {
                    return true;
                }
                // A cache hit avoids creating a DeviceComponent. The sentinel -1 for missing
                // devices also lands here and gives true.
                if (_deviceTypesCache.TryGetValue(counterInstanceGuid, out DeviceType deviceType))
                {
                    return deviceType != DeviceType.Camera;
                }

                // The component is disposed by the using block on both returns.
                using (var deviceComponent = requestContext.CreateComponent<DeviceComponent>())
                {
                    Device device = deviceComponent.QueryDeviceById(counterInstanceName);
                    if (device == null)
                    {
                        // TryAdd leaves an entry alone if another thread has already stored one.
                        // This call still returns the result of its own query.
                        _deviceTypesCache.TryAdd(counterInstanceGuid, ((DeviceType)(-1)));
                        return true;
                    }

                    // Caches the real type before comparing, so later changes for the same device
                    // are settled from the cache alone.
                    _deviceTypesCache.TryAdd(counterInstanceGuid, device.DeviceType);
                    return device.DeviceType != DeviceType.Camera;
                }
            }
            return false;
        }

        /// <summary>
        /// Find sources related to the rule if rule type is shared category type
        /// </summary>
        /// <param name="data"></param>
        /// <param name="allSources"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static List<EventSource> FilterSources(CounterStateChangeData data, List<EventSource> allSources, RuleEventType type)
        {
            // Starts empty, so cases that find nothing return an empty list rather than null. The
            // default branch returns the caller's allSources itself, which may be null.
            var result = new List<EventSource>();
            switch (type.EventType)
            {
                case (int)RuleEventKind.CameraAverageFpsLive:
                case (int)RuleEventKind.CameraAverageFpsRecording:
                case (int)RuleEventKind.CameraUsedSpace:
                case (int)RuleEventKind.CameraState:
                    {
                        // Takes the text between the last '[' and ']'. Unlike LookupSources, this
                        // branch does not check for a Guid, so a non-Guid id reaches TriggerEvent,
                        // where its conversion fails and is logged.
                        string cameraId = ExtractIdFromPath(data.CounterPath);
                        if (!String.IsNullOrEmpty(cameraId))    // single source
                        {
                            result.Add(new EventSource(cameraId, string.Empty, data.DataCollectorId, string.Empty));
                        }
                        else
                        {
                            ServerExceptionUtilities.LogException(new InvalidArgumentException("Error while handling System Monitoring state change. Device Id is not found."));
                        }
                        break;
                    }
                case (int)RuleEventKind.ServiceAvailable:
                    {
                        // A path without a matching '(' ')' pair leaves the result empty. The
                        // service id is then compared against each source's ServerType.
                        if (GetServiceIdFromCounterPath(data.CounterPath, out string serviceId))    // single source expected
                        {
                            // this is a service id; find collector, which belongs to services
                            result = allSources.Where(i => i.ServerType.Equals(serviceId, StringComparison.OrdinalIgnoreCase)).ToList();
                            // A count other than one is only traced, and every match is still
                            // returned, so TriggerEvent may fire for none or for several sources.
                            if (result.Count != 1)
                            {
                                System.Diagnostics.Trace.WriteLine("SystemMonitorManager: ServiceAvailable: Single source with specified type was not found");
                            }
                        }
                        break;
                    }
                case (int)RuleEventKind.StorageRetentionTime:
                case (int)RuleEventKind.ArchiveAvailableState:
                case (int)RuleEventKind.DatabaseAvailableState:
                    // A null allSources leaves the result empty. Otherwise, recording-service or
                    // failover-service sources are kept.
                    if (allSources != null)
                    {
                        // single source
                        result = allSources.Where(i => i.ServerType.Equals(ServiceTypes.ServiceType_RecordingService.ToString(), StringComparison.OrdinalIgnoreCase)
                        || i.ServerType.Equals(ServiceTypes.ServiceType_FailoverService.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();
                        if (result.Count != 1)
                        {
                            System.Diagnostics.Trace.WriteLine("SystemMonitorManager: StorageRetentionTime: Single source with specified type was not found");
                        }
                    }
                    break;
                case (int)RuleEventKind.FailoverStartedState:
                    // The extracted id is not checked, so a path with no brackets yields a source
                    // with an empty SourceId.
                    string failoverId = ExtractIdFromPath(data.CounterPath);
                    // single source
                    result.Add(new EventSource(failoverId, ServiceTypes.ServiceType_FailoverService.ToString(), data.DataCollectorId, string.Empty));
                    break;
                case (int)RuleEventKind.FailoverErrorState:
                    string failoverIdError = ExtractIdFromPath(data.CounterPath);
                    // single source
                    result.Add(new EventSource(failoverIdError, ServiceTypes.ServiceType_FailoverService.ToString(), data.DataCollectorId, string.Empty));
                    break;
                // The GPU kinds also accept mobile-service sources, and unlike the storage kinds
                // they do not check the count. LookupSources has no GPU cases, so there these
                // kinds go to its default.
                case (int)RuleEventKind.RecordingServerGpuDecodingState:
                case (int)RuleEventKind.RecordingServerGpuMemoryState:
                case (int)RuleEventKind.RecordingServerGpuRenderingState:
                    if (allSources != null)
                    {
                        // single source
                        result = allSources.Where(i => i.ServerType.Equals(ServiceTypes.ServiceType_RecordingService.ToString(), StringComparison.OrdinalIgnoreCase)
                        || i.ServerType.Equals(ServiceTypes.ServiceType_FailoverService.ToString(), StringComparison.OrdinalIgnoreCase)
                        || i.ServerType.Equals(ServiceTypes.ServiceType_MobileService.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();
                    }
                    break;
                default:
                    // Handles the kinds not listed above, such as ProcessorUsageState,
                    // MemoryUsageState and StorageDiskFreeSpaceState: every given source is kept.
                    result = allSources;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Find sources related to the rule if rule type is shared category type
        /// </summary>
        /// <param name="geminiRequestContext"></param>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static List<EventSource> LookupSources(IGeminiRequestContext geminiRequestContext, CounterStateChangeData data, RuleEventType type)
        {
            // Follows the same rules as FilterSources, but the candidate sources come from
            // configuration through GetSourceByDataCollector for data.DataCollectorId. Each call
            // that needs them runs a fresh query.
            var result = new List<EventSource>();
            switch (type.EventType)
            {
                case (int)RuleEventKind.CameraAverageFpsLive:
                case (int)RuleEventKind.CameraAverageFpsRecording:
                case (int)RuleEventKind.CameraUsedSpace:
                case (int)RuleEventKind.CameraState:
                    {
                        string cameraId = ExtractIdFromPath(data.CounterPath);
                        // Here the camera id must also parse as a Guid. Otherwise the error is
                        // logged and an empty list is returned.
                        if (!String.IsNullOrEmpty(cameraId) && Guid.TryParse(cameraId, out _))    // single source
                        {
                            result.Add(new EventSource(cameraId, string.Empty, data.DataCollectorId, string.Empty));
                        }
                        else
                        {
                            ServerExceptionUtilities.LogException(new InvalidArgumentException("Error while handling System Monitoring state change. Device Id is not found."));
                        }
                        break;
                    }
                case (int)RuleEventKind.ServiceAvailable:
                    // A collector that is not in the map gives null, which is replaced by an empty
                    // list, so the Where never sees null.
                    if (GetServiceIdFromCounterPath(data.CounterPath, out string serviceId))
                    {
                        // this is a service id; find collector, which belongs to services
                        result = (GetSourceByDataCollector(geminiRequestContext, data.DataCollectorId) ?? new List<EventSource>()).Where(i => i.ServerType.Equals(serviceId, StringComparison.OrdinalIgnoreCase)) // single source expected
                                                                                                              .ToList();
                        if (result.Count != 1)
                        {
                            System.Diagnostics.Trace.WriteLine("SystemMonitorManager: ServiceAvailable: Single source with specified type was not found");
                        }
                    }
                    break;
                case (int)RuleEventKind.StorageRetentionTime:
                case (int)RuleEventKind.ArchiveAvailableState:
                case (int)RuleEventKind.DatabaseAvailableState:
                    // A null result for an unknown collector leaves the result empty.
                    var collectorSource = GetSourceByDataCollector(geminiRequestContext, data.DataCollectorId);
                    if (collectorSource != null)
                    {
                        // single source
                        result = collectorSource.Where(i => i.ServerType.Equals(ServiceTypes.ServiceType_RecordingService.ToString(), StringComparison.OrdinalIgnoreCase)
                        || i.ServerType.Equals(ServiceTypes.ServiceType_FailoverService.ToString(), StringComparison.OrdinalIgnoreCase)).ToList();
                        if (result.Count != 1)
                        {
                            System.Diagnostics.Trace.WriteLine("SystemMonitorManager: StorageRetentionTime: Single source with specified type was not found");
                        }
                    }
                    break;
                case (int)RuleEventKind.FailoverStartedState:
                    string failoverId = ExtractIdFromPath(data.CounterPath);
                    // single source
                    result.Add(new EventSource(failoverId, ServiceTypes.ServiceType_FailoverService.ToString(), data.DataCollectorId, string.Empty));
                    break;
                case (int)RuleEventKind.FailoverErrorState:
                    string failoverIdError = ExtractIdFromPath(data.CounterPath);
                    // single source
                    result.Add(new EventSource(failoverIdError, ServiceTypes.ServiceType_FailoverService.ToString(), data.DataCollectorId, string.Empty));
                    break;
                default:
                    // Returns the collector's full list, or null when the collector is not in the
                    // map; this branch does not replace null with an empty list.
                    result = GetSourceByDataCollector(geminiRequestContext, data.DataCollectorId);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the first row whose RuleId equals data.CounterRuleId ignoring case and whose
        /// state as an int equals data.State, or null when there is none. Each pair of id and state
        /// appears once in the table, so there is only ever one match. For example, the CpuUsage id
        /// with the Warning state gives the SystemMonitorCpuUsageWarning event with kind
        /// ProcessorUsageState.
        /// </summary>
        internal static RuleEventType GetRuleEventType(CounterStateChangeData data)
        {
            // The table is filled lazily on first use. The check and the fill are done under a
            // lock, so the table is complete before any caller reads it.
            lock (_ruleEventTypesLock)
            {
                // A count of zero is the only sign that the table is not built yet, so the fill
                // must add rows to this list and nothing else may clear it.
                if (_ruleEventTypes.Count == 0)
                {
                    GenerateEventRuleSources();
                }
            }
            // A linear scan of the 64 rows on every call, done outside the lock because the list
            // is not changed after the fill.
            var events = _ruleEventTypes.Where(i =>
                String.Compare(i.RuleId, data.CounterRuleId, StringComparison.OrdinalIgnoreCase) == 0 &&
                (int)i.State == data.State);
            return events.FirstOrDefault();
        }

        /// <summary>
        /// Tries to extract id from base-python style instance name, but should work with any variations since the part between brackets is assumed to be id
        /// </summary>
        internal static string ExtractIdFromPath(string path)
        {
            // Uses the last '[' and the last ']', so "a[x]b[y]" gives "y". "a]b[" gives an empty
            // string because the ']' comes before the '['. "[]" also gives an empty string. A null
            // path throws NullReferenceException.
            int bracketStart = path.LastIndexOf('[');
            int bracketEnd = path.LastIndexOf(']');
            if (bracketStart != -1 &&
                bracketEnd != -1 &&
                bracketStart < bracketEnd)
            {
                // The length is end minus start minus one. For example, "\Cam[ab]\x" has '[' at 4
                // and ']' at 7, so Substring(5, 2) gives "ab".
                return path.Substring(bracketStart + 1, bracketEnd - bracketStart - 1);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Queries all machines of the rule service types as a map keyed by data collector id, then
        /// returns that collector's list. TryGetValue leaves the value null when the id is absent,
        /// so callers must handle null.
        /// </summary>
        internal static List<EventSource> GetSourceByDataCollector(IGeminiRequestContext geminiRequestContext, int dataCollectorId)
        {
            using (var component = geminiRequestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                component.QueryAllMachinesByServerType(PerformanceRuleServiceTypes.RuleServiceTypes).TryGetValue(dataCollectorId, out var value);
                return value;
            }
        }

        internal static IEnumerable<EventSource> GetServerSourcesByIds(IGeminiRequestContext geminiRequestContext, IEnumerable<Guid> ids)
        {
            using (var component = geminiRequestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                // A source matches when its ServerType or its SourceId, parsed as a Guid, is in
                // ids. Guid.Parse throws FormatException for any source whose field is not a Guid
                // string. The result is a deferred LINQ sequence that is evaluated when it is
                // enumerated.
                return component.QueryAllMachinesByServerType(PerformanceRuleServiceTypes.RuleServiceTypes)
                    .Values
                    .SelectMany(s => s.Where(e => ids.Contains(Guid.Parse(e.ServerType)) || ids.Contains(Guid.Parse(e.SourceId))));
            }
        }

        internal static Dictionary<string, int> GetCameraSourcesByIds(IGeminiRequestContext geminiRequestContext, IEnumerable<Guid> ids)
        {
            // A null or empty set returns an empty dictionary without creating any component.
            if (ids == null || !ids.Any())
            {
                return new Dictionary<string, int>();
            }
            string[] deviceIds;
            // The all-cameras group id expands to every camera id, and any other ids in the same
            // set are then ignored.
            if (ids.Contains(WellKnownDevicesGroupIds.AllCameras))
            {
                using (var deviceComponent = geminiRequestContext.CreateComponent<DeviceComponent>())
                {
                    deviceIds = deviceComponent.QueryDeviceIdsGeneric(null, null, DeviceTypeSearch.Camera);
                }
            }
            else
            {
                // Convert.ToString formats each Guid in the default lowercase, hyphenated form;
                // the query receives ids in that form.
                deviceIds = ids.Select(i => Convert.ToString(i, CultureInfo.InvariantCulture)).ToArray();
            }

            using (var component = geminiRequestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                // The dictionary from the component is returned as it is, with one query for the
                // whole id array.
                return component.QueryDataCollectorIdsByDeviceIds(deviceIds);
            }
        }

        internal static List<int> GetActiveRecorders(IGeminiRequestContext requestContext)
        {
            // Creates the component through its own factory method rather than CreateComponent<T>.
            // The list is returned as it is, and the component is disposed afterwards.
            using (var component = requestContext.CreatePerformanceStateRuleConfigComponent())
            {
                return component.QueryActiveRecorders();
            }
        }

        /// <summary>
        /// Appends four rows per counter type, for the Critical, Warning, Normal and Undefined
        /// states, 64 in all. Within this file it is called only from GetRuleEventType, under
        /// _ruleEventTypesLock and while the list is empty. The order of rows matters only for
        /// FirstOrDefault, and no pair of id and state is repeated.
        /// </summary>
        private static void GenerateEventRuleSources()
        {
            _ruleEventTypes.Add(new RuleEventType(RetentionTime, BuiltInEventTypes.EventIDs.SystemMonitorRetentionTimeCritical, (int)RuleEventKind.StorageRetentionTime, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(RetentionTime, BuiltInEventTypes.EventIDs.SystemMonitorRetentionTimeWarning, (int)RuleEventKind.StorageRetentionTime, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(RetentionTime, BuiltInEventTypes.EventIDs.SystemMonitorRetentionTimeNormal, (int)RuleEventKind.StorageRetentionTime, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(RetentionTime, BuiltInEventTypes.EventIDs.SystemMonitorRetentionTimeUndefined, (int)RuleEventKind.StorageRetentionTime, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(CpuUsage, BuiltInEventTypes.EventIDs.SystemMonitorCpuUsageCritical, (int)RuleEventKind.ProcessorUsageState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(CpuUsage, BuiltInEventTypes.EventIDs.SystemMonitorCpuUsageWarning, (int)RuleEventKind.ProcessorUsageState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(CpuUsage, BuiltInEventTypes.EventIDs.SystemMonitorCpuUsageNormal, (int)RuleEventKind.ProcessorUsageState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(CpuUsage, BuiltInEventTypes.EventIDs.SystemMonitorCpuUsageUndefined, (int)RuleEventKind.ProcessorUsageState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(DiskFreeSpace, BuiltInEventTypes.EventIDs.SystemMonitorFreeSpaceCritical, (int)RuleEventKind.StorageDiskFreeSpaceState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(DiskFreeSpace, BuiltInEventTypes.EventIDs.SystemMonitorFreeSpaceWarning, (int)RuleEventKind.StorageDiskFreeSpaceState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(DiskFreeSpace, BuiltInEventTypes.EventIDs.SystemMonitorFreeSpaceNormal, (int)RuleEventKind.StorageDiskFreeSpaceState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(DiskFreeSpace, BuiltInEventTypes.EventIDs.SystemMonitorFreeSpaceUndefined, (int)RuleEventKind.StorageDiskFreeSpaceState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(LiveFps, BuiltInEventTypes.EventIDs.SystemMonitorLiveFpsCritical, (int)RuleEventKind.CameraAverageFpsLive, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(LiveFps, BuiltInEventTypes.EventIDs.SystemMonitorLiveFpsWarning, (int)RuleEventKind.CameraAverageFpsLive, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(LiveFps, BuiltInEventTypes.EventIDs.SystemMonitorLiveFpsNormal, (int)RuleEventKind.CameraAverageFpsLive, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(LiveFps, BuiltInEventTypes.EventIDs.SystemMonitorLiveFpsUndefined, (int)RuleEventKind.CameraAverageFpsLive, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(MemoryAvailable, BuiltInEventTypes.EventIDs.SystemMonitorMemoryUsageCritical, (int)RuleEventKind.MemoryUsageState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(MemoryAvailable, BuiltInEventTypes.EventIDs.SystemMonitorMemoryUsageWarning, (int)RuleEventKind.MemoryUsageState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(MemoryAvailable, BuiltInEventTypes.EventIDs.SystemMonitorMemoryUsageNormal, (int)RuleEventKind.MemoryUsageState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(MemoryAvailable, BuiltInEventTypes.EventIDs.SystemMonitorMemoryUsageUndefined, (int)RuleEventKind.MemoryUsageState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(RecordingFps, BuiltInEventTypes.EventIDs.SystemMonitorRecordingFpsCritical, (int)RuleEventKind.CameraAverageFpsRecording, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(RecordingFps, BuiltInEventTypes.EventIDs.SystemMonitorRecordingFpsWarning, (int)RuleEventKind.CameraAverageFpsRecording, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(RecordingFps, BuiltInEventTypes.EventIDs.SystemMonitorRecordingFpsNormal, (int)RuleEventKind.CameraAverageFpsRecording, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(RecordingFps, BuiltInEventTypes.EventIDs.SystemMonitorRecordingFpsUndefined, (int)RuleEventKind.CameraAverageFpsRecording, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(CameraUsedSpace, BuiltInEventTypes.EventIDs.SystemMonitorUsedSpaceCritical, (int)RuleEventKind.CameraUsedSpace, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(CameraUsedSpace, BuiltInEventTypes.EventIDs.SystemMonitorUsedSpaceWarning, (int)RuleEventKind.CameraUsedSpace, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(CameraUsedSpace, BuiltInEventTypes.EventIDs.SystemMonitorUsedSpaceNormal, (int)RuleEventKind.CameraUsedSpace, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(CameraUsedSpace, BuiltInEventTypes.EventIDs.SystemMonitorUsedSpaceUndefined, (int)RuleEventKind.CameraUsedSpace, CounterState.Undefined));

            // The CameraState rows have no event id. They still let GetRuleEventType give a kind
            // for the filters, but TriggerEvent refuses them.
            _ruleEventTypes.Add(new RuleEventType(CameraState, Guid.Empty, (int)RuleEventKind.CameraState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(CameraState, Guid.Empty, (int)RuleEventKind.CameraState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(CameraState, Guid.Empty, (int)RuleEventKind.CameraState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(CameraState, Guid.Empty, (int)RuleEventKind.CameraState, CounterState.Undefined));

            // ServiceAvailable is listed in a different state order, and its Warning row has
            // Guid.Empty. The order is harmless because the lookup matches on the state value, not
            // on position.
            _ruleEventTypes.Add(new RuleEventType(ServiceAvailable, BuiltInEventTypes.EventIDs.SystemMonitorServiceAvailableNormal, (int)RuleEventKind.ServiceAvailable, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(ServiceAvailable, Guid.Empty, (int)RuleEventKind.ServiceAvailable, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(ServiceAvailable, BuiltInEventTypes.EventIDs.SystemMonitorServiceAvailableCritical, (int)RuleEventKind.ServiceAvailable, CounterState.Critical));

            _ruleEventTypes.Add(new RuleEventType(ServiceAvailable, BuiltInEventTypes.EventIDs.SystemMonitorServiceAvailableUndefined, (int)RuleEventKind.ServiceAvailable, CounterState.Undefined));

            // The Archive, Database and both Failover types have Guid.Empty in all four states, so
            // TriggerEvent refuses them for any state.
            _ruleEventTypes.Add(new RuleEventType(ArchiveAvailableState, Guid.Empty, (int)RuleEventKind.ArchiveAvailableState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(ArchiveAvailableState, Guid.Empty, (int)RuleEventKind.ArchiveAvailableState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(ArchiveAvailableState, Guid.Empty, (int)RuleEventKind.ArchiveAvailableState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(ArchiveAvailableState, Guid.Empty, (int)RuleEventKind.ArchiveAvailableState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(DatabaseAvailableState, Guid.Empty, (int)RuleEventKind.DatabaseAvailableState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(DatabaseAvailableState, Guid.Empty, (int)RuleEventKind.DatabaseAvailableState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(DatabaseAvailableState, Guid.Empty, (int)RuleEventKind.DatabaseAvailableState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(DatabaseAvailableState, Guid.Empty, (int)RuleEventKind.DatabaseAvailableState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(FailoverStartedState, Guid.Empty, (int)RuleEventKind.FailoverStartedState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(FailoverStartedState, Guid.Empty, (int)RuleEventKind.FailoverStartedState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(FailoverStartedState, Guid.Empty, (int)RuleEventKind.FailoverStartedState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(FailoverStartedState, Guid.Empty, (int)RuleEventKind.FailoverStartedState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(FailoverErrorState, Guid.Empty, (int)RuleEventKind.FailoverErrorState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(FailoverErrorState, Guid.Empty, (int)RuleEventKind.FailoverErrorState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(FailoverErrorState, Guid.Empty, (int)RuleEventKind.FailoverErrorState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(FailoverErrorState, Guid.Empty, (int)RuleEventKind.FailoverErrorState, CounterState.Undefined));

            // The three GPU types have events for every state. Their kinds are the only ones with
            // a case in FilterSources but not in LookupSources.
            _ruleEventTypes.Add(new RuleEventType(GPUDecoding, BuiltInEventTypes.EventIDs.SystemMonitorGPUDecodingCritical, (int)RuleEventKind.RecordingServerGpuDecodingState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(GPUDecoding, BuiltInEventTypes.EventIDs.SystemMonitorGPUDecodingWarning, (int)RuleEventKind.RecordingServerGpuDecodingState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(GPUDecoding, BuiltInEventTypes.EventIDs.SystemMonitorGPUDecodingNormal, (int)RuleEventKind.RecordingServerGpuDecodingState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(GPUDecoding, BuiltInEventTypes.EventIDs.SystemMonitorGPUDecodingUndefined, (int)RuleEventKind.RecordingServerGpuDecodingState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(GPUMemory, BuiltInEventTypes.EventIDs.SystemMonitorGPUMemoryCritical, (int)RuleEventKind.RecordingServerGpuMemoryState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(GPUMemory, BuiltInEventTypes.EventIDs.SystemMonitorGPUMemoryWarning, (int)RuleEventKind.RecordingServerGpuMemoryState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(GPUMemory, BuiltInEventTypes.EventIDs.SystemMonitorGPUMemoryNormal, (int)RuleEventKind.RecordingServerGpuMemoryState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(GPUMemory, BuiltInEventTypes.EventIDs.SystemMonitorGPUMemoryUndefined, (int)RuleEventKind.RecordingServerGpuMemoryState, CounterState.Undefined));

            _ruleEventTypes.Add(new RuleEventType(GPURendering, BuiltInEventTypes.EventIDs.SystemMonitorGPURenderingCritical, (int)RuleEventKind.RecordingServerGpuRenderingState, CounterState.Critical));
            _ruleEventTypes.Add(new RuleEventType(GPURendering, BuiltInEventTypes.EventIDs.SystemMonitorGPURenderingWarning, (int)RuleEventKind.RecordingServerGpuRenderingState, CounterState.Warning));
            _ruleEventTypes.Add(new RuleEventType(GPURendering, BuiltInEventTypes.EventIDs.SystemMonitorGPURenderingNormal, (int)RuleEventKind.RecordingServerGpuRenderingState, CounterState.Normal));
            _ruleEventTypes.Add(new RuleEventType(GPURendering, BuiltInEventTypes.EventIDs.SystemMonitorGPURenderingUndefined, (int)RuleEventKind.RecordingServerGpuRenderingState, CounterState.Undefined));
        }

        /// <summary>
        /// Creates a configuration component, forwards the rule id and raw new state to it,
        /// disposes it, and returns its array unchanged.
        /// </summary>
        internal static CounterStateChangeData[] SetStatesByRule(IGeminiRequestContext requestContext, string counterRuleId, int newState)
        {
            using (var component = requestContext.CreatePerformanceStateRuleConfigComponent())
            {
                return component.SetStatesByRule(counterRuleId, newState);
            }
        }

        /// <summary>
        /// We know exactly by now that the counter path is in form
        /// 
        /// "\Recording Server GPU(Recording Service01)\GPU Memory"
        ///
        /// We want to avoid complex exception handling for simple parsing operations. So this method must be very safe and hence only handles returning strings
        /// </summary>
        internal static bool GetServiceIdFromCounterPath(string counterPath, out string instanceName)
        {
            // Uses the last '(' and the last ')'. For example, "\Recording Server GPU(Recording
            // Service01)\GPU Memory" sets instanceName to "Recording Service01" and returns true.
            // A null path throws NullReferenceException before the out value is assigned.
            int bracketStart = counterPath.LastIndexOf('(');
            int bracketEnd = counterPath.LastIndexOf(')');
            if (bracketStart != -1 &&
                bracketEnd != -1 &&
                bracketStart < bracketEnd)
            {
                instanceName = counterPath.Substring(bracketStart + 1, bracketEnd - bracketStart - 1);
                return true;
            }
            // A missing or misordered pair of parentheses returns false with an empty string, so
            // callers can skip their matching step.
            instanceName = String.Empty;
            return false;
        }
        #endregion
    }
}
