/*
 * Makes a camera start and stop recording on its linked devices when record-on-related is enabled,
 * and lets non-camera hardware tell its linked cameras that it has started. Configure reads the
 * links and the setting, while RecordingChanged, LinkedDeviceStarted and Start turn events into
 * action records under _recordLock. Actions are queued in _actionList, and a background task
 * drains the whole queue under _taskLock, so bursts of events are executed batch by batch in
 * order. Nothing happens until Configure has run once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the hardware/camera handler for Devices.
    /// </summary>
    internal sealed class RelatedDeviceHandler : IRelatedDeviceHandler
    {
        /// <summary>
        /// Receives the start and stop recording requests for the linked devices.
        /// </summary>
        private IDeviceStateManager _deviceStateManager;
        /// <summary>
        /// Looks up a started linked device so it can be told that this one has started.
        /// </summary>
        private IDeviceProvider _deviceProvider;
        private Guid _deviceId;
        /// <summary>
        /// Cameras act on recording changes and link edits; non-cameras only signal their start
        /// through Start, so each public entry point checks this flag.
        /// </summary>
        private bool _isCamera;

        private enum LinkedActionType
        {
            StartRecording,
            StopRecording,
            SignalStarted
        }

        /// <summary>
        /// One queued request: what to do, to which linked device, and the time stamp forwarded
        /// with the request.
        /// </summary>
        private class LinkedDeviceAction
        {
            public LinkedDeviceAction(LinkedActionType linkedAction, Guid linkedDeviceId, DateTime timestamp)
            {
                LinkedAction = linkedAction;
                LinkedDeviceId = linkedDeviceId;
                Timestamp = timestamp;
            }

            public LinkedActionType LinkedAction { get; private set; }
            public Guid LinkedDeviceId { get; private set; }
            public DateTime Timestamp { get; private set; }
        }

        // link configured before recording started or after recording stopped
        // link added after recording started, 
        // start linked device if already on recording.
        // link added while recording, record-on-related is not set, do not start
        // link removed while not recording, nothing to do

        // if record-on-related is on, when link added while recording, record immidiatly
        // if record-on-related is on, when link removed while recording, stop immidiatly

        // action to perform should be queued and start a task
        // while atask is running multiple actions could queue up

        private bool _initialized = false;
        /// <summary>
        /// Copy of the configured record-on-related setting; Configure compares it with the new
        /// value to decide between start and stop actions.
        /// </summary>
        private bool _recordOnRelated = false;
        /// <summary>
        /// Last recording state reported through RecordingChanged; link changes produce actions
        /// only while it is true.
        /// </summary>
        private bool _isRecording = false;
        /// <summary>
        /// When false, queued actions run only when CheckAndExecuteActions is called directly.
        /// </summary>
        private bool _runTasks; // for testing disable tasks.

        /// <summary>
        /// Ids of the devices on the other end of each configured link.
        /// </summary>
        private HashSet<Guid> _linkedDevices = new HashSet<Guid>();
        /// <summary>
        /// Pending actions shared between the producers and the executing task; it is locked on
        /// itself.
        /// </summary>
        private List<LinkedDeviceAction> _actionList = new List<LinkedDeviceAction>();
        /// <summary>
        /// Serialises configuration and state changes against recording events.
        /// </summary>
        private object _recordLock = new object();
        /// <summary>
        /// Lets only one task at a time drain and execute actions, which keeps their order.
        /// </summary>
        private object _taskLock = new object();

        public RelatedDeviceHandler(Guid deviceId, bool isCamera) : this(Recorder.Instance.DeviceStateManager,
            Recorder.Instance.Engine.DriverManager, deviceId, isCamera, true)
        {
        }

        internal RelatedDeviceHandler(IDeviceStateManager deviceStateManager, IDeviceProvider deviceProvider, Guid deviceId, bool isCamera, bool runTasks)
        {
            _deviceStateManager = deviceStateManager;
            _deviceProvider = deviceProvider;
            _deviceId = deviceId;
            _isCamera = isCamera;
            _runTasks = runTasks;
        }

        public void Configure(DeviceUpdateInfo deviceInfo)
        {
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            // A set, so a pair linked in both directions gives a single entry.
            HashSet<Guid> newLinks = new HashSet<Guid>();
            foreach (ConfigurationDataSet.DeviceLinksRow row in deviceInfo.DeviceLinkRows)
            {
                Guid deviceLeft = new Guid(row.IDDevice);
                Guid deviceRight = new Guid(row.IDDeviceLinked);
                // Each row links two devices, and the one that is not this device is kept. For
                // rows (A, B) and (C, A) with this device A, the set becomes {B, C}.
                newLinks.Add(deviceLeft == _deviceId ? deviceRight : deviceLeft);
            }

            bool newRecordOnRelated = deviceInfo.RecordingStorageDeviceRow.record_on_related_devices;

            Configure(newLinks, newRecordOnRelated);
        }

        /// <summary>
        /// Internal overload that takes the link set and the setting directly.
        /// </summary>
        internal void Configure(HashSet<Guid> newLinks, bool newRecordOnRelated)
        {
            // Before the first call there is no previous state to compare, and non-camera handlers
            // only store the values, so both cases skip the diff.
            if (_initialized && _isCamera)
            {
                lock (_recordLock)
                {
                    // Only need to make changes now if recording is active
                    if (_isRecording)
                    {
                        List<LinkedDeviceAction> localActionList = new List<LinkedDeviceAction>();
                        DateTime now = DateTime.UtcNow;
                        // Example: while recording, switching the setting on with links {B, C}
                        // starts B and C; switching it off stops every old link, including links
                        // being removed.
                        if (_recordOnRelated != newRecordOnRelated)
                        {
                            // change of record-on-related 
                            if (newRecordOnRelated)
                            {
                                foreach (Guid newId in newLinks)
                                {
                                    localActionList.Add(
                                        new LinkedDeviceAction(LinkedActionType.StartRecording, newId, now));
                                }
                            }
                            else
                            {
                                foreach (Guid newId in _linkedDevices)
                                {
                                    localActionList.Add(
                                        new LinkedDeviceAction(LinkedActionType.StopRecording, newId, now));
                                }
                            }
                        }
                        else
                        {
                            // With the setting unchanged and on, old links {B, C} and new links
                            // {C, D} give Start D and Stop B, and C keeps recording.
                            if (_recordOnRelated)
                            {
                                // new links
                                foreach (Guid id in newLinks.Where(ld => !_linkedDevices.Contains(ld)))
                                {
                                    localActionList.Add(
                                        new LinkedDeviceAction(LinkedActionType.StartRecording, id, now));
                                }

                                // removed links
                                foreach (Guid id in _linkedDevices.Where(ld => !newLinks.Contains(ld)))
                                {
                                    localActionList.Add(
                                        new LinkedDeviceAction(LinkedActionType.StopRecording, id, now));
                                }
                            }
                            // else record-on-related is not active and nothing changes since we are recording
                        }

                        // Queued inside _recordLock, so a later RecordingChanged queues its
                        // actions after these.
                        AddToActionList(localActionList);
                    }

                    // update links list after compare
                    _linkedDevices = newLinks;
                    _recordOnRelated = newRecordOnRelated;
                }
            }

            // update links list
            _linkedDevices = newLinks;
            _recordOnRelated = newRecordOnRelated;
            _initialized = true;
        }

        // Raised by source device driver when it changes recording state
        public void RecordingChanged(bool isRecording, DateTime timestamp)
        {
            if (_initialized && _isCamera)
            {
                lock (_recordLock)
                {
                    // Stored even when record-on-related is off, so a later Configure knows
                    // whether recording is active.
                    _isRecording = isRecording;

                    if (_recordOnRelated)
                    {
                        List<LinkedDeviceAction> localActionList = new List<LinkedDeviceAction>();

                        // Every linked device gets the same start or stop action, carrying the
                        // source's time stamp.
                        foreach (Guid id in _linkedDevices)
                        {
                            if (isRecording)
                            {
                                localActionList.Add(new LinkedDeviceAction(LinkedActionType.StartRecording, id, timestamp));
                            }
                            else
                            {
                                localActionList.Add(new LinkedDeviceAction(LinkedActionType.StopRecording, id, timestamp));
                            }
                        }
                        AddToActionList(localActionList);
                    }
                }
            }
        }

        // Raised by hardware/device driver when it started and have no linked device originated this
        public void LinkedDeviceStarted(Guid linkedDeviceId, DateTime timestamp)
        {
            if (_initialized && _isCamera)
            {
                lock (_recordLock)
                {
                    // A start request goes only to a linked device that started while this camera
                    // is already recording with the setting on.
                    if (_recordOnRelated && _isRecording && _linkedDevices.Contains(linkedDeviceId))
                    {
                        List<LinkedDeviceAction> localActionList = new List<LinkedDeviceAction>();
                        localActionList.Add(new LinkedDeviceAction(LinkedActionType.StartRecording, linkedDeviceId,
                            timestamp));
                        AddToActionList(localActionList);
                    }
                }
            }
        }

        // Raised by hardware when it started and no camera, server change without state change
        public void Start()
        {
            // Only non-camera hardware signals its start; in the executing task each linked device
            // is asked to run its own LinkedDeviceStarted with this id.
            if (_initialized && !_isCamera)
            {
                lock (_recordLock)
                {
                    List<LinkedDeviceAction> localActionList = new List<LinkedDeviceAction>();
                    foreach (Guid id in _linkedDevices)
                    {
                        localActionList.Add(new LinkedDeviceAction(LinkedActionType.SignalStarted, id, DateTime.UtcNow));
                    }
                    AddToActionList(localActionList);
                }
            }
        }

        private void AddToActionList(List<LinkedDeviceAction> localActionList)
        {
            // An empty batch starts no task.
            if (localActionList.Count > 0)
            {
                lock (_actionList)
                {
                    _actionList.AddRange(localActionList);
                }

                // Each batch starts its own task, and a task that finds the queue already drained
                // does nothing.
                if (_runTasks)
                {
                // start a task that executes these actions
                Task.Factory.StartNew(CheckAndExecuteActions);
                }
            }
        }

        internal void CheckAndExecuteActions()
        {
            lock (_taskLock)
            {
                List<LinkedDeviceAction> localActionList;
                lock (_actionList)
                {
                    // Takes a snapshot and clears the queue, so producers can add new actions
                    // without waiting on the list lock while these run.
                    localActionList = _actionList.ToList();
                    _actionList.Clear();
                }
                // perform all actions
                foreach (var localAction in localActionList)
                {
                    switch (localAction.LinkedAction)
                    {
                        case LinkedActionType.StartRecording:
                            // This device is both the source and the primary source of the
                            // request.
                            SourceSpecifier startSourceSpecifier = new SourceSpecifier(_deviceId);
                            startSourceSpecifier.PrimarySourceId = _deviceId;
                            _deviceStateManager.RequestStartDeviceRecording(startSourceSpecifier, localAction.LinkedDeviceId,
                                            localAction.Timestamp);
                            break;
                        case LinkedActionType.StopRecording:
                            SourceSpecifier stopSourceSpecifier = new SourceSpecifier(_deviceId);
                            stopSourceSpecifier.PrimarySourceId = _deviceId;
                            _deviceStateManager.RequestStopDeviceRecording(stopSourceSpecifier, localAction.LinkedDeviceId,
                                            Guid.Empty, localAction.Timestamp);
                            break;
                        case LinkedActionType.SignalStarted:
                            // Only devices that are currently started are signalled; a null result
                            // or a missing handler skips the action.
                            IDevice linkedDevice = _deviceProvider.GetStartedIDevice(localAction.LinkedDeviceId);
                            if (linkedDevice != null && linkedDevice.RelatedDeviceHandler != null)
                            {
                                // Runs the linked camera's check synchronously on this task, and
                                // that check may queue a start action of its own.
                                linkedDevice.RelatedDeviceHandler.LinkedDeviceStarted(_deviceId, localAction.Timestamp);
                            }
                            break;
                    }
                }

            }
        }
    }
}
