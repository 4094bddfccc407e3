/*
 * Replaces an existing hardware entry's driver, definition, credentials and settings with those in
 * a replace-hardware command, carries device settings, streams, tracks, PTZ values, patrolling
 * profiles and events over where it can, then persists the result and notifies the recording
 * servers. Execute runs ProcessCommand while a timer sends heartbeat responses, then stops the
 * timer and writes one final response. ProcessCommand holds the configuration cache write lock
 * across the evidence-lock check, TransferHardwaresSettings and ActivateHardware. Audit entries
 * and change events are collected in session objects and published only after that lock is
 * released. TransferHardwaresSettings updates hardware-level values first, then updates or adds a
 * device for each new device definition, removes the listed devices and writes the dataset
 * changes, and ActivateHardware merges the recorder's license into those same changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using static VideoOS.Common.Integration.Data;
using VideoOS.Server.RecorderCommunication;
using HardwareAccelerationModeType = VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Holds no per-command state in fields, only the injected environment; everything a single
    /// replace needs lives in locals and lists passed between the private methods.
    /// </summary>
    internal sealed class ReplaceHardwareCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Value of an event's source setting that marks an event as belonging to the hardware
        /// itself rather than to one of its devices; compared in UpdateRHEventValueList.
        /// </summary>
        const string HWIDHardware = "hardware";

        /// <summary>
        /// Timer due time and period in milliseconds: the first heartbeat is sent 5 seconds after
        /// Execute starts, then one every 5 seconds until the timer is disposed.
        /// </summary>
        const int HeartbeatResponseTime = 5000;

        // Injected: we hold a reference to a single instance of the object but we do not own the object.
        IServerEnvironment _serverEnvironment;

        /// <summary>
        /// These accessors read through the environment on every access rather than caching the
        /// components at construction.
        /// </summary>
        IConfigurationDataSetComponent ConfigurationDataSetComponent { get { return _serverEnvironment.ConfigurationDataSetComponent; } }
        IConfigurationDataLoader ConfigurationDataLoader { get { return _serverEnvironment.ConfigurationDataLoader; } }
        IServerConfigurationLookup ServerConfigurationLookup { get { return _serverEnvironment.ServerConfigurationLookup; } }
        IRecorderCommManager RecorderCommManager { get { return _serverEnvironment.RecorderCommManager; } }

        VideoOS.Common.Interfaces.Licensing.ILicenseManager LicenseManager { get { return _serverEnvironment.LicenseManager; } }
        IServer Server { get { return _serverEnvironment.Server; } }
        VideoOS.Common.Integration.ILogAuditLogger AuditLogger { get { return _serverEnvironment.AuditLogger; } }
        ILogger Logger { get { return _serverEnvironment.Server.Logger; } }

        /// <summary>
        /// The environment is the only dependency, so a null value is rejected here instead of
        /// failing later on first use.
        /// </summary>
        public ReplaceHardwareCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
                throw new ArgumentNullException(nameof(serverEnvironment));
            _serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Validates its inputs, runs the replace under a heartbeat timer, and adds exactly one
        /// final response to the sink once the timer has been stopped.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // A command of the wrong type, or a state that does not implement ICallContextInfo,
            // throws before the timer is created or any configuration is touched.
            var cmd = command as ReplaceHardwareCommand ?? throw new ArgumentException("Command/Command handler type mismatch", nameof(command));            
            var callContextInfo = state as ICallContextInfo ?? throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

            if (responseSink == null)
                throw new ArgumentNullException(nameof(responseSink));

            // The callback runs on a thread-pool thread with responseSink as its state, so
            // heartbeats can reach the sink while ProcessCommand is still working.
            Timer heartbeatTimer = new(SendHeartBeatResponse, responseSink, HeartbeatResponseTime, HeartbeatResponseTime);
            ResponseBase response;
            try
            {
                // ProcessCommand converts most exceptions into error responses; if one still
                // escapes, the finally block stops the timer and no final response is added.
                response = ProcessCommand(cmd, callContextInfo);
            }
            finally
            {
                // Stop timer before writing the real response.
                ManualResetEvent waitHandle = new(false);
                // Dispose(WaitHandle) signals the handle once any running callback has finished,
                // so waiting on it keeps a late heartbeat from landing after the real response;
                // after 10 seconds the wait gives up and the response is written anyway.
                heartbeatTimer.Dispose(waitHandle);
                waitHandle.WaitOne(TimeSpan.FromSeconds(10));
                waitHandle.Dispose();
            }

            responseSink.AddResponse(response);
        }

        /// <summary>
        /// Performs the whole replace and returns either a ReplaceHardwareResponse listing what was
        /// inherited, added, removed or defaulted, an evidence-lock failure, or an error response
        /// built from the exception.
        /// </summary>
        private ResponseBase ProcessCommand(ReplaceHardwareCommand cmd, ICallContextInfo callContextInfo)
        {
            Guid recorderId = cmd.RecorderId;
            // These out lists are assigned only inside TransferHardwaresSettings; on the
            // evidence-lock early return they stay null and are not read.
            List<RHSettingValue> RHInheritedHardwareSettingValues = null;
            List<RHSettingValue> RHDefaultHardwareSettingValues = null;
            List<RHSettingValue> RHInheritedHardwarePtzSettingValues = null;
            List<RHSettingValue> RHDefaultHardwarePtzSettingValues = null;

            ConfigurationDataSet recorderChanges = null;
            List<string> RHInheritedDevices = new();
            List<string> RHAddedDevices = new();
            List<string> RHAddedDeviceIds = new();
            List<string> RHRemovedDevices = new();

            List<RHSettingsDevice> RHSettingsDevices = new();

            // Audit entries go to an in-memory session logger and change events to a collector, so
            // nothing is published until the replace has finished under the lock; on an exception
            // neither is flushed.
            SessionLogger logSessionLogger = new SessionLogger();
            LogEntryAuditLogger auditSessionLogger = new LogEntryAuditLogger(logSessionLogger, new ServerInfoCollector());
            UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector = new UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector(Server.HomeSiteId, Server.EVSEventConsumer);
            try
            {
                // The write lock is held from the hardware lookup through ActivateHardware, so the
                // definition swap, device changes, database write and license merge all happen
                // while it is held.
                ConfigurationDataSetComponent.ConfigurationDataSetCacheLock.EnterWriteLock();
                try
                {
                    // This manager is disposed before ActivateHardware runs, because
                    // ActivateHardware opens its own manager to work on the license.
                    using (ConfigurationManager configurationManager = new ConfigurationManager(new ConfigurationDataSetLoader(ConfigurationDataLoader)))
                    {
                        IPHardware hardware = configurationManager.FindHardwareByHardwareId(cmd.OldHardwareID);

                        // ensure no device has evidence lock
                        (bool checkSuccess, ResponseBase checkResult) = CheckHardwareDevicesHasNoEvidenceLocks(cmd, hardware);
                        // Returning here leaves the using block and the inner finally, so the
                        // manager is disposed and the lock released, with no audit entries logged
                        // and no events fired.
                        if (!checkSuccess) return checkResult;

                        // The old definition is cloned before SetHardwareDefinition swaps in the
                        // new one, so UpdateRHEventValueList can still resolve display names from
                        // the previous event definitions.
                        MainDefinition oldMainDefinition = hardware.MainDefinition.Clone();
                        TransferHardwaresSettings(
                            cmd, hardware, oldMainDefinition, callContextInfo, auditSessionLogger, eventCollector,
                            RHInheritedDevices, RHAddedDevices, RHAddedDeviceIds, RHRemovedDevices, RHSettingsDevices,
                            out RHInheritedHardwareSettingValues, out RHDefaultHardwareSettingValues,
                            out RHInheritedHardwarePtzSettingValues, out RHDefaultHardwarePtzSettingValues, configurationManager,
                            out recorderChanges);
                    }

                    // Must run after TransferHardwaresSettings has assigned recorderChanges,
                    // because it merges the license changes into that same dataset before it is
                    // sent to the recorders.
                    ActivateHardware(recorderId, recorderChanges);
                }
                finally
                {
                    ConfigurationDataSetComponent.ConfigurationDataSetCacheLock.ExitWriteLock();
                }

                // Pending audit entries and the collected change events are published only after
                // the write lock has been released.
                UpdateConfigurationManagerCommandHandler.LogPendingAuditLogs(logSessionLogger, AuditLogger);
                eventCollector.FireConfigChangedEvent();

                // Notify all affected rec servers
                foreach (var recorderServiceId in RecorderCommManager.QueryRecorderServiceIds(recorderId))
                {
                    try
                    {
                        RecorderCommManager.ReplaceHardwareUpdateSystemConfigurationAsync(recorderServiceId, new VideoOS.Common.Integration.Communication.SystemConfigurationDto(recorderChanges), callContextInfo);
                    }
                    catch (RecorderNotFoundException)
                    {
                        // just ignore
                    }
                    catch (NotSupportedByLegacyRecorderException)
                    {
                        // just ignore
                    }
                }

                // Each collected list is converted to an array for the response; by this point the
                // four hardware setting lists have been assigned by TransferHardwareSettings.
                return new ReplaceHardwareResponse(
                    string.Empty, RHInheritedDevices.ToArray(), RHAddedDevices.ToArray(), RHAddedDeviceIds.ToArray(), RHRemovedDevices.ToArray(),
                    RHInheritedHardwareSettingValues.ToArray(),
                    RHDefaultHardwareSettingValues.ToArray(),
                    RHInheritedHardwarePtzSettingValues.ToArray(),
                    RHDefaultHardwarePtzSettingValues.ToArray(),
                    RHSettingsDevices.ToArray());
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than turned into a response; it still passes
                // through Execute's finally block, which stops the heartbeat timer.
                throw;
            }
            catch (Exception e)
            {
                // An exception carrying a resource string becomes an ErrorResponse with code 0 and
                // that text; any other exception is logged and answered with a generic
                // FailResponse. The write lock has already been released by the inner finally.
                string message = ExceptionHandling.GetResourceString(e);
                if (string.IsNullOrEmpty(message))
                {
                    Logger.LogError("Replace hardware failed with an unexpected error. Exception:\r\n{Exception}", e);
                    return new FailResponse();
                }
                else
                    return new ErrorResponse(0, message);
            }
        }

        /// <summary>
        /// Returns (true, null) when no device in cmd.RemovedDevices has an evidence lock.
        /// Otherwise it returns false with a response naming each locked device found on this
        /// hardware; for example, removing three devices of which one is locked yields a failure
        /// that lists just that one device.
        /// </summary>
        private (bool, ResponseBase) CheckHardwareDevicesHasNoEvidenceLocks(ReplaceHardwareCommand cmd, IPHardware hardware)
        {
            List<Guid> useLockedDevices = new List<Guid>();
            foreach (Guid removedDeviceId in cmd.RemovedDevices)
                if (ServerConfigurationLookup.DeviceHasEvidenceLock(removedDeviceId.ToString()))
                    useLockedDevices.Add(removedDeviceId);

            // Any locked id fails the replace, even one that matches no device on this hardware
            // and so is missing from deviceList.
            if (useLockedDevices.Count > 0)
            {
                // generate run-time error - device has evidence lock - replace hardware not allowed
                List<VideoOS.Common.Integration.Command.LockedDevices> deviceList = new List<VideoOS.Common.Integration.Command.LockedDevices>();
                foreach (Device device in hardware.Devices)
                    if (useLockedDevices.Contains(device.ID))
                        deviceList.Add(new VideoOS.Common.Integration.Command.LockedDevices(device.ID.ToString(), device.Name, hardware.ID.ToString()));

                return (false, EvidenceLockFailedRemoveResponse.CreateRemoveDevicesFailedResponse(hardware.Name, deviceList));
            }
            return (true, null);
        }


        /// <summary>
        /// Applies the command to the loaded hardware: it replaces the definition, transfers
        /// hardware-level settings and events, updates or adds a device for each new device
        /// definition, removes the listed devices and event types, then records audit entries and
        /// events and writes the dataset changes to the database.
        /// </summary>
        private void TransferHardwaresSettings(
            ReplaceHardwareCommand cmd, IPHardware hardware, MainDefinition oldMainDefinition,
            ICallContextInfo callContextInfo, LogEntryAuditLogger auditSessionLogger,
            UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector,
            List<string> RHInheritedDevices, List<string> RHAddedDevices, List<string> RHAddedDeviceIds,
            List<string> RHRemovedDevices, List<RHSettingsDevice> RHSettingsDevices,
            out List<RHSettingValue> RHInheritedHardwareSettingValues, out List<RHSettingValue> RHDefaultHardwareSettingValues,
            out List<RHSettingValue> RHInheritedHardwarePtzSettingValues, out List<RHSettingValue> RHDefaultHardwarePtzSettingValues,
            ConfigurationManager configurationManager,
            out ConfigurationDataSet recorderChanges
        )
        {
            // Computed before TransferHardwareSettings overwrites hardware.ProductId with
            // cmd.ProductId. When the product ids differ, device settings are reconciled as a
            // driver change, every previous event is reported deleted, and patrolling profiles are
            // dropped.
            bool isTheSameHardwareDriver = hardware.ProductId == cmd.ProductId;
            Dictionary<string, RHInheritedDevice> inheritedDevicesByNewDeviceHwidText;

            // The hardware settings XML comes first, followed by each inherited device's new
            // settings XML in command order, and all are passed to MainDefinition.LoadXml together
            // with the new definition XML.
            List<string> settings = new List<string>();
            settings.Add(cmd.NewSettingsXml);
            foreach (RHInheritedDevice inheritedDevice in cmd.InheritedDevices)
                settings.Add(inheritedDevice.NewSettingsXml);

            MainDefinition newMainDefinition = MainDefinition.LoadXml(cmd.NewDefinitionXml, settings);

            // Each new device definition is matched to its inherited-device entry by hardware id.
            // Duplicate NewDeviceHwidText values make ToDictionary throw, failing the whole replace;
            // a definition without an entry becomes a new device below.
            inheritedDevicesByNewDeviceHwidText = newMainDefinition.HardwareDefinition.DeviceDefinitions
                .Join(cmd.InheritedDevices, d => d.Hwid, i => new DeviceHwid(i.NewDeviceHwidText), (d, i) => i)
                .ToDictionary(i => i.NewDeviceHwidText, i => i);

            // From here on the hardware carries the new definition, and oldMainDefinition is the
            // only remaining copy of the previous one.
            hardware.SetHardwareDefinition(newMainDefinition.SaveAsXml());

            // A single UpdateConfigSettings instance reconciles the settings of the hardware and
            // of every device in this replace.
            UpdateConfigSettings ucs = new UpdateConfigSettings(Logger);
            List<Device> addedDevices = new List<Device>();

            // Must run before the device loop, because it builds the inherited and deleted event
            // lists that TransferDeviceSetting filters for each device.
            TransferHardwareSettings(cmd, hardware, isTheSameHardwareDriver, newMainDefinition, oldMainDefinition, ucs,
                out RHInheritedHardwareSettingValues, out RHDefaultHardwareSettingValues,
                out RHInheritedHardwarePtzSettingValues, out RHDefaultHardwarePtzSettingValues,
                out List<RHEventValue> RHInheritedEvents, out List<RHEventValue> RHDeletedEvents);

            // deal with hardware devices
            bool hardwareAcceleratedVmdAllowed = LicenseManager.IsFeatureLicensed("HardwareAcceleratedVMD");
            // The hardware acceleration mode is passed only to newly added devices; it is
            // Automatic when the HardwareAcceleratedVMD feature is licensed and Off otherwise.
            HardwareAccelerationModeType hardwareAccelerationMode = hardwareAcceleratedVmdAllowed ? HardwareAccelerationModeType.Automatic : HardwareAccelerationModeType.Off;
            foreach (DeviceDefinition newDeviceDefinition in newMainDefinition.HardwareDefinition.DeviceDefinitions)
            // first restore original devices
            {
                // Three outcomes are possible. A definition with no inherited entry goes to
                // AddNewDevice with a null entry. If the entry names an old device id that is no
                // longer on the hardware, AddNewDevice still receives the entry and takes its
                // name, settings and presets. Only an entry that matches an existing device is
                // updated in place.
                inheritedDevicesByNewDeviceHwidText.TryGetValue(newDeviceDefinition.Hwid.Text, out RHInheritedDevice inheritedDevice);
                // update device
                if (inheritedDevice != null && hardware.Devices.TryGet(inheritedDevice.OldDeviceID, out Device device))
                    TransferDeviceSetting(
                        cmd, device, newDeviceDefinition, inheritedDevice, callContextInfo, auditSessionLogger, eventCollector,
                        isTheSameHardwareDriver, ucs,
                        RHInheritedDevices, RHSettingsDevices,
                        RHInheritedEvents, RHDeletedEvents,
                        configurationManager);
                // create new device
                else
                    AddNewDevice(cmd, hardware, addedDevices, newDeviceDefinition, inheritedDevice,
                        callContextInfo, auditSessionLogger, RHAddedDevices, RHAddedDeviceIds, eventCollector, hardwareAccelerationMode,
                        configurationManager);
            }

            // remove no longer existing devices
            foreach (Guid removeDeviceId in cmd.RemovedDevices)
            {
                // Ids that match no device on the hardware are skipped without error.
                if (hardware.Devices.TryGet(removeDeviceId, out Device device))
                {
                    // Name and type are read before the device is removed so that the report, the
                    // audit entry and the delete event can still use them.
                    string deviceName = device.Name;
                    string deviceType = device.DeviceType;

                    hardware.Devices.Remove(device);
                    RHRemovedDevices.Add(deviceName);

                    auditSessionLogger.AuditDeviceRemoved(removeDeviceId, deviceName, deviceType,
                        cmd.RecorderName, callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

                    eventCollector.AddEvent(removeDeviceId.ToString(), deviceName, ChangeAction.Delete, UpdateConfigurationManagerCommandHandler.ConvertDeviceTypeToItemType(deviceType));
                }
            }

            // configure links for the added devices
            hardware.ConfigureDeviceLinks(addedDevices);

            // transfer event types
            foreach (Guid removeEvent in cmd.RemovedEvents)
            {
                configurationManager.EventTypes.Remove(removeEvent);
            }

            auditSessionLogger.AuditHardwareReplaced(hardware.ID, cmd.NewAuditHardwareName, hardware.Name,
                cmd.RecorderName, callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

            eventCollector.AddEvent(hardware.ID.ToString(), hardware.Name, ChangeAction.Saved, "Hardware");

            // The last-modified stamp is updated before GetChanges, so that update is part of the
            // change set.
            configurationManager.Dataset.UpdateLastModified();
            recorderChanges = configurationManager.Dataset.GetChanges();
            // A copy is written to the database, leaving recorderChanges as its own dataset for
            // the later license merge and the recorder notifications.
            ConfigurationDataSetComponent.WriteConfigurationDataSetChangesForReplaceHardware((ConfigurationDataSet)recorderChanges.Copy(), callContextInfo);
        }

        /// <summary>
        /// For each metadata item in the new device definition, reconciles the old device settings
        /// with the current ones against that item's capabilities; only the settings marked Visible
        /// are reported, in the inherited or default list.
        /// </summary>
        private static void TransferDeviceMetadataItemSettings(Device device, DeviceDefinition newDeviceDefinition, DriverSettings currentDeviceSettings, UpdateConfigSettings ucs, bool isTheSameHardwareDriver, List<RHSettingValue> RHInheritedDeviceMetadataItemSettingValues, List<RHSettingValue> RHDefaultDeviceMetadataItemSettingValues)
        {
            foreach (MetadataItemDefinition metadataItemDefinition in newDeviceDefinition.MetadataItems)
            {
                ucs.UpdateSettings(currentDeviceSettings, device.Settings, metadataItemDefinition.Capabilities, isTheSameHardwareDriver, out List<UpdateConfigSettings.ConfigSettingValue> inheritedMetadataItemSettings, out List<UpdateConfigSettings.ConfigSettingValue> defaultMetadataItemSettings);

                foreach (var setting in inheritedMetadataItemSettings)
                    if (setting.Visible)
                        RHInheritedDeviceMetadataItemSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
                foreach (var setting in defaultMetadataItemSettings)
                    if (setting.Visible)
                        RHDefaultDeviceMetadataItemSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
            }
        }

        /// <summary>
        /// Reports visible stream settings, rebuilds the device's stream configuration from the old
        /// one against the new definition, and then adjusts track flags so the device keeps a
        /// playback track and a primary track.
        /// </summary>
        private static void TransferDeviceStreamSettings(Device device, DeviceDefinition newDeviceDefinition, DriverSettings currentDeviceSettings, UpdateConfigSettings ucs, bool isTheSameHardwareDriver, List<RHSettingValue> RHInheritedDeviceStreamSettingValues, List<RHSettingValue> RHDefaultDeviceStreamSettingValues)
        {
            // Reconciles the settings for each stream in the new definition, as the metadata
            // method does for its items, and reports only the visible results.
            void TransferVisibleStreamSettings()
            {
                foreach (StreamDefinition streamDefinition in newDeviceDefinition.Streams)
                {
                    ucs.UpdateSettings(currentDeviceSettings, device.Settings, streamDefinition.Capabilities,
                        isTheSameHardwareDriver, out List<UpdateConfigSettings.ConfigSettingValue> inheritedStreamSettings,
                        out List<UpdateConfigSettings.ConfigSettingValue> defaultStreamSettings);

                    foreach (UpdateConfigSettings.ConfigSettingValue setting in inheritedStreamSettings.Where(s => s.Visible))
                        RHInheritedDeviceStreamSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
                    foreach (UpdateConfigSettings.ConfigSettingValue setting in defaultStreamSettings.Where(s => s.Visible))
                        RHDefaultDeviceStreamSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
                }
            }

            // The Edge track is never switched off. Every other track with no stream in the new
            // configuration loses DefaultPlayback, MergeEdge and InUse, and each flag is written
            // only if it is currently set.
            void EnsureValidDeviceTracks(StreamsConfiguration newStreamsConfiguration, bool newPrimaryRecordingStreamWasSelected)
            {
                // Replace hardware sets any device track that is not included in the new stream configuration to unused status.
                foreach (DeviceTrack track in device.Tracks.Where(
                             t => t.IDTrackDefinition != WellKnownDeviceTrackDefinition.Edge && 
                                  !newStreamsConfiguration.Any(
                                      s => s.TrackDefinition == t.IDTrackDefinition)))
                {
                    if (track.DefaultPlayback) 
                        track.DefaultPlayback = false;
                    if (track.MergeEdge)       
                        track.MergeEdge = false;
                    if (track.InUse)
                        track.InUse = false;
                }

                // Make sure we always have a playback track.
                bool hasPlaybackTrack = device.Tracks.Any(t => t.DefaultPlayback);

                // Make sure that we play back primary recording stream.
                if (newPrimaryRecordingStreamWasSelected || !hasPlaybackTrack)
                {
                    // First throws if the device has no track marked primary, which would fail the
                    // whole replace through ProcessCommand's catch.
                    DeviceTrack primaryTrack = device.Tracks.First(t => t.IsPrimary);
                    if (!hasPlaybackTrack)
                        primaryTrack.DefaultPlayback = true;
                    // When the new configuration has no stream on the primary track, MergeEdge is
                    // switched on for the primary track, even if it is already the playback track.
                    if (newPrimaryRecordingStreamWasSelected && !primaryTrack.MergeEdge)
                        primaryTrack.MergeEdge = true;
                }
            }

            // Resets the tracks to fixed defaults: Primary is in use, the default playback track
            // and merges edge; Edge is in use only; every other track has all three flags off.
            void SetDefaultTrackSettings()
            {
                // set all device tracks to default settings
                foreach (DeviceTrack track in device.Tracks)
                {
                    bool inUse = track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Primary || track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Edge;
                    bool defaultPlayback = track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Primary;
                    bool mergeEdge = track.IDTrackDefinition == WellKnownDeviceTrackDefinition.Primary;

                    if (track.DefaultPlayback != defaultPlayback)
                        track.DefaultPlayback = defaultPlayback;
                    if (track.MergeEdge != mergeEdge)
                        track.MergeEdge = mergeEdge;
                    if (track.InUse != inUse)
                        track.InUse = inUse;
                }
            }

            // Stream settings are reported before the stream-combination check, so they appear in
            // the report even when the device's stream configuration is then cleared.
            TransferVisibleStreamSettings();

            // Without stream-combination support the device keeps no stream configuration, and its
            // tracks fall back to the defaults.
            if (!newDeviceDefinition.StreamCombinations.Supported)
            {
                device.Streams = string.Empty;
                SetDefaultTrackSettings();
                return;
            }

            // DeviceInfo update for device streams
            StreamsConfiguration stream = new StreamsConfiguration();
            bool newPrimaryRecordingStreamWasSelected = false;
            if (!string.IsNullOrEmpty(device.Streams))
            {
                // An old stream entry is kept only if the new definition has a stream with the
                // same reference id; the kept copy takes that stream's new hwid.
                StreamsConfiguration oldStream = StreamsConfiguration.FromXml(device.Streams);

                foreach (StreamInfo streamInfo in oldStream)
                {
                    StreamDefinition streamDefinition = newDeviceDefinition.Streams.FindByReferenceId(streamInfo.StreamReferenceId);
                    if (streamDefinition is not null)
                        stream.Add(new StreamInfo(streamInfo) { Hwid = streamDefinition.Hwid }); 
                }
            }

            // Remember if new device / driver has selected a new configuration without the primary recording stream, to detect if new primary stream is added outside recorder
            newPrimaryRecordingStreamWasSelected = !stream.Any(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Primary);
            // If nothing survived, a default configuration is generated from the new definition
            // and the device's settings XML; otherwise the kept entries are checked for their live
            // and record selections.
            if (stream.Count == 0)
                stream.LoadXml(Device.GetDefaultStreamXml4NewDevice(newDeviceDefinition,
                                   device.SettingsAsXml));
            else
                stream.EnsureLiveAndRecordSelections();

            // update the device stream settings
            device.Streams = stream.SaveXml();

            // Update tracks
            EnsureValidDeviceTracks(stream, newPrimaryRecordingStreamWasSelected);
        }

        /// <summary>
        /// UpdateSettings is called for every device definition that has PTZ settings. Results are
        /// reported only when the new hardware is a PTZ-enabled video server, only for the four PTZ
        /// server settings, and into the device's general setting lists rather than separate PTZ
        /// lists.
        /// </summary>
        private static void TransferDevicePtzSettings(Device device, DeviceDefinition newDeviceDefinition, DriverSettings currentDeviceSettings, UpdateConfigSettings ucs, bool isTheSameHardwareDriver, List<RHSettingValue> RHInheritedDeviceSettingValues, List<RHSettingValue> RHDefaultDeviceSettingValues)
        {
            bool isPtzEnabledVideoServer = newDeviceDefinition.MainDefinition.HardwareDefinition.IsPtzEnabledVideoServer();
            ucs.UpdateSettings(currentDeviceSettings, device.Settings, newDeviceDefinition.PtzSettings.Capabilities, isTheSameHardwareDriver,
                isPtzEnabledVideoServer, out List<UpdateConfigSettings.ConfigSettingValue> inheritedPtzDeviceSettings,
                out List<UpdateConfigSettings.ConfigSettingValue> defaultPtzDeviceSettings);

            if (newDeviceDefinition.MainDefinition.HardwareDefinition.IsPtzEnabledVideoServer())
            {
                foreach (var setting in inheritedPtzDeviceSettings)
                    if (IsVisiblePtzServerSetting(setting))
                        RHInheritedDeviceSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
                foreach (var setting in defaultPtzDeviceSettings)
                    if (IsVisiblePtzServerSetting(setting))
                        RHDefaultDeviceSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
            }
        }

        /// <summary>
        /// True only for the PTZ COM port, PTZ device id, PTZ enabled and PTZ protocol type
        /// references.
        /// </summary>
        private static bool IsVisiblePtzServerSetting(UpdateConfigSettings.ConfigSettingValue sc)
        {
            return sc.TypeReferenceId == TypeReferenceIds.PtzComPort || sc.TypeReferenceId == TypeReferenceIds.PtzDeviceId || sc.TypeReferenceId == TypeReferenceIds.PtzEnabled || sc.TypeReferenceId == TypeReferenceIds.PtzProtocol;
        }

        /// <summary>
        /// Replaces the device's settings with settingsXml, reconciles them with the old values
        /// against the new definition's capabilities, reports the visible results, and turns off
        /// edge storage if the device has lost edge-storage support.
        /// </summary>
        private static void TransferDeviceSettings(
            Device device,
            DeviceDefinition newDeviceDefinition,
            string settingsXml,
            DriverSettings currentDeviceSettings,
            UpdateConfigSettings ucs,
            bool isTheSameHardwareDriver,
            List<RHSettingValue> RHInheritedDeviceSettingValues,
            List<RHSettingValue> RHDefaultDeviceSettingValues,
            ConfigurationManager configurationManager)
        {
            // Read before the settings are cleared and reloaded, and compared below with the value
            // read afterwards to detect a recording device that supported edge storage before the
            // replace but no longer does.
            bool isEdgeStorageCapable = device.IsRecordingDevice && device.SettingUtilities.IsEdgeStorageSupported;

            // The old values survive only in currentDeviceSettings, which the caller cloned before
            // this call, so UpdateSettings can compare them with the newly loaded XML.
            device.Settings.Clear();
            device.Settings.LoadXml(settingsXml, SettingsLoadMethod.None);
            ucs.UpdateSettings(currentDeviceSettings, device.Settings, newDeviceDefinition.Capabilities, isTheSameHardwareDriver,
                out List<UpdateConfigSettings.ConfigSettingValue> inheritedDeviceSettings,
                out List<UpdateConfigSettings.ConfigSettingValue> defaultDeviceSettings);

            foreach (var setting in inheritedDeviceSettings)
                if (setting.Visible)
                    RHInheritedDeviceSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
            foreach (var setting in defaultDeviceSettings)
                if (setting.Visible)
                    RHDefaultDeviceSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));

            if (isEdgeStorageCapable)
            {
                if (!device.SettingUtilities.IsEdgeStorageSupported)
                {
                    // The storage device table is loaded for the whole recorder only while it is
                    // empty, so a load made for an earlier device in the same replace is reused.
                    if (configurationManager.Dataset.RecordingStorageDevice.Rows.Count == 0)
                        configurationManager.EnsureRecordingStorageDeviceLoadedByRecorderId(device.IPHardware.Recorder.ID);
                    ConfigurationDataSet.RecordingStorageDeviceRow storageDevice = configurationManager.Dataset.RecordingStorageDevice.FindByIDDevice(device.ID);
                    // Only an existing storage row with edge storage currently on is changed; a
                    // missing row is ignored.
                    if (storageDevice != null && storageDevice.edgestorage_enabled == true)
                        storageDevice.edgestorage_enabled = false;
                }
            }
        }

        /// <summary>
        /// Decides whether the device keeps its patrolling profiles and reports each of its
        /// profiles in exactly one of the two lists. Example: same driver, transferDevicePresets
        /// false, and one preset with IsDevicePreset set means every profile is reported deleted,
        /// the profiles are removed and all presets are cleared.
        /// </summary>
        private static void TransferDevicePatrollingProfiles(Device device, ConfigurationManager configurationManager, bool isTheSameHardwareDriver, List<string> RHInheritedPatrollingProfiles, List<string> RHDeletedPatrollingProfiles, bool transferDevicePresets)
        {
            bool keepPatrollingProfiles = true;
            if (isTheSameHardwareDriver)
            {
                foreach (var preset in device.Presets)
                    if (!transferDevicePresets && preset.IsDevicePreset)
                    {
                        keepPatrollingProfiles = false;
                        break;
                    }
            }
            else
                keepPatrollingProfiles = false;

            foreach (PatrollingProfile patrollingProfile in configurationManager.PatrollingProfiles.Values)
                if (patrollingProfile.IDDevice == device.ID)
                    if (keepPatrollingProfiles)
                        RHInheritedPatrollingProfiles.Add(patrollingProfile.Name);
                    else
                        RHDeletedPatrollingProfiles.Add(patrollingProfile.Name);
            if (!keepPatrollingProfiles)
            {
                configurationManager.PatrollingProfiles.RemoveProfilesForDevice(device.ID);
                // Presets are cleared together with the profiles, so a device that loses its
                // profiles keeps no presets at all.
                device.Presets.Clear();
            }
        }
        /// <summary>
        /// Overwrites the hardware's connection and driver fields from the command, replaces its
        /// settings and PTZ settings while reporting the visible inherited and default values, and
        /// rebuilds its event settings, producing lists of inherited and deleted events.
        /// </summary>
        private static void TransferHardwareSettings(ReplaceHardwareCommand cmd, IPHardware hardware,
            bool isTheSameHardwareDriver, MainDefinition newMainDefinition, MainDefinition oldMainDefinition, UpdateConfigSettings ucs,
            out List<RHSettingValue> RHInheritedHardwareSettingValues, out List<RHSettingValue> RHDefaultHardwareSettingValues,
            out List<RHSettingValue> RHInheritedHardwarePtzSettingValues, out List<RHSettingValue> RHDefaultHardwarePtzSettingValues,
            out List<RHEventValue> RHInheritedEvents, out List<RHEventValue> RHDeletedEvents)
        {
            // update hardware with new settings
            hardware.Uri = cmd.Uri;
            hardware.LoginID = cmd.UserName;
            hardware.Password = cmd.Password;
            hardware.DriverNumber = cmd.DriverNumber;
            // The proxy name is the driver number as an invariant-culture string, so driver number
            // 123 becomes "123" regardless of server locale.
            hardware.DriverProxyName = cmd.DriverNumber.ToString(CultureInfo.InvariantCulture);
            hardware.ProductId = cmd.ProductId;
            hardware.IDHardwareDriver = cmd.NewHardwareDriverID;
            hardware.HardwareDataLastUpdated = DateTime.UtcNow;
            RHInheritedHardwareSettingValues = new List<RHSettingValue>();
            RHDefaultHardwareSettingValues = new List<RHSettingValue>();
            RHInheritedHardwarePtzSettingValues = new List<RHSettingValue>();
            RHDefaultHardwarePtzSettingValues = new List<RHSettingValue>();
            RHInheritedEvents = new List<RHEventValue>();
            RHDeletedEvents = new List<RHEventValue>();

            // Load new data into hardware
            DriverSettings currentHardwareSettings = hardware.Settings.Clone();

            hardware.Settings.Clear();
            hardware.Settings.LoadXml(cmd.NewSettingsXml, SettingsLoadMethod.None);
            // Hardware-level settings always pass true as the same-driver flag, unlike device
            // settings, which pass the computed flag.
            ucs.UpdateSettings(currentHardwareSettings, hardware.Settings, newMainDefinition.HardwareDefinition.Capabilities, true,
                out List<UpdateConfigSettings.ConfigSettingValue> inheritedHardwareSettings,
                out List<UpdateConfigSettings.ConfigSettingValue> defaultHardwareSettings);
            foreach (var setting in inheritedHardwareSettings)
                if (setting.Visible)
                    RHInheritedHardwareSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
            foreach (var setting in defaultHardwareSettings)
                if (setting.Visible)
                    RHDefaultHardwareSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));

            // The PTZ pass compares against the same old settings snapshot; without a PTZ
            // definition the two PTZ lists stay empty.
            if (newMainDefinition.HardwareDefinition.PtzSettings != null)
            {
                ucs.UpdateSettings(currentHardwareSettings, hardware.Settings, newMainDefinition.HardwareDefinition.PtzSettings.Capabilities, true,
                    out inheritedHardwareSettings,
                    out defaultHardwareSettings);
                foreach (var setting in inheritedHardwareSettings)
                    if (setting.Visible)
                        RHInheritedHardwarePtzSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
                foreach (var setting in defaultHardwareSettings)
                    if (setting.Visible)
                        RHDefaultHardwarePtzSettingValues.Add(new RHSettingValue(setting.SectionName, setting.SettingName, setting.SettingValue));
            }

            // Load new data into hardware event settings
            DriverSettings previousEventSettings = hardware.EventSettings.Clone();
            hardware.EventSettings.Clear();

            List<string> hwEventSettingNames, deviceEvents;
            // With the same driver, UpdateEventSettings fills the new event settings and names the
            // events kept and dropped; with a different driver, the event settings stay empty and
            // every previous section is reported as deleted.
            if (isTheSameHardwareDriver)
            {
                ucs.UpdateEventSettings(previousEventSettings, hardware.EventSettings, newMainDefinition.Events,
                    out hwEventSettingNames, out deviceEvents);
            }
            else
            {
                // there is no way to update events if driver is changed. Just disable all events
                hwEventSettingNames = new List<string>();
                deviceEvents = new List<string>();

                foreach (var sectionName in previousEventSettings.GetSectionNames())
                    deviceEvents.Add(sectionName);
            }
            UpdateRHEventValueList(RHInheritedEvents, hwEventSettingNames, hardware, oldMainDefinition, previousEventSettings);
            UpdateRHEventValueList(RHDeletedEvents, deviceEvents, hardware, oldMainDefinition, previousEventSettings);
        }


        /// <summary>
        /// Turns event hwids into report entries. Names without a section in the previous settings
        /// are skipped; the event-source value HWIDHardware attributes the event to the hardware,
        /// and any other value is looked up as a device hwid. Entries without a matching old event
        /// definition are dropped. This runs before the device loop, so devices are looked up
        /// before TransferDeviceSetting changes their index.
        /// </summary>
        private static void UpdateRHEventValueList(List<RHEventValue> eventValueList, List<string> eventHwidList, IPHardware hardware, MainDefinition oldMainDefinition, DriverSettings previousEventSettings)
        {
            foreach (var hwid in eventHwidList)
                if (previousEventSettings.HasSection(hwid))
                {
                    string DeviceHWId = previousEventSettings.GetValueByTypeId(hwid, TypeReferenceIds.EventSource.ToString());
                    if (DeviceHWId == HWIDHardware)
                    {
                        EventDefinition ed = oldMainDefinition.Events.Find(new EventHwid(hwid));
                        if (ed != null)
                            eventValueList.Add(
                                new RHEventValue(DeviceHWId, hardware.Name, hwid, ed.DisplayNameReferenceId));
                    }
                    else
                    {
                        if (hardware.Devices.TryGet(new DeviceHwid(DeviceHWId), out Device device))
                        {
                            EventDefinition ed = oldMainDefinition.Events.Find(new EventHwid(hwid));
                            if (ed != null)
                                eventValueList.Add(
                                    new RHEventValue(DeviceHWId, device.Name, hwid, ed.DisplayNameReferenceId));
                        }
                    }
                }
        }

        /// <summary>
        /// Updates one device that has an inherited entry. It transfers patrolling profiles,
        /// settings, PTZ values, streams and metadata items, then adds the device's report, audit
        /// entry and change event. The caller passes a non-null inheritedDevice here.
        /// </summary>
        private static void TransferDeviceSetting(
            ReplaceHardwareCommand cmd,
            Device device, DeviceDefinition newDeviceDefinition, RHInheritedDevice inheritedDevice,
            ICallContextInfo callContextInfo, LogEntryAuditLogger auditSessionLogger,
            UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector,
            bool isTheSameHardwareDriver, UpdateConfigSettings ucs,
            List<string> RHInheritedDevices, List<RHSettingsDevice> RHSettingsDevices,
            List<RHEventValue> RHInheritedEvents, List<RHEventValue> RHDeletedEvents,
            ConfigurationManager configurationManager)
        {
            List<RHSettingValue> RHInheritedDeviceSettingValues = new List<RHSettingValue>();
            List<RHSettingValue> RHDefaultDeviceSettingValues = new List<RHSettingValue>();
            List<RHSettingValue> RHInheritedDeviceStreamSettingValues = new List<RHSettingValue>();
            List<RHSettingValue> RHDefaultDeviceStreamSettingValues = new List<RHSettingValue>();
            List<RHSettingValue> RHInheritedDeviceMetadataItemSettingValues = new List<RHSettingValue>();
            List<RHSettingValue> RHDefaultDeviceMetadataItemSettingValues = new List<RHSettingValue>();

            // The hwid is captured before Index is overwritten, because the event reports are
            // filtered by the old hwid text, which is the value recorded from the previous event
            // settings.
            DeviceHwid oldDeviceHwid = device.Hwid;
            device.Index = newDeviceDefinition.Hwid.Index;

            // handle profiles
            List<string> RHInheritedPatrollingProfiles = new List<string>();
            List<string> RHDeletedPatrollingProfiles = new List<string>();
            TransferDevicePatrollingProfiles(device, configurationManager, isTheSameHardwareDriver, RHInheritedPatrollingProfiles, RHDeletedPatrollingProfiles, inheritedDevice.TransferDeviceInternalPresets);

            // This one snapshot of the old settings feeds all four transfer steps below, since
            // TransferDeviceSettings replaces device.Settings first.
            DriverSettings currentDeviceSettings = device.Settings.Clone();
            string settingsXml = inheritedDevice?.NewSettingsXml ?? string.Empty;
            TransferDeviceSettings(device, newDeviceDefinition, settingsXml, currentDeviceSettings, ucs, isTheSameHardwareDriver, RHInheritedDeviceSettingValues, RHDefaultDeviceSettingValues, configurationManager);

            if (newDeviceDefinition.PtzSettings != null)
                TransferDevicePtzSettings(device, newDeviceDefinition, currentDeviceSettings, ucs, isTheSameHardwareDriver, RHInheritedDeviceSettingValues, RHDefaultDeviceSettingValues);
            TransferDeviceStreamSettings(device, newDeviceDefinition, currentDeviceSettings, ucs, isTheSameHardwareDriver, RHInheritedDeviceStreamSettingValues, RHDefaultDeviceStreamSettingValues);
            TransferDeviceMetadataItemSettings(device, newDeviceDefinition, currentDeviceSettings, ucs, isTheSameHardwareDriver, RHInheritedDeviceMetadataItemSettingValues, RHDefaultDeviceMetadataItemSettingValues);

            // Only the events whose DeviceHWId equals the old hwid text under an ordinal
            // comparison are attached to this device, so an event with a different source hwid is
            // left out of its report.
            RHSettingsDevices.Add(new RHSettingsDevice(device.ID, device.Name,
                RHInheritedDeviceSettingValues.ToArray(), RHDefaultDeviceSettingValues.ToArray(),
                RHInheritedDeviceStreamSettingValues.ToArray(), RHDefaultDeviceStreamSettingValues.ToArray(),
                RHInheritedDeviceMetadataItemSettingValues.ToArray(), RHDefaultDeviceMetadataItemSettingValues.ToArray(),
                RHInheritedPatrollingProfiles.ToArray(), RHDeletedPatrollingProfiles.ToArray(),
                RHInheritedEvents.Where(e => StringComparer.Ordinal.Equals(e.DeviceHWId, oldDeviceHwid.Text)).ToArray(),
                RHDeletedEvents.Where(e => StringComparer.Ordinal.Equals(e.DeviceHWId, oldDeviceHwid.Text)).ToArray()));

            // The audit entry records both the current and the new name; device.Name is not
            // changed in this method, so RHInheritedDevices receives the current name.
            string newDeviceName = inheritedDevice?.NewAuditDeviceName ?? device.Name;
            RHInheritedDevices.Add(device.Name);
            auditSessionLogger.AuditDeviceReplaced(device.ID, device.Name, newDeviceName, device.DeviceType,
                cmd.RecorderName, callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

            eventCollector.AddEvent(device.ID.ToString(), device.Name, ChangeAction.Saved, UpdateConfigurationManagerCommandHandler.ConvertDeviceTypeToItemType(device.DeviceType));
        }

        /// <summary>
        /// Creates a device for a definition that had no matching existing device, using the
        /// inherited entry's name, settings and presets when one is given and defaults otherwise.
        /// </summary>
        private void AddNewDevice(
            ReplaceHardwareCommand cmd, IPHardware hardware, List<Device> addedDevices, DeviceDefinition newDeviceDefinition,
            RHInheritedDevice inheritedDevice, ICallContextInfo callContextInfo, LogEntryAuditLogger auditSessionLogger,
            List<string> RHAddedDevices, List<string> RHAddedDeviceIds,
            UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector,
            HardwareAccelerationModeType hardwareAccelerationMode,
            ConfigurationManager configurationManager
        )
        {
            Guid newId = Guid.NewGuid();
            Guid defaultStorageId = Guid.Empty;
            // Without an inherited entry the device is named "New Device", gets empty settings and
            // an empty preset collection, and its streams are generated from the definition.
            string name = inheritedDevice?.NewDeviceName ?? "New Device";
            string shortName = string.Empty;
            string description = string.Empty;
            string remoteId = string.Empty;
            int index = newDeviceDefinition.Hwid.Index;
            string deviceType = RegisteredDeviceType.GetDeviceTypeString(newDeviceDefinition.Hwid.Type);
            RegisteredDeviceType registeredDeviceType = configurationManager.RegisteredDeviceTypes[deviceType];
            string settingsXml = inheritedDevice?.NewSettingsXml ?? string.Empty;
            string presetsXml = inheritedDevice?.NewPresetsXml ?? PtzPresetCollection.EmptyXml;
            string streamsXml = Device.GetDefaultStreamXml4NewDevice(newDeviceDefinition, settingsXml);
            // Only a registered recording device type gets the recorder's default storage id;
            // every other device keeps Guid.Empty.
            if (registeredDeviceType != null && registeredDeviceType.IsRecordingDevice)
            {
                try
                {
                    defaultStorageId = ServerConfigurationLookup.QuerydDefaultStorageIdByRecorder(cmd.RecorderId);
                }
                catch
                {
                    throw;
                }
            }
            Device device = hardware.Devices.AddNew(newId, name, shortName, description,
                deviceType, settingsXml, presetsXml, remoteId, false, streamsXml, index, defaultStorageId,
                false, false, -1, -1, -1, hardwareAccelerationMode);
            // Kept in addedDevices so ConfigureDeviceLinks can set up links for it after all adds
            // and removals.
            addedDevices.Add(device);
            RHAddedDevices.Add(device.Name);
            RHAddedDeviceIds.Add(device.ID.ToString());

            auditSessionLogger.AuditDeviceAdded(device.ID, device.Name, device.DeviceType,
                cmd.RecorderName, callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

            eventCollector.AddEvent(device.ID.ToString(), device.Name, ChangeAction.Add, UpdateConfigurationManagerCommandHandler.ConvertDeviceTypeToItemType(device.DeviceType));
        }

        // activate recorder license, if need to
        private void ActivateHardware(Guid recorderId, ConfigurationDataSet recorderChanges)
        {
            // Kick off automatic activation to detect new licenses
            LicenseManager.QueueAutomaticActivation();

            // Clear license manager cache
            var cache = ServiceContainer.Instance.GetRequiredService<VideoOS.Common.Interfaces.Licensing.ILicenseManagerCache>();
            cache.ClearAllCaches();

            // Get new license
            byte[] licenseData;
            // The recorder license is fetched while holding a lock on the license manager object,
            // after the caches have been cleared and automatic activation queued.
            lock (LicenseManager)
                licenseData = LicenseManager.GetRecorderLicense(recorderId);

            // Merge new license into configuration
            using (var activationCfgMgr = new ConfigurationManager(new ConfigurationDataSetLoader(ConfigurationDataLoader)))
            {
                // The license change is written with the server's own call context, not with the
                // calling user's context.
                var retrivedCallContextInfo = Server.CreateServerServiceCallContextUserInfo();

                License license = null;
                try
                {
                    // A missing license surfaces as ConfigurationItemNotFoundException and is
                    // treated the same as null, so the license is added rather than updated.
                    license = activationCfgMgr.Licenses[recorderId];
                }
                catch (ConfigurationItemNotFoundException)
                {
                }

                if (license == null)
                    activationCfgMgr.Licenses.Add(recorderId, licenseData);
                else
                {
                    license.DataAsBytes = licenseData;
                    license.LastModified = DateTime.UtcNow;
                }

                var licenseChanges = activationCfgMgr.Dataset.GetChanges();
                // Merged into recorderChanges so the recorders receive the license with the
                // hardware changes; it is also written to the database separately, because the
                // hardware changes were already written in TransferHardwaresSettings.
                recorderChanges.Merge(licenseChanges);

                ConfigurationDataSetComponent.WriteConfigurationDataSetChangesToDatabase(
                    licenseChanges, retrivedCallContextInfo);
            }

        }

        public ICommandHandler Clone()
        {
            return this; // No instance specific data
        }

        /// <summary>
        /// Timer callback; its state is the sink given when the timer was created, and each tick
        /// adds a separate HeartBeatResponse ahead of the final response.
        /// </summary>
        private void SendHeartBeatResponse(object state)
        {
            var responseSink = (IResponseSink)state;
            responseSink.AddResponse(new HeartBeatResponse());
        }
    }
}
