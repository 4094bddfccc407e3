using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using ManualRecordingState = VideoOS.RemoteClient.Application.Managers.ManualRecordingState;
using ManualRecordingStateEnum = VideoOS.RemoteClient.Data.ServiceChannelData.ManualRecordingState;
using Action = VideoOS.RemoteClient.Data.ServiceChannelData.Action;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// The ManualRecordingManager class caches ManualRecordingState information
    /// and provides methods to start/stop manual recordings
    /// </summary>
    public class ManualRecordingManager : IManualRecordingManager, IDisposable
    {
        [NotNull] private readonly IControllerManager _controllerManager;

        private bool _disposed;
        /// <summary>
        /// The logger is created per instance from the process-wide telemetry factory rather than
        /// injected.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// The ManualRecordingStatesChanged event is raised when the ManualRecordingState changes
        /// because a manual recording is manually started/stopped (e.g. from the toolbar/shortcut menu).
        /// For a remote client this event is also raised when ManualRecordingState is changed from another smart client.
        /// ManualRecordingStates which changed will be passed as the event arguments. 
        /// </summary>
        public event EventHandler<ManualRecordingStatesChangedEventArgs> ManualRecordingStatesChanged = (a, b) => { };

        /// <summary>
        /// Every read and write of this dictionary takes a lock on the dictionary itself.
        /// </summary>
        private Dictionary<Guid, ManualRecordingState> _manualRecordingStateCache = new Dictionary<Guid, ManualRecordingState>();

        /// <summary>
        /// Public constructor.
        /// Initializes a new instance of the ManualRecordingManager class.
        /// </summary>
        /// <param name="controllerManager">
        /// <see cref="IControllerManager"/>
        /// </param>
        public ManualRecordingManager([NotNull] IControllerManager controllerManager)
        {
#pragma warning disable CA1062
            controllerManager.NullCheck();
#pragma warning restore CA1062
            _controllerManager = controllerManager;

            // The handlers are subscribed to ServiceChannelController right away, so it must exist
            // before construction.
            if (_controllerManager.ServiceChannelController == null)
            {
                throw new InvalidOperationException("controllerManager.ServiceChannelController has not been initialized");
            }

            _controllerManager.ServiceChannelController.ManualRecordingStateChanged += ServiceChannelController_ManualRecordingStateChanged;
            _controllerManager.ServiceChannelController.RecordingServerActivated += ServiceChannelController_RecordingServerActivated;
        }

        /// <summary>
        /// Returns the ManualRecordingState for a camera.
        /// Retrieves state from the cache.
        /// On a cache miss the state for the camera will be retrieved from the VMS's internal state manager.
        /// </summary>
        /// <param name="cameraId">camera-Id</param>
        /// <returns><see cref="ManualRecordingState"/></returns>
        public ManualRecordingState GetManualRecordingState(Guid cameraId)
        {
            // A single id always yields exactly one element, either a cached state or a new
            // Retrieving placeholder, so First cannot find an empty sequence.
            return GetManualRecordingStates(new[] { cameraId }).First();
        }

        /// <summary>
        /// Return ManualRecordingStates for a collection of cameras.
        /// Retrieves state from the cache.
        /// On a cache miss the state for the camera will be retrieved from the VMS's internal state manager.
        /// </summary>
        /// <param name="cameraIds">collection of camera-Ids</param>
        /// <returns>collection of <see cref="ManualRecordingState"/>s</returns>
        public IEnumerable<ManualRecordingState> GetManualRecordingStates(IEnumerable<Guid> cameraIds)
        {
            List<ManualRecordingState> states = new List<ManualRecordingState>();
            List<Guid> camerasNotInCache = new List<Guid>();
            lock (_manualRecordingStateCache)
            {
                foreach (Guid cameraId in cameraIds)
                {
                    // A camera already in the cache, in any state including Retrieving, is
                    // returned as is and is not queried again.
                    if (!_manualRecordingStateCache.ContainsKey(cameraId))
                    {
                        // The placeholder is stored before any server is asked, so concurrent
                        // callers for the same camera see Retrieving and do not send a second
                        // query while the first is in flight.
                        _manualRecordingStateCache.Add(cameraId, new ManualRecordingState(cameraId, ManualRecordingStateValue.Retrieving));
                        camerasNotInCache.Add(cameraId);
                    }
                    states.Add(_manualRecordingStateCache[cameraId]);
                }
            }

            // The recorder queries are started only after the lock is released, and they are not
            // awaited. Callers get the placeholder objects straight away, and the real states
            // arrive later through ManualRecordingStatesChanged.
            if (camerasNotInCache.Any())
            {
                Dictionary<Recorder, List<Guid>> dictionaryRecorderIdToCameraIds = GroupdDevicesByRecorder(camerasNotInCache);

                // Query to get IManualRecordingInfo[] objects from the recorders for the camerasNotInCache list
                foreach (KeyValuePair<Recorder, List<Guid>> recorderIdToCameraIds in dictionaryRecorderIdToCameraIds)
                {
                    Task<IManualRecordingInfo[]> isManualRecordingTask = _controllerManager.ServerCommandController.IsManualRecordingAsync(recorderIdToCameraIds.Key.ServerId, recorderIdToCameraIds.Value);
                    // The caller's UI culture is passed as the continuation state so that the
                    // continuation, which may run on a pool thread, can restore it before any
                    // culture-dependent work.
                    isManualRecordingTask.ContinueWith(SetManualRecordingStateAction, CultureInfo.CurrentUICulture);
                    List<Guid> queriedCameraIds = recorderIdToCameraIds.Value;
                    isManualRecordingTask.ContinueWith(t => RemoveRetrievingStates(queriedCameraIds), TaskContinuationOptions.NotOnRanToCompletion);
                }
            }

            // The list keeps the order of cameraIds. A duplicate id yields the same cached object
            // twice.
            return states;
        }

        private void SetManualRecordingStateAction(Task<IManualRecordingInfo[]> task, object uiCultureInfoHint)
        {
#pragma warning disable CA1031 // Do not catch general exception types (reason: capture the task's AggregateException)
            try
            {
                Thread.CurrentThread.CurrentUICulture = (CultureInfo)uiCultureInfoHint;

                List<ManualRecordingState> states = new List<ManualRecordingState>();
                // Reading Result on a faulted task throws AggregateException. It is caught below,
                // and the affected cameras are removed from the cache elsewhere so that the next
                // request queries them again.
                foreach (IManualRecordingInfo item in task.Result)
                {
                    states.Add(new ManualRecordingState(item.DeviceId, item.IsManualRecording ? ManualRecordingStateValue.Started : ManualRecordingStateValue.Stopped));
                }

                SetManualRecordingState(states);
            }
            catch (AggregateException e1)
            {
                // Only the first flattened inner exception is written into the message. The full
                // exception is still passed as the logged exception.
                _logger.LogDebug(e1, "ManualRecordingManager - ServerCommandController.IsManualRecordingAsync exception: {ErrorMessage}", e1.Flatten().InnerExceptions[0].Message + e1.Flatten().InnerExceptions[0].StackTrace);
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        private void RemoveRetrievingStates(IEnumerable<Guid> cameraIds)
        {
            lock (_manualRecordingStateCache)
            {
                foreach (Guid cameraId in cameraIds)
                {
                    if (_manualRecordingStateCache.TryGetValue(cameraId, out ManualRecordingState state) && state.State == ManualRecordingStateValue.Retrieving)
                    {
                        _manualRecordingStateCache.Remove(cameraId);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles a manual recording on/off based on current state for a camera.
        /// For a remote client does nothing if the ManualRecordingState is retrieving or unknown
        /// </summary>
        /// <param name="cameraId">camera-Id</param>
        /// <param name="showConfirmationDialogOnStop">parameter to show the standard confirmation dialog when ManualRecording is stopped or not</param>
        public async Task ToggleManualRecording(Guid cameraId, bool showConfirmationDialogOnStop)
        {
            ManualRecordingState currentState = GetManualRecordingState(cameraId);
            // Only the settled states Stopped and Started act. Retrieving, Starting and Stopping
            // do nothing, so repeated toggles while a request is pending are ignored.
            if (currentState.State == ManualRecordingStateValue.Stopped)
            {
                await StartManualRecording(cameraId).ConfigureAwait(true);
            }
            else if (currentState.State == ManualRecordingStateValue.Started)
            {
                if (showConfirmationDialogOnStop)
                {
                    // Resolved at the time of the call rather than injected, and only when a
                    // confirmation is requested.
                    IDialogController dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
                    // A dialog closed without an answer gives null, which GetValueOrDefault turns
                    // into false. That is treated as No, and recording continues.
                    if (!dialogController.ShowMessageAsYesNoQuestion(Resources.Strings.ManualRecordingConfirmStopTitle, Resources.Strings.ManualRecordingConfirmStopMessage, dialogController.GetWindowContextFromActiveWindow()).GetValueOrDefault())
                    {
                        return;
                    }
                }
                await StopManualRecording(cameraId).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Starts a manual recording for a camera.
        /// </summary>
        /// <remarks>Does nothing for a remote client when the camera is not capable
        /// of manual recordings or the current ManualRecordingState is not Stopped.</remarks>
        /// <param name="cameraId">camera-Id</param>
        public async Task StartManualRecording(Guid cameraId)
        {
            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            if (camera == null || !camera.CameraAccess.StartRecording)
            {
                return;
            }

            Dictionary<Recorder, List<Guid>> recorderToDevices;
            // Monitor locks are re-entrant, so the nested GetManualRecordingState and
            // SetManualRecordingState calls can take the same lock again on this thread. Holding
            // the lock across the check and the move to Starting makes the check-then-set atomic,
            // so two concurrent starts cannot both pass.
            lock (_manualRecordingStateCache)
            {
                ManualRecordingState currentState = GetManualRecordingState(cameraId);
                // Retrieving, Starting, Started and Stopping all end the request here. A camera
                // seen for the first time is in Retrieving, so its first start attempt does
                // nothing while its state is fetched.
                if (currentState.State != ManualRecordingStateValue.Stopped)
                {
                    return;
                }

                SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Starting));
            }

            // The camera and its related devices are started together. Each recorder hosting any
            // of them gets one request with its own subset.
            recorderToDevices = GroupRelatedDevicesRecorder(camera);

#pragma warning disable CA1062
            Dictionary<Task<IManualRecordingResult[]>, List<Guid>> taskToDevicesDictionary = new Dictionary<Task<IManualRecordingResult[]>, List<Guid>>();
            foreach (KeyValuePair<Recorder, List<Guid>> recorderToPair in recorderToDevices)
            {
                Task<IManualRecordingResult[]> task = _controllerManager.ServerCommandController.StartManualRecordingAsync(recorderToPair.Key.ServerId, recorderToPair.Value);
                taskToDevicesDictionary.Add(task, recorderToPair.Value);
            }

            // Tasks are handled in completion order. Only the task whose device list contains the
            // camera decides its final state and any error message. The others are awaited so the
            // method finishes only after every request completes.
            while (taskToDevicesDictionary.Any())
            {
                // WhenAny returns the finished task without throwing even if that task faulted.
                // The fault surfaces when Result is read inside the try.
                Task<IManualRecordingResult[]> task = await Task.WhenAny(taskToDevicesDictionary.Keys);
                List<Guid> devices = taskToDevicesDictionary[task];
                taskToDevicesDictionary.Remove(task);

                if (devices.Contains(cameraId))
                {
                    try
                    {
                        IManualRecordingResult[] results = task.Result;
                        // SingleOrDefault throws if the recorder reports the camera twice. That
                        // exception is handled by the catch below like any other failure.
                        IManualRecordingResult result = results.SingleOrDefault(mrr => mrr.DeviceId == cameraId);
                        if (result != null && result.ResultCode == ManualRecordingResultCode.Success)
                        {
                            SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Started));
                        }
                        else
                        {
                            // On any failure the state goes back to Stopped so that a later start
                            // attempt passes the Stopped check again.
                            SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Stopped));

                            if (result != null)
                            {
                                switch (result.ResultCode)
                                {
                                    case ManualRecordingResultCode.InvalidDevice:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStartUnknownDevice, camera.Name), cameraId);
                                        break;
                                    case ManualRecordingResultCode.InsufficientRights:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStartInsufficientUserRights, camera.Name), cameraId);
                                        break;
                                    default:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStartUnknownError, camera.Name), cameraId);
                                        break;
                                }
                            }
                            else
                            {
                                DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStartUnknownError, camera.Name), cameraId);
                            }
                        }
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch (Exception)
                    {
                        SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Stopped));

                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStartUnknownError, camera.Name), cameraId);
                    }
#pragma warning restore CA1031 // Do not catch general exception types
                }
            }
        }

        /// <summary>
        /// Stops a manual recording for a camera.
        /// </summary>
        /// <remarks>Does nothing for a remote client when the camera is not capable of
        /// manual recordings or the client was not the one that started the manual recording
        /// on the recording server.</remarks>
        /// <param name="cameraId">camera-Id</param>
        public async Task StopManualRecording(Guid cameraId)
        {
            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            if (camera == null || !camera.CameraAccess.StopRecording)
            {
                return;
            }

            Dictionary<Recorder, List<Guid>> recorderToDevices;
            lock (_manualRecordingStateCache)
            {
                ManualRecordingState currentState = GetManualRecordingState(cameraId);
                // Only Started may move to Stopping, which mirrors the start path. A camera whose
                // state is still being retrieved cannot be stopped yet.
                if (currentState.State != ManualRecordingStateValue.Started)
                {
                    return;
                }

                SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Stopping));
            }

            recorderToDevices = GroupRelatedDevicesRecorder(camera);

#pragma warning disable CA1062
            Dictionary<Task<IManualRecordingResult[]>, List<Guid>> taskToDevicesDictionary = new Dictionary<Task<IManualRecordingResult[]>, List<Guid>>();
            foreach (KeyValuePair<Recorder, List<Guid>> recorderToPair in recorderToDevices)
            {
                Task<IManualRecordingResult[]> task = _controllerManager.ServerCommandController.StopManualRecordingAsync(recorderToPair.Key.ServerId, recorderToPair.Value);
                taskToDevicesDictionary.Add(task, recorderToPair.Value);
            }

            while (taskToDevicesDictionary.Any())
            {
                Task<IManualRecordingResult[]> task = await Task.WhenAny(taskToDevicesDictionary.Keys);
                List<Guid> devices = taskToDevicesDictionary[task];
                taskToDevicesDictionary.Remove(task);

                if (devices.Contains(cameraId))
                {
                    try
                    {
                        IManualRecordingResult[] results = task.Result;
                        IManualRecordingResult result = results.SingleOrDefault(mrr => mrr.DeviceId == cameraId);
                        if (result != null && result.ResultCode == ManualRecordingResultCode.Success)
                        {
                            SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Stopped));
                        }
                        else
                        {
                            // On any failure the state goes back to Started so that a later stop
                            // attempt passes the Started check again.
                            SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Started));

                            if (result != null)
                            {
                                switch (result.ResultCode)
                                {
                                    case ManualRecordingResultCode.InvalidDevice:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStopUnknownDevice, camera.Name), cameraId);
                                        break;
                                    case ManualRecordingResultCode.InsufficientRights:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStopInsufficientUserRights, camera.Name), cameraId);
                                        break;
                                    default:
                                        DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStopUnknownError, camera.Name), cameraId);
                                        break;
                                }
                            }
                            else
                            {
                                DisplayErrorMessage(string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStopUnknownError, camera.Name), cameraId);
                            }
                        }
                    }
#pragma warning disable CA1031 // Do not catch general exception types
                    catch (Exception)
                    {
                        SetManualRecordingState(new ManualRecordingState(cameraId, ManualRecordingStateValue.Started));

                        DisplayErrorMessage(
                            string.Format(CultureInfo.CurrentCulture, Resources.Strings.ManualRecordingErrorStopUnknownError, camera.Name), cameraId);
                    }
#pragma warning restore CA1031 // Do not catch general exception types
                }
            }
        }

        /// <summary>
        /// Handler for the ManualRecordingStateChanged event in the ServiceChannelController
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e"><see cref="MessageManualRecordingStateChangedEventArgs">Eventdata</see></param>
        private void ServiceChannelController_ManualRecordingStateChanged(object sender, MessageManualRecordingStateChangedEventArgs e)
        {
            // Every state other than Active, including any value added later to the enum, is
            // treated as Stopped.
            switch (e.Data.ManualRecordingState)
            {
                case ManualRecordingStateEnum.Active:
                    SetManualRecordingState(new ManualRecordingState(e.Data.Id, ManualRecordingStateValue.Started));
                    break;
                default:
                    SetManualRecordingState(new ManualRecordingState(e.Data.Id, ManualRecordingStateValue.Stopped));
                    break;
            }
        }

        /// <summary>
        /// Handler for the recording server activated event in the ServiceChannelController
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e"><see cref="RecordingServerActivatedEventArgs">Eventdata</see></param>
        private void ServiceChannelController_RecordingServerActivated(object sender, RecordingServerActivatedEventArgs e)
        {
            // Only deactivation is handled. Removing the recorder's cameras from the cache forces
            // a fresh query the next time their state is requested, because their cached state can
            // no longer be trusted.
            if (e.Data.Action == Action.Deactivated)
            {
                lock (_manualRecordingStateCache)
                {
                    // When the cache is empty, the recorder lookup is skipped.
                    if (_manualRecordingStateCache.Count > 0)
                    {
                        Recorder recorder = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(e.Data.Id);
                        if (recorder != null)
                        {
                            foreach (Camera camera in recorder.Cameras)
                            {
                                if (_manualRecordingStateCache.ContainsKey(camera.DeviceId))
                                {
                                    _manualRecordingStateCache.Remove(camera.DeviceId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the cache and raise the <see cref="ManualRecordingStatesChanged">ManualRecordingStatesChanged</see> event
        /// </summary>
        /// <param name="manualRecordingState">New ManualRecordingState</param>
        private void SetManualRecordingState(ManualRecordingState manualRecordingState)
        {
            SetManualRecordingState(new ManualRecordingState[] { manualRecordingState });
        }

        /// <summary>
        /// Update the cache and raise the <see cref="ManualRecordingStatesChanged">ManualRecordingStatesChanged</see> event
        /// </summary>
        /// <param name="manualRecordingStates">New ManualRecordingStates</param>
        private void SetManualRecordingState(IEnumerable<ManualRecordingState> manualRecordingStates)
        {
            List<ManualRecordingState> changedStates = new List<ManualRecordingState>();
            lock (_manualRecordingStateCache)
            {
                foreach (ManualRecordingState newState in manualRecordingStates)
                {
                    // A state for a camera that is not cached yet is added and reported as
                    // changed. Replacing a state with one that has the same value is not reported.
                    if (!_manualRecordingStateCache.ContainsKey(newState.CameraId))
                    {
                        _manualRecordingStateCache.Add(newState.CameraId, newState);
                        changedStates.Add(newState);
                    }
                    else if (_manualRecordingStateCache[newState.CameraId].State != newState.State)
                    {
                        _manualRecordingStateCache[newState.CameraId] = newState;
                        changedStates.Add(newState);
                    }
                }
            }

            // The event is raised outside the lock so that handlers can call back into this
            // manager without waiting on other threads. It is raised even when no state changed,
            // with an empty list.
            ManualRecordingStatesChanged.Invoke(this, new ManualRecordingStatesChangedEventArgs(changedStates));
        }

        /// <summary>
        /// Display popup message containing an error message.
        /// </summary>
        /// <param name="message"></param>
        private void DisplayErrorMessage(string message, Guid deviceId)
        {
            // The message key includes the device id, so each camera has its own error message
            // slot.
            _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.Normal, "ManualRecordingError" + deviceId, MessageType.Error);
        }

        /// <summary>
        /// Returns the recording server's id for a list of camera ids.
        /// </summary>
        /// <param name="deviceIds">list of camera ids</param>
        /// <returns>a dictionary with key represents recording server; Value is the list of the device Ids</returns>
        private Dictionary<Recorder, List<Guid>> GroupdDevicesByRecorder(IEnumerable<Guid> deviceIds)
        {
            Dictionary<Recorder, List<Guid>> recorderToDevices = new Dictionary<Recorder, List<Guid>>();
            foreach (Guid deviceId in deviceIds)
            {
                Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);

                // Ids that are not in the server configuration are skipped, so they get no request
                // and no entry in the result.
                if (device == null)
                {
                    continue;
                }

                // Recorder objects from the configuration are used as dictionary keys, so grouping
                // relies on Recorder equality.
                if (!recorderToDevices.ContainsKey(device.Recorder))
                {
                    recorderToDevices.Add(device.Recorder, new List<Guid>());
                }

                recorderToDevices[device.Recorder].Add(device.DeviceId);
            }

            return recorderToDevices;
        }

        /// <summary>
        /// Group camera and its related devices by their recorder
        /// </summary>
        /// <param name="camera">the camera whose related devices need grouping by recorder</param>
        /// <returns>a dictionary of recorder to list of devices, hosted by this recorder</returns>
        private Dictionary<Recorder, List<Guid>> GroupRelatedDevicesRecorder(Camera camera)
        {
            // Recording server to deviceIds dictionary
            List<Guid> allDeviceIds = new List<Guid> { camera.DeviceId };
            // RelatedDevices may be null, in which case only the camera itself is grouped.
            if (camera.RelatedDevices != null)
            {
                allDeviceIds.AddRange(camera.RelatedDevices.Select(rd => rd.DeviceId));
            }

            return GroupdDevicesByRecorder(allDeviceIds);
        }

        /// <summary>
        /// Dispose managers.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The guard makes repeated Dispose calls unsubscribe only once.
                if (!_disposed)
                {
                    _disposed = true;
                    
                    // Unsubscribing stops the service channel controller from holding a reference
                    // to this manager and from calling its handlers after disposal.
                    _controllerManager.ServiceChannelController.ManualRecordingStateChanged -= ServiceChannelController_ManualRecordingStateChanged;
                    _controllerManager.ServiceChannelController.RecordingServerActivated -= ServiceChannelController_RecordingServerActivated;
                }
            }
        }

        /// <summary>
        /// Implements the IDisposable interface
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
