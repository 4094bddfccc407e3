/*
 * Reloads the management server's configuration through the command service and mirrors it into
 * the shared item repository. It registers system event types, recorders with their devices,
 * disabled devices, disabled hardware and camera groups. Update throttles itself on the time of
 * the last completed load: a requested check runs at most once a minute, and a timer call at most
 * once every 30 minutes. Each load gathers the ids of enabled and disabled items across its steps.
 * Recording hosts missing from the set of recorder ids are deleted, and the id sets then go to the
 * repository's availability update. The load ends by enqueuing a ConfigurationChanged message and
 * flushing the collected changed ids.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Web.Services.Protocols;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform.Util;
using Integration::VideoOS.Shared.ServerAPI;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using DeviceDisabledInfo = VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo;

namespace VideoOS.EventServer.Common.Cache.StatusSessionServerAction
{
    internal sealed class ManagementServerConfigurationLoader
    {
        /// <summary>
        /// Guards _cameraGroups; UpdateCameraGroups holds the writer lock while it clears and
        /// refills the map.
        /// </summary>
        private readonly ReaderWriterLock _lock = new ReaderWriterLock();

        /// <summary>
        /// Maps every camera group id, nested groups included and flattened, to that group's
        /// cameras; rebuilt on every completed Update.
        /// </summary>
        private readonly Dictionary<Guid, List<Camera>> _cameraGroups = new Dictionary<Guid, List<Camera>>();
        private readonly Guid _managementServerId;

        private readonly EventsTypeCache _eventsTypeCache;
        private readonly ServerSessionInfo _serverSessionInfo;
        private readonly IServerController _serverController;
        private readonly ItemRepository _itemStatus;
        private readonly IEventIdList _eventIds;
        private readonly Domain.AuditLog.IAuditLogger _auditLogger;
        private readonly Domain.ConfigHost _configHost;
        private readonly XQueue _outQueue;
        private readonly Action _updateAliveAction;
        private readonly DisabledHardwareProvider _disabledHardwareProvider;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;
        private readonly Domain.Config.IConfigFilterManager _configFilterManager;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private readonly Domain.IServerConfigManager _serverConfigManager;
        private readonly Events.Domain.Utils.ICorporateEventConverter _corporateEventConverter;
        /// <summary>
        /// Starts at MinValue so the first Update passes either throttle; set only at the end of a
        /// completed load.
        /// </summary>
        private DateTime _lastConfigCheck = DateTime.MinValue;
        /// <summary>
        /// 60 000 ms, one minute, applies when a check was requested; 1 800 000 ms, thirty minutes,
        /// applies to timer calls.
        /// </summary>
        private const int CHECK_CONFIG_MINIMUM_INTERVAL = 60000;
        private const int CHECK_CONFIG_MAXIMUM_INTERVAL = 1800000;
        public ConfigurationInfo ConfigurationInfo { get; private set; }
        public DeviceDisabledInfo[] DisabledDeviceInfo { get; private set; }
        public IDisabledHardwareProvider DisabledHardwareProvider => _disabledHardwareProvider;
        /// <summary>
        /// Raised in UpdateRecorder to the newest recorder LastModified seen.
        /// </summary>
        private DateTime _latestRecorderModified = new DateTime(1753, 1, 2);
        public ManagementServerConfigurationLoader(Guid managementServerId,
            EventsTypeCache eventsTypeCache, ServerSessionInfo serverSessionInfo, IServerController serverController,
            IEventIdList eventIds, Domain.AuditLog.IAuditLogger auditLogger, Domain.ConfigHost configHost, XQueue outQueue, Action updateAliveAction,
            Common.ConfigRestApi.Client.IConfigRestApiClient configRestApi,
            IConfigurationChangedHandler esConfigurationChangedHandler,
            Domain.Config.IConfigFilterManager configFilterManager,
            Domain.IServerConfigManager serverConfigManager,
            Events.Domain.Utils.ICorporateEventConverter corporateEventConverter,
            Microsoft.Extensions.Logging.ILogger logger)
        {
            _managementServerId = managementServerId;
            _eventsTypeCache = eventsTypeCache;
            _serverSessionInfo = serverSessionInfo;
            _serverController = serverController;

            _itemStatus = ItemRepository.getInstance();
            _eventIds = eventIds;
            _auditLogger = auditLogger;

            _configHost = configHost;
            _outQueue = outQueue;
            _updateAliveAction = updateAliveAction;

            // The REST client is used only to build this provider; the loader keeps no other
            // reference to it.
            _disabledHardwareProvider = new DisabledHardwareProvider(configRestApi, logger);
            _esConfigurationChangedHandler = esConfigurationChangedHandler;
            _configFilterManager = configFilterManager;
            _logger = logger;
            _serverConfigManager = serverConfigManager;
            _corporateEventConverter = corporateEventConverter;
        }

        /// <summary>
        /// Returns the given flag unchanged when throttled, and false after a load, so a pending
        /// check stays pending until served. Example: checkConfig true with the last load 30 s ago
        /// gives last + 60 s still ahead of now, so it returns true without loading.
        /// </summary>
        public bool Update(bool checkConfig)
        {
            if (checkConfig)
            {
                // A non-negative CompareTo means last load plus the interval has not yet passed,
                // so the call is skipped.
                if (_lastConfigCheck.AddMilliseconds(CHECK_CONFIG_MINIMUM_INTERVAL).CompareTo(DateTime.UtcNow) >= 0)
                    return checkConfig;
            }
            else
            {
                if (_lastConfigCheck.AddMilliseconds(CHECK_CONFIG_MAXIMUM_INTERVAL).CompareTo(DateTime.UtcNow) >= 0)
                    return checkConfig;
            }

            // Captured before checkConfig is cleared, because the flag decides the log level at
            // the end.
            var isBackgroundTask = !checkConfig;

            _logger.LogDebug(string.Format(CultureInfo.InvariantCulture, "Loading corporate configuration started by {0}", checkConfig ? "CheckConfig" : "Timer"));
            // Cleared so the returned value tells the caller the request has been served.
            checkConfig = false;

            // Signals liveness before the remote calls of the load begin.
            _updateAliveAction();
            var configurationInfo = _serverSessionInfo.CommandService.GetConfiguration();
            // The raw object is kept for SetLookupConfiguration, while the converted copy feeds
            // the configuration model.
            ConfigurationInfo = ToConfigurationInfo(configurationInfo);
            _serverSessionInfo.CommandService.SetLookupConfiguration(new VideoOS.Shared.ServerAPI.ServerConfiguration(
                new VideoOS.Shared.ServerAPI.ServerInfo(configurationInfo.ServerId, configurationInfo.ServerName, _serverSessionInfo.CommandService.ServerAddress, VideoOS.Shared.ServerAPI.ServerTypes.Corporate) { ConfigurationInfo = configurationInfo }));

            var config = new ServerConfiguration(ConfigurationInfo);
            // Each option value is parsed as a boolean, and any unparseable value becomes false:
            // "True" gives true, "yes" gives false. Options with blank keys are dropped.
            _serverSessionInfo.ServerOptions = config.ServerOptions.ToList().ConvertAll(x =>
                {
                    if (!Boolean.TryParse(x.Value, out var value))
                        value = false;
                    return new KeyValuePair<string, bool>(x.Key, value);
                })
                .Where(x => !string.IsNullOrWhiteSpace(x.Key));

            // Filled by the steps below: itemIds with enabled items found in this load,
            // disabledItemIds with disabled devices and hardware.
            var itemIds = new HashSet<string>();
            var disabledItemIds = new HashSet<string>();

            UpdateSystemEventTypes(config, itemIds);
            // Must run before pruning and the availability update, because it produces the
            // recorder id set both use.
            var recorderIds = UpdateRecorder(config, itemIds, disabledItemIds);

            UpdateDisabledHardware(disabledItemIds);

            PruneCorporateRecorders(_managementServerId, recorderIds);
            UpdateItemAvailableList(itemIds, disabledItemIds, recorderIds);
            _eventIds.BuildEventIds(config);

            UpdateCameraGroups(config);
            SecurityAccess.Flush();

            _outQueue.Enqueue(null, _managementServerId, _configHost.Address, MessageType.ConfigurationChanged, null, null);

            // Reached only when no earlier step threw, so a failed load leaves the old time and
            // the next call retries.
            _lastConfigCheck = DateTime.UtcNow;

            if (isBackgroundTask)
                _logger.LogDebug("Finished reloading VMS configuration");
            else
                _logger.LogInformation("Finished loading updated VMS configuration");

            _esConfigurationChangedHandler.FlushCollectedChangedFqids();

            return checkConfig;
        }

        /// <summary>
        /// The configuration model reads the management server's configuration in its own copy of the
        /// command service's data contract (ConfigurationInfo of the same namespace) that the command
        /// service returns: it is written in one and read in the other.
        /// </summary>
        internal static ConfigurationInfo ToConfigurationInfo(object configurationInfo)
        {
            using (var stream = new MemoryStream())
            {
                // Serialized with the runtime type's contract, so reading back succeeds only if
                // its data contract name and namespace match ConfigurationInfo's.
                new DataContractSerializer(configurationInfo.GetType()).WriteObject(stream, configurationInfo);
                // Rewound so ReadObject starts from the first byte written.
                stream.Position = 0;
                return (ConfigurationInfo)new DataContractSerializer(typeof(ConfigurationInfo)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Deletes each Recording-type child host of the server whose GuidHost is not in
        /// recorderIds, and leaves other host types alone. Example: recording hosts A, B, C with
        /// ids {A, C} delete B.
        /// </summary>
        private void PruneCorporateRecorders(Guid serverId, HashSet<Guid> recorderIds)
        {
            foreach (var childConfigHost in _serverConfigManager.GetAllChildHosts(serverId))
            {
                if (childConfigHost.Type == Domain.ConfigHost.ServerType.Recording)
                {
                    if (!recorderIds.Contains(childConfigHost.GuidHost))
                        _serverConfigManager.DeleteConfigHost(childConfigHost.GuidHost);
                }
            }
        }

        /// <summary>
        /// The management server and every current recorder are passed as parents, together with
        /// the id sets gathered during this load.
        /// </summary>
        private void UpdateItemAvailableList(HashSet<string> itemIds, HashSet<string> disabledItemIds,
            HashSet<Guid> recorderIds)
        {
            var parentIds = new List<Guid>(new[] { _managementServerId });
            parentIds.AddRange(recorderIds.AsEnumerable());
            _itemStatus.UpdateItemAvailableList(parentIds, itemIds, disabledItemIds);
        }

        /// <summary>
        /// Resolves a name from the corporate converter first, then the event type cache's display
        /// name, then the configured name. Server sources become InputUnit items with subtype 1,
        /// Recorder sources CameraEventType, Hardware sources HardwareEventType and FIAlert sources
        /// Server items. Any other source is neither registered nor added to itemIds.
        /// </summary>
        private void UpdateSystemEventTypes(ServerConfiguration config, HashSet<string> itemIds)
        {
            foreach (var eventType in config.SystemEventTypes)
            {
                var name = _corporateEventConverter.ConvertToInternalEvent(eventType.EventTypeId);
                if (string.IsNullOrWhiteSpace(name))
                {
                    var eventTypeInfo = _eventsTypeCache.GetEventType(eventType.EventTypeId);
                    if (eventTypeInfo != null)
                        name = eventTypeInfo.DisplayName;
                    else
                        name = eventType.Name;
                }

                if (eventType.EventSource == EventSource.Server)
                {
                    _itemStatus.UpdateItem(_managementServerId, eventType.EventTypeId, Domain.Items.ItemType.InputUnit, 1, name);
                    itemIds.Add(eventType.EventTypeId.ToString());
                }
                else if (eventType.EventSource == EventSource.Recorder)
                {
                    _itemStatus.UpdateItem(_managementServerId, eventType.EventTypeId, Domain.Items.ItemType.CameraEventType, 0, name);
                    itemIds.Add(eventType.EventTypeId.ToString());
                }
                else if (eventType.EventSource == EventSource.Hardware)
                {
                    _itemStatus.UpdateItem(_managementServerId, eventType.EventTypeId, Domain.Items.ItemType.HardwareEventType, 0, name);
                    itemIds.Add(eventType.EventTypeId.ToString());
                }
                else if (eventType.EventSource == EventSource.FIAlert)
                {
                    _itemStatus.UpdateItem(_managementServerId, eventType.EventTypeId, Domain.Items.ItemType.Server, 0, name);
                    itemIds.Add(eventType.EventTypeId.ToString());
                }
            }
        }

        /// <summary>
        /// Only recorders with non-null Description and TimeZoneName are registered and returned. A
        /// recorder lacking either is left out, so its host is pruned later. Disabled devices are
        /// added for every recorder, including those left out.
        /// </summary>
        private HashSet<Guid> UpdateRecorder(ServerConfiguration config, HashSet<string> itemIds, HashSet<string> disabledItemIds)
        {
            // Stored on the public property before the loop; a null result is treated as no
            // disabled devices.
            DisabledDeviceInfo = _serverSessionInfo.CommandService.GetDevicesDisabled();

            var recorderIds = new HashSet<Guid>();
            foreach (var recorder in config.Recorders)
            {
                if (_latestRecorderModified < recorder.LastModified)
                    _latestRecorderModified = recorder.LastModified;

                if (recorder.Description != null)
                {
                    if (recorder.TimeZoneName != null)
                    {
                        recorderIds.Add(recorder.RecorderId);
                        itemIds.Add(recorder.RecorderId.ToString());
                        var recorderItemIds = UpdateRecorderConfiguration(recorder);
                        itemIds.UnionWith(recorderItemIds);
                    }
                }

                // Groups the disabled devices by recorder; the grouping is the same on every pass,
                // and a recorder with no entry gets an empty list.
                var disabledDeviceInfo = DisabledDeviceInfo != null ? DisabledDeviceInfo.GroupBy(d => d.RecorderId).ToDictionary(g => g.Key, g => g.ToList()) : new Dictionary<Guid, List<DeviceDisabledInfo>>();
                if (!disabledDeviceInfo.TryGetValue(recorder.RecorderId, out var deviceDisabledInfos))
                {
                    deviceDisabledInfos = new List<DeviceDisabledInfo>();
                }
                foreach (var device in deviceDisabledInfos)
                {
                    // Each disabled device becomes a new item with Enabled false, parented to its
                    // recorder, and its id goes into disabledItemIds.
                    var item = CreateDisabledItem(recorder.RecorderId, device);
                    _itemStatus.AddItem(item);
                    disabledItemIds.Add(device.DeviceId.ToString());
                }
            }

            return recorderIds;
        }

        /// <summary>
        /// Any failure is logged at debug level and swallowed. Hardware added before the failure
        /// stays in the repository and in disabledItemIds.
        /// </summary>
        private void UpdateDisabledHardware(HashSet<string> disabledItemIds)
        {
            try
            {
                _disabledHardwareProvider.Update();
                foreach (var hardware in _disabledHardwareProvider.AllHardware)
                {
                    var item = CreateDisabledHardware(hardware);
                    _itemStatus.AddItem(item);
                    disabledItemIds.Add(hardware.Id.ToString());
                }
            }
            catch (Exception e)
            {
                _logger.LogDebug("Failed loading disabled hardware: " + e.Message);
            }
        }

        /// <summary>
        /// Registers the recorder's address and name with the server controller, and registers the
        /// recorder as an enabled Server item under the management server. It then registers
        /// cameras, inputs, outputs, microphones, speakers, metadata devices and hardware with the
        /// recorder as parent. It returns their ids.
        /// </summary>
        private HashSet<string> UpdateRecorderConfiguration(Recorder recorder)
        {
            var itemIds = new HashSet<string>();

            _serverController.UpdateCorporateRecorder(_managementServerId, recorder.RecorderId, new[] { recorder.WebServerUri }, recorder.Name);

            _itemStatus.UpdateEnabledItem(_managementServerId, recorder.RecorderId, Domain.Items.ItemType.Server, 0, recorder.Name);

            foreach (var camera in recorder.Cameras)
            {
                var baseItem = _itemStatus.UpdateItem(recorder.RecorderId, camera.DeviceId, Domain.Items.ItemType.Camera, 0, camera.Name);
                itemIds.Add(camera.DeviceId.ToString());

                // Related device ids are added to the camera item; this code removes none.
                if (camera.RelatedDevices != null)
                {
                    foreach (var relatedDevice in camera.RelatedDevices)
                        baseItem.AddRelatedItem(relatedDevice.DeviceId.ToString());
                }

                baseItem.GisPoint = camera.GisPoint;
                baseItem.CoverageDepth = camera.CoverageDepth;
                baseItem.CoverageDirection = camera.CoverageDirection;
                baseItem.CoverageFieldOfView = camera.CoverageFieldOfView;
                // Presets are replaced only when the configuration supplies them; otherwise the
                // item keeps its existing presets.
                if (camera.PtzSettings != null && camera.PtzSettings.Presets != null)
                {
                    baseItem.Presets.Clear();
                    baseItem.Presets.UnionWith(camera.PtzSettings.Presets.Select(p => new Domain.Items.PresetData(p)));
                }
            }

            foreach (var input in recorder.Inputs)
            {
                _itemStatus.UpdateItem(recorder.RecorderId, input.DeviceId, Domain.Items.ItemType.InputUnit, 0, input.Name);
                itemIds.Add(input.DeviceId.ToString());
            }

            foreach (var output in recorder.Outputs)
            {
                _itemStatus.UpdateItem(recorder.RecorderId, output.DeviceId, Domain.Items.ItemType.OutputUnit, 0, output.Name);
                itemIds.Add(output.DeviceId.ToString());
            }

            foreach (var microphone in recorder.Microphones)
            {
                _itemStatus.UpdateItem(recorder.RecorderId, microphone.DeviceId, Domain.Items.ItemType.Microphone, 0, microphone.Name);
                itemIds.Add(microphone.DeviceId.ToString());
            }

            foreach (var speaker in recorder.Speakers)
            {
                _itemStatus.UpdateItem(recorder.RecorderId, speaker.DeviceId, Domain.Items.ItemType.Speaker, 0, speaker.Name);
                itemIds.Add(speaker.DeviceId.ToString());
            }

            foreach (var metaData in recorder.MetadataDevices)
            {
                _itemStatus.UpdateItem(recorder.RecorderId, metaData.DeviceId, Domain.Items.ItemType.MetadataDevice, 0, metaData.Name);
                itemIds.Add(metaData.DeviceId.ToString());
            }

            foreach (var hardware in recorder.Hardwares)
            {
                // The hardware subtype is Interconnected or Direct, according to the hardware's
                // Interconnected flag.
                var subtype = hardware.Interconnected ? Integration::VideoOS.Common.Integration.Definition.Subtypes.Interconnected : Integration::VideoOS.Common.Integration.Definition.Subtypes.Direct;
                _itemStatus.UpdateItem(recorder.RecorderId, hardware.HardwareId, Domain.Items.ItemType.Hardware, (int)subtype, hardware.Name);
                itemIds.Add(hardware.HardwareId.ToString());
            }

            return itemIds;
        }

        private void UpdateCameraGroups(ServerConfiguration config)
        {
            // A timeout of -1 waits without limit for the writer lock.
            _lock.AcquireWriterLock(-1);
            try
            {
                _cameraGroups.Clear();

                UpdateCameraGroup(config.CameraGroups);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
            // The repository's camera group update runs after the writer lock is released.
            _itemStatus.UpdateCameraGroup(config);
        }

        /// <summary>
        /// Walks groups depth-first and skips entries that are not CameraGroup. Dictionary.Add
        /// throws on a GroupId already present.
        /// </summary>
        private void UpdateCameraGroup(IEnumerable<Group> cameraGroups)
        {
            foreach (var cameraGroup in cameraGroups.OfType<CameraGroup>())
            {
                _cameraGroups.Add(cameraGroup.GroupId, cameraGroup.Cameras.ToList());
                UpdateCameraGroup(cameraGroup.CameraGroups);
            }
        }

        private Domain.Items.BaseItem CreateDisabledItem(Guid parentGuid, DeviceDisabledInfo info)
        {
            // The item type comes from the device type; for input units the subtype is forced to
            // 0.
            var itemType = EventServerTypes.XpcoTypeToItemType(info.DeviceType);
            var item = new Domain.Items.BaseItem(parentGuid, itemType, info.DeviceId.ToString(), info.DeviceName, info.DeviceId, _auditLogger, _configFilterManager);
            if (itemType == Domain.Items.ItemType.InputUnit)
            {
                item.Subtype = 0;
            }
            item.Enabled = false;
            return item;
        }
        private Domain.Items.BaseItem CreateDisabledHardware(ConfigRestApi.Client.Hardware hardware)
        {
            // The parent is the hardware's relation parent taken from the REST data.
            var parentGuid = hardware.Relations.Parent.Id;
            var baseItem = new Domain.Items.BaseItem(parentGuid, Domain.Items.ItemType.Hardware, hardware.Id.ToString(), hardware.Name, hardware.Id, _auditLogger, _configFilterManager);
            baseItem.Enabled = false;
            return baseItem;
        }
    }
}
