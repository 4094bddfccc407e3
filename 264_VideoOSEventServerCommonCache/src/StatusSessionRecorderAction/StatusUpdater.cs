/*
 * Polls a recording server for device, hardware and event status in one session and folds each
 * snapshot into the shared item repository, raising server events for state changes. A caller
 * first runs ShouldUpdate to fetch a Status into CurrentStatus, then Update to forward a
 * configuration-changed notice and apply the snapshot, and later UpdateLeftOvers to retry events
 * that could not be resolved yet. Device and hardware steps record, per device and state name, the
 * time an initial-snapshot event was raised in _initialStateTimes. Event-status handling reads
 * that table to avoid re-triggering a state the initial snapshot already reported.
 */
extern alias Integration;
using System;
using System.Collections.Generic;

using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Utils;

using VideoOS.Platform.Data;
using VideoOS.Central.Util;
using Integration::VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Domain;
namespace VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction
{
    /// <summary>
    /// Holds the latest status snapshot and the per-device bookkeeping between calls, so one
    /// instance must be reused across polls of the same session.
    /// </summary>
    internal sealed class StatusUpdater
    {
        /// <summary>
        /// Device or hardware id mapped to state name and the time its initial-snapshot event was
        /// raised; only the first time per name is stored and nothing in this class removes
        /// entries.
        /// </summary>
        readonly Dictionary<Guid, Dictionary<string, DateTime>> _initialStateTimes = new Dictionary<Guid, Dictionary<string, DateTime>>();

        private readonly Guid _sessionId;
        private readonly Guid _recordingServerId;
        private readonly Guid _managementServerId;
        /// <summary>
        /// Source of status snapshots, queried with _sessionId on every ShouldUpdate.
        /// </summary>
        private readonly RecorderStatusService2Central _recorderStatusServiceCentral;
        /// <summary>
        /// Receives the configuration-changed notice that Update addresses to the management
        /// server.
        /// </summary>
        private readonly XQueue _outQueue;
        private readonly IEventIdList _eventIds;
        private readonly IEventProcessor _eventProcessor;
        /// <summary>
        /// Items are looked up here by the device or hardware Guid in string form; ids with no item
        /// are ignored.
        /// </summary>
        private readonly IItemRepository _itemStatus;
        private readonly IEventConverter _eventConverter;
        private readonly IStateEventConverter _stateEventConverter;
        private readonly IEventMessageConverter _eventMessageConverter;
        private readonly IServerConfigManager _serverConfigManager;
        private readonly IServerController _serverController;

        /// <summary>
        /// Passed unchanged as the timeout argument of each GetStatus call.
        /// </summary>
        private const int GET_STATUS_CALL_TIMEOUT = 4000;

        /// <summary>
        /// The latest Status
        /// </summary>
        public Status CurrentStatus { get; private set; }

        /// <summary>
        /// Only stores the collaborators; no status is fetched until ShouldUpdate runs.
        /// </summary>
        public StatusUpdater(
            Guid sessionId,
            Guid recordingServerId,
            Guid managementServerId,
            IEventIdList eventIds,
            XQueue outQueue,
            IEventProcessor eventProcessor,
            RecorderStatusService2Central recorderStatusServiceCentral,
            IItemRepository itemStatus,
            IEventConverter eventConverter,
            IStateEventConverter stateEventConverter,
            IEventMessageConverter eventMessageConverter,
            IServerConfigManager serverConfigManager,
            IServerController serverController)
        {
            _sessionId = sessionId;
            _recordingServerId = recordingServerId;
            _managementServerId = managementServerId;
            _outQueue = outQueue;
            _eventIds = eventIds;
            _eventProcessor = eventProcessor;
            _recorderStatusServiceCentral = recorderStatusServiceCentral;
            _itemStatus = itemStatus;
            _eventConverter = eventConverter;
            _stateEventConverter = stateEventConverter;
            _eventMessageConverter = eventMessageConverter;
            _serverConfigManager = serverConfigManager;
            _serverController = serverController;
        }

        #region Basic status update methods

        /// <summary>
        /// Force a status update
        /// </summary>
        /// <returns>True if we managed to make a successfull status update, otherwise false</returns>
        public bool ShouldUpdate()
        {
            // CurrentStatus is replaced even when the call yields null, so a failed poll discards
            // the previous snapshot.
            CurrentStatus = _recorderStatusServiceCentral.GetStatus(_sessionId, GET_STATUS_CALL_TIMEOUT);
            // Update reads CurrentStatus without a null check, so it should only follow a call
            // here that returned true.
            return CurrentStatus != null;
        }

        /// <summary>
        /// Update the status with latest CurrentStatus content
        /// </summary>
        public void Update()
        {
            // Send a configuration changed to the client (in the management server xprocess)
            if (CurrentStatus.ConfigurationChangedStatus != null)
            {
                // Sent before the snapshot is applied, addressed to the management server with the
                // literal source "Recorder".
                _outQueue.Enqueue(null, _managementServerId, "Recorder", MessageType.ConfigurationChanged, null, null);
            }

            UpdateStatus(CurrentStatus);
        }

        /// <summary>
        /// Retries events that UpdateEventStatus could not place on an earlier pass and prunes
        /// those too old to keep.
        /// </summary>
        public void UpdateLeftOvers()
        {
            lock (_leftOverEvents)
            {
                // Survivors go into a fresh list that replaces the old one, so handled and expired
                // entries disappear in one step.
                List<EventStatus> newStillLeftOvers = new List<EventStatus>();
                // Try to process leftover events
                foreach (EventStatus leftover in _leftOverEvents)
                {
                    // Events handled now, including ones recognised as loops or unknown ids, fall
                    // out of the list.
                    if (!UpdateEventStatus(leftover))
                    {
                        // Only keep leftOvers that are 2 minutes old and try them again
                        if (leftover.Time + TimeSpan.FromMinutes(2) > DateTime.UtcNow)
                            newStillLeftOvers.Add(leftover);
                    }
                }

                // A leftover stamped 90 seconds ago that still fails is kept for the next pass;
                // one stamped 130 seconds ago is dropped, since its time plus two minutes is
                // already past.
                _leftOverEvents = newStillLeftOvers;
            }
        }
        #endregion

        #region Status update methods

        /// <summary>
        /// Devices and hardware are applied before events so that _initialStateTimes already holds
        /// this snapshot's initial times when event statuses are compared against it.
        /// </summary>
        private void UpdateStatus(Status status)
        {
            // Camera status
            foreach (CameraDeviceStatus cameraDeviceStatus in status.CameraDeviceStatusArray)
            {
                // Cameras take a separate path because they also carry the Motion state.
                UpdateCameraStatus(cameraDeviceStatus);
            }

            // Microphone status
            foreach (MicrophoneDeviceStatus microphoneDeviceStatus in status.MicrophoneDeviceStatusArray)
            {
                // Microphones, speakers and metadata devices share the media-stream update and
                // raise no state events of their own.
                UpdateMediaStreamDeviceStatusBase(microphoneDeviceStatus);
            }

            // Speaker status
            foreach (SpeakerDeviceStatus speakerDeviceStatus in status.SpeakerDeviceStatusArray)
            {
                UpdateMediaStreamDeviceStatusBase(speakerDeviceStatus);
            }

            // Metadata status
            foreach (MetadataDeviceStatus metadataDeviceStatus in status.MetadataDeviceStatusArray)
            {
                UpdateMediaStreamDeviceStatusBase(metadataDeviceStatus);
            }

            // Input status
            foreach (InputDeviceStatus inputDeviceStatus in status.InputDeviceStatusArray)
            {
                // Inputs and outputs share one path that also maps IOState.
                UpdateIODeviceStatus(inputDeviceStatus);
            }

            // Output status
            foreach (OutputDeviceStatus outputDeviceSatus in status.OutputDeviceStatusArray)
            {
                UpdateIODeviceStatus(outputDeviceSatus);
            }

            // Hardware status
            foreach (HardwareStatus hardwareSatus in status.HardwareStatusArray)
            {
                // Hardware is keyed by HardwareId, not DeviceId, in both the repository and
                // _initialStateTimes.
                UpdateHardwareStatus(hardwareSatus);
            }

            // Event status
            foreach (EventStatus eventStatus in status.EventStatusArray)
            {
                // An event whose item or config host cannot be resolved yet is queued for
                // UpdateLeftOvers instead of being lost.
                if (!UpdateEventStatus(eventStatus))
                    _leftOverEvents.Add(eventStatus);
            }
        }

        /// <summary>
        /// Returns false only when the event is known but its target cannot be resolved yet; every
        /// other path, whether triggered, suppressed or ignored, counts as handled.
        /// </summary>
        private bool UpdateEventStatus(EventStatus eventStatus)
        {
            Guid eventId = eventStatus.EventId;
            Guid sourceId = eventStatus.SourceId;

            // The converter resolves the event to an item, an event name (groupKey) and a
            // reference id using this server's event id table.
            var (item, groupKey, referenceId) = _eventConverter.ConvertEventStatusToBaseItem(eventStatus, new ReadOnlyDictToIDictTryGetValueProxy<Guid, string>(_eventIds.EventIds));

            // The converter is handed this server's event id table, so an item whose Guid equals
            // the incoming event id is an event this server produced itself; returning true drops
            // it as handled instead of re-triggering it.
            if (item != null && eventId == item.Guid)
            {
                // Do not handle events coming from ourselves (loop happens)...
                return true; 
            }

            // A null groupKey or an event id missing from the table skips all triggering and falls
            // through to true.
            if (groupKey != null && _eventIds.EventIds.ContainsKey(eventId))
            {
                // For 3.8 systems, when the event is coming from the recording server itself 
                // then trigger the event "as as is"
                if (sourceId == _recordingServerId)
                {
                    // Events the recording server reports about itself are raised against its
                    // config host rather than a device item.
                    ConfigHost ceh = _serverConfigManager.GetConfigHost(sourceId);
                    if (ceh != null)
                    {
                        // The server event is built from the event name and reference id alone,
                        // without the item, timestamp or metadata used on the device path.
                        BaseEvent baseEvent = _serverController.CreateServerEvent(groupKey, referenceId, ceh);
                        _eventProcessor.ProcessBaseEvent(baseEvent, false);
                    }
                    else
                        return false;
                }
                else
                {
                    // For 3.9 systems do not trigger if it is a state change, it is better to trigger them from the Device or Hardware status call
                    // due to som uninitialized issues around events for connection lost etc.
                    if (item != null)
                    {
                        // Suppression applies only when the event maps to a state and that device
                        // has an initial time for it.
                        bool trigger = true;
                        // A null state means the event is not a state change and is always
                        // triggered.
                        string state = _stateEventConverter.ConvertToState(groupKey);
                        // Use _initialStateTimes to make sure this doesn't trigger meaningless state changes
                        if (state != null && _initialStateTimes.TryGetValue(sourceId, out var deviceTimes) &&
                            deviceTimes.TryGetValue(state, out var initTime) && initTime >= eventStatus.Time)
                        {
                            // timestamp is older then initial timestamp, that means we will overwrite an existing state
                            // (rule), set it to not trigger, we will still set the state, but without triggering
                            trigger = false;
                        }

                        // Example: the initial snapshot raised ErrorNoConnection for a device at
                        // 12:00:05; an event for that state stamped 12:00:03 or 12:00:05 is
                        // suppressed, one stamped 12:00:07 is triggered.
                        if (trigger)
                        {
                            // TriggerEvent with ModifiedBy (if hyperlink found within metadata)
                            ParseMetadataResult metadataResult = _eventConverter.ParseMetadata(groupKey, eventStatus.EventMetadata);
                            // Metadata is parsed only for events that will fire, supplying
                            // reference ids and the remaining key/value pairs to the raised event.
                            TriggerEvent(item, groupKey, referenceId, eventStatus.Time, metadataResult.ReferenceIds, metadataResult.OtherMetadata);
                        }
                    }
                    else
                        return false;
                }
            }

            // Unknown event ids count as handled; an event whose item or config host is not yet
            // known returns false above so it is retried as a leftover.
            return true;
        }

        /// <summary>
        /// Shared by media-stream and I/O devices; SetState's return value is treated as a changed
        /// flag, and only ErrorNoConnection and Enabled changes raise events here.
        /// </summary>
        private void UpdateDeviceStatus(BaseItem item, DeviceStatusBase deviceStatus)
        {
            if (item != null)
            {
                item.SetState("Error", deviceStatus.Error);
                bool errorNoConnectionChanged = item.SetState("ErrorNoConnection", deviceStatus.ErrorNoConnection);
                item.SetState("ErrorNotLicensed", deviceStatus.ErrorNotLicensed);
                bool enabledChanged = item.SetState("Enabled", deviceStatus.Enabled);
                item.SetState("Started", deviceStatus.Started);

                // A snapshot that is not a change report raises the ErrorNoConnection event
                // directly and records its time for UpdateEventStatus to compare against.
                if (!deviceStatus.IsChange)
                {
                    // Trigger initial events if this is the first time
                    List<string> state = new List<string>();
                    if (errorNoConnectionChanged)
                    {
                        string triggeringEvent = _stateEventConverter.ConvertToEvent("ErrorNoConnection", deviceStatus.ErrorNoConnection, item);
                        TriggerEvent(item, triggeringEvent, _eventMessageConverter.ConvertToMessageId(triggeringEvent), deviceStatus.Time);
                        state.Add("ErrorNoConnection");
                    }

                    // Register that we have triggered initial state events, so we can avoid potential parallel state changes that will create events
                    if (!_initialStateTimes.TryGetValue(deviceStatus.DeviceId, out var deviceTimes))
                    {
                        deviceTimes = new Dictionary<string, DateTime>();
                    }

                    foreach (var name in state)
                    {
                        // Keeps the earliest initial time; a later snapshot for the same state
                        // does not move it forward.
                        if (!deviceTimes.ContainsKey(name))
                        {
                            deviceTimes.Add(name, deviceStatus.Time);
                        }
                    }

                    // Devices whose snapshot raised nothing get no entry, so their event statuses
                    // are never suppressed.
                    if (deviceTimes.Count > 0)
                    {
                        _initialStateTimes[deviceStatus.DeviceId] = deviceTimes;
                    }
                }

                // Enabled changes raise an event whether or not the snapshot is a change report.
                if (enabledChanged)
                {
                    string triggeringEvent = _stateEventConverter.ConvertToEvent("Enabled", deviceStatus.Enabled, item);
                    TriggerEvent(item, triggeringEvent, _eventMessageConverter.ConvertToMessageId(triggeringEvent), deviceStatus.Time);
                }

                // Runs after the events above, so the item is marked lost or established only once
                // its state and events are updated.
                if (errorNoConnectionChanged)
                {
                    if (deviceStatus.ErrorNoConnection)
                        item.MarkConnectionLost();
                    else
                        item.MarkConnectionEstablished();
                }
            }
        }

        /// <summary>
        /// Applies the common device states first, then media-stream states that are stored without
        /// raising any event.
        /// </summary>
        private void UpdateMediaStreamDeviceStatus(BaseItem item, MediaStreamDeviceStatusBase mediaStreamDeviceStatus)
        {
            if (item != null)
            {
                UpdateDeviceStatus(item, mediaStreamDeviceStatus);
                item.SetState("Recording", mediaStreamDeviceStatus.Recording);
                item.SetState("DbMoveInProgress", mediaStreamDeviceStatus.DbMoveInProgress);
                item.SetState("DbRepairInProgress", mediaStreamDeviceStatus.DbRepairInProgress);
                item.SetState("ErrorOverflow", mediaStreamDeviceStatus.ErrorOverflow);
                item.SetState("ErrorWritingGop", mediaStreamDeviceStatus.ErrorWritingGop);
            }
        }

        /// <summary>
        /// Motion is set after the common media-stream states, so a camera's ErrorNoConnection time
        /// is recorded before its Motion time in the same table.
        /// </summary>
        private void UpdateCameraStatus(CameraDeviceStatus cameraDeviceStatus)
        {
            BaseItem item = _itemStatus.GetItem(cameraDeviceStatus.DeviceId.ToString());
            if (item != null)
            {
                UpdateMediaStreamDeviceStatus(item, cameraDeviceStatus);
                bool motionChanged = item.SetState("Motion", cameraDeviceStatus.Motion);

                if (!cameraDeviceStatus.IsChange)
                {
                    // Trigger initial events if this is the first time
                    List<string> state = new List<string>();
                    // Motion raises an event here only for a non-change snapshot; a Motion change
                    // in a change report only updates the state.
                    if (motionChanged)
                    {
                        string triggeringEvent = _stateEventConverter.ConvertToEvent("Motion", cameraDeviceStatus.Motion, item);
                        TriggerEvent(item, triggeringEvent, _eventMessageConverter.ConvertToMessageId(triggeringEvent), cameraDeviceStatus.Time);
                        state.Add("Motion");
                    }

                    // Register that we have triggered initial state events, so we can avoid potential parallel state changes that will create events
                    if (!_initialStateTimes.TryGetValue(cameraDeviceStatus.DeviceId, out var deviceTimes))
                    {
                        deviceTimes = new Dictionary<string, DateTime>();
                    }

                    foreach (var name in state)
                    {
                        if (!deviceTimes.ContainsKey(name))
                        {
                            deviceTimes.Add(name, cameraDeviceStatus.Time);
                        }
                    }

                    if (deviceTimes.Count > 0)
                    {
                        _initialStateTimes[cameraDeviceStatus.DeviceId] = deviceTimes;
                    }
                }
            }
        }

        private void UpdateMediaStreamDeviceStatusBase(MediaStreamDeviceStatusBase mediaStreamDeviceStatus)
        {
            BaseItem item = _itemStatus.GetItem(mediaStreamDeviceStatus.DeviceId.ToString());
            if (item != null)
            {
                UpdateMediaStreamDeviceStatus(item, mediaStreamDeviceStatus);
            }
        }

        /// <summary>
        /// IOState is tri-state: Active stores true, Inactive stores false, and any other value
        /// removes the state from the item.
        /// </summary>
        private void UpdateIODeviceStatus(IODeviceStatusBase ioDeviceStatus)
        {
            BaseItem item = _itemStatus.GetItem(ioDeviceStatus.DeviceId.ToString());
            if (item != null)
            {
                UpdateDeviceStatus(item, ioDeviceStatus);
                if (ioDeviceStatus.State == IOState.Active)
                    item.SetState("IOState", true);
                else if (ioDeviceStatus.State == IOState.Inactive)
                    item.SetState("IOState", false);
                else
                    item.ClearState("IOState");
            }
        }

        /// <summary>
        /// Same flow as UpdateDeviceStatus, applied to hardware fields and keyed by HardwareId.
        /// </summary>
        private void UpdateHardwareStatus(HardwareStatus hardwareStatus)
        {
            BaseItem item = _itemStatus.GetItem(hardwareStatus.HardwareId.ToString());
            if (item != null)
            {
                // Captured once so the recorded initial time matches the time stamped on the
                // ErrorNoConnection event raised below.
                DateTime eventTime = hardwareStatus.Time;
                item.SetState("Error", hardwareStatus.Error);
                bool errorNoConnectionChanged = item.SetState("ErrorNoConnection", hardwareStatus.ErrorNoConnection);
                item.SetState("ErrorNotLicensed", hardwareStatus.ErrorNotLicensed);
                bool enabledChanged = item.SetState("Enabled", hardwareStatus.Enabled);
                item.SetState("Started", hardwareStatus.Started);

                if (!hardwareStatus.IsChange)
                {
                    // Trigger initial events if this is the first time
                    List<string> state = new List<string>();
                    if (errorNoConnectionChanged)
                    {
                        string triggeringEvent = _stateEventConverter.ConvertToEvent("ErrorNoConnection", hardwareStatus.ErrorNoConnection, item);
                        TriggerEvent(item, triggeringEvent, _eventMessageConverter.ConvertToMessageId(triggeringEvent), hardwareStatus.Time);
                        state.Add("ErrorNoConnection");
                    }

                    // Register that we have triggered initial state events, so we can avoid potential parallel state changes that will create events
                    if (!_initialStateTimes.TryGetValue(hardwareStatus.HardwareId, out var deviceTimes))
                    {
                        deviceTimes = new Dictionary<string, DateTime>();
                    }

                    foreach (var name in state)
                    {
                        if (!deviceTimes.ContainsKey(name))
                        {
                            deviceTimes.Add(name, eventTime);
                        }
                    }

                    if (deviceTimes.Count > 0)
                    {
                        _initialStateTimes[hardwareStatus.HardwareId] = deviceTimes;
                    }
                }

                if (enabledChanged)
                {
                    string triggeringEvent = _stateEventConverter.ConvertToEvent("Enabled", hardwareStatus.Enabled, item);
                    TriggerEvent(item, triggeringEvent, _eventMessageConverter.ConvertToMessageId(triggeringEvent), hardwareStatus.Time);
                }

                if (errorNoConnectionChanged)
                {
                    if (hardwareStatus.ErrorNoConnection)
                        item.MarkConnectionLost();
                    else
                        item.MarkConnectionEstablished();
                }
            }
        }
        #endregion

        #region Trigger event methods

        /// <summary>
        /// Trigger event.
        /// </summary>
        /// <param name="item">
        /// The BaseItem
        /// </param>
        /// <param name="triggeringEvent">
        /// The event name
        /// </param>
        /// <param name="triggeringEventId">
        /// The event id
        /// </param>
        /// <param name="eventTime">
        /// The event time
        /// </param>
        private void TriggerEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime)
        {
            // Raises a state event with no reference ids and no extra metadata.
            TriggerEvent(item, triggeringEvent, triggeringEventId, eventTime, null, null);    
        }

        private void TriggerEvent(BaseItem item, string triggeringEvent, Guid triggeringEventId, DateTime eventTime,
            IEnumerable<Guid> referenceIds, Dictionary<string, string> otherMetadata)
        {
            // When the state converter yields no event name for a state, nothing is raised, so
            // unmapped states only update the item.
            if (item != null && !string.IsNullOrWhiteSpace(triggeringEvent))
            {
                BaseEvent baseEvent = _eventConverter.ConvertBaseItemToBaseEvent(item, triggeringEvent, triggeringEventId, eventTime, referenceIds, otherMetadata);
                // A null conversion result is silently skipped.
                if(baseEvent != null)
                    _eventProcessor.ProcessBaseEvent(baseEvent, false);
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Events from UpdateStatus whose target was not yet resolvable; UpdateLeftOvers retries
        /// them and drops each one two minutes after its timestamp.
        /// </summary>
        private List<EventStatus> _leftOverEvents = new List<EventStatus>();

        #endregion

    }
}
