using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Properties;
using LogDefinitions = VideoOS.Common.Integration.Properties.LogDefinitions;
using Device = VideoOS.Recorder.ObjectModel.Device;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The DriverManager class is responsible for creating new device drivers and manages all created drivers.
    /// </summary>
    internal sealed class DriverManager : IResponseHandler, IDeviceProvider
    {
        private volatile bool isClosing;
        /// <summary>
        /// Handler of asynchronous responses from board load and unload commands
        /// </summary>
        private AsyncResponseSink asyncResponseSink;

        private Recorder recorder;

        /// <summary>
        /// Thread responsible for dequeueing StateChangedEventArgs from the front
        /// of the _stateQueue, and invoking the DeviceStateChanged event synchronously.
        /// This thread is used to guarantee that the DeviceStateChanged event is
        /// always fired SEQUENTIALLY, and in order (e.g. ONLINE must always precede
        /// OFFLINE etc).
        /// </summary>
        private Thread stateChangedEventThread;
        private HardwareCollection hardwareCollection;
        private EasyReaderWriterLock hardwareCollectionRWLock;
        private Queue<StateChangedEventArgs> _stateQueue = new Queue<StateChangedEventArgs>();
        private Dictionary<Guid, Device> deviceLookup = new Dictionary<Guid, Device>();
        private Dictionary<Guid, DeviceInfo> deviceInfoLookup = new Dictionary<Guid, DeviceInfo>();
        private volatile bool isCollectingPerfData;
        private volatile bool isPeriodicUpdateRunning;
        private Timer performanceCounterTimer;
        private Timer _periodicDeviceUpdateTimer;

        #region Public Events
        /// <summary>
        /// The Recorder HardwareRemoved Event. Forwards hardware removed event to the ServerObjectInfoLayer
        /// and from there notifies the management server.
        /// </summary>
        public event EventHandler<HardwareEventArgs> HardwareRemoved;

        /// <summary>
        /// The Recorder DeviceStarted Event. Forwards device started event to the ServerObjectInfoLayer
        /// and from there notifies the management server.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceStarted;

        /// <summary>
        /// The Recorder DeviceStopped Event. Forwards device stopped event to the ServerObjectInfoLayer
        /// and from there notifies the management server.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceStopped;

        /// <summary>
        /// The Recorder DeviceRemoved Event. Forwards device removed event to the ServerObjectInfoLayer
        /// and from there notifies the management server.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceRemoved;

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        internal event EventHandler<DeviceDriverEventArgs> DeviceDriverEvent;

        internal event EventHandler<HardwareDriverEventArgs> HardwareDriverEvent;

        internal event EventHandler<HardwareStateChangedEventArgs> HardwareStateChanged;

        internal event EventHandler<PipelinePluginEventArgs> PipelinePluginEvent;

        internal event EventHandler<PipelinePluginEventArgs> PipelinePluginDisabledEvent;

        internal event EventHandler<RecordingStateChangedEventArgs> RecordingStateChanged;
        internal event EventHandler<RecordingStateChangedEventArgs> ManualRecordingStateChanged;
        
        internal event EventHandler<WriteGopStateChangedEventArgs> WriteGopStateChanged;

        /// <summary>
        ///  The Recorder MediaReceived Event. Forwards media event with Xml to the ServerObjectInfoLayer
        ///  and from there notifies the management server.
        /// </summary>
        public event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;

        #endregion
        /// <summary>
        /// Media received from a device - forwards it to the event handler.
        /// </summary>
        private void OnMediaReceived(object sender, MediaReceivedEventArgs e)
        {
            MediaReceivedEvent?.Invoke(sender, e);
        }
        public bool AllHardwareReadOnly { get; private set; }

        public void ClearAllHardwareReadOnly()
        {
            // Only a reader lock is taken because the collection itself is not modified. The
            // readonly flag is cleared on each existing hardware, and hardware created later takes
            // the new AllHardwareReadOnly value.
            using (hardwareCollectionRWLock.ReaderLock)
            {
                AllHardwareReadOnly = false;
                foreach (Hardware hardware in hardwareCollection)
                {
                    hardware.ClearReadOnly();
                }
            }
        }

        public DriverManager(Recorder recorder, bool allHardwareReadOnly)
        {
            hardwareCollection = new HardwareCollection();
            hardwareCollectionRWLock = new EasyReaderWriterLock();
            AllHardwareReadOnly = allHardwareReadOnly;

            this.recorder = recorder;

            DriverProxyEventAggregator.Instance.DriverProxyUnavailable += DriverProxyEventAggregator_DriverProxyUnavailable;

            // Create the AsyncResponseSink to handle board load and unload responses
            asyncResponseSink = new AsyncResponseSink(this);

            #region State Changed Event Thread
            // Thread responsible for dequeueing StateChangedEventArgs from the front
            // of the _stateQueue, and invoking the DeviceStateChanged event synchronously.
            // This thread is used to guarantee that the DeviceStateChanged event is
            // always fired SEQUENTIALLY, and in order (e.g. ONLINE must always precede
            // OFFLINE etc).
            stateChangedEventThread = new Thread(DequeueAndFireStateChangedThread);
            stateChangedEventThread.Name = "State Changed EventThread";
            // As a background thread it never blocks process exit, even if Stop's Join times out.
            stateChangedEventThread.IsBackground = true;
            stateChangedEventThread.Start();
            #endregion

            #region Performance Counter Timer
            // Timers are created with no due time, so they stay idle until Start calls Change.
            performanceCounterTimer = new Timer(IncrementPerformanceCountersTimerCallback);
            #endregion

            _periodicDeviceUpdateTimer = new Timer(PeriodicDeviceUpdateCallback);
        }

        /// <summary>
        /// Gets a hardware by hardware id.
        /// </summary>
        /// <param name="hardwareId"></param>
        /// <returns></returns>
        public IHardware GetHardware(Guid hardwareId)
        {
            return GetHardwareInternal(hardwareId);
        }


        /// <summary>
        /// Gets a hardware by hardware id.
        /// </summary>
        /// <param name="hardwareId"></param>
        /// <returns></returns>
        private Hardware GetHardwareInternal(Guid hardwareId)
        {
            using (hardwareCollectionRWLock.ReaderLock)
            {
                Hardware hardwareFound = null;
                hardwareCollection.TryGet(hardwareId, out hardwareFound);
                return hardwareFound;
            }
        }

        /// <summary>
        /// Adds the hardware to the DriverManager hardware collection and adds event handlers on DeviceChangedEvent,
        /// HardwareStateChangedEvent and HardwareDriverEvent.
        /// </summary>
        /// <param name="hardware"></param>
        private void AddHardware(Hardware hardware)
        {
            hardwareCollection.Add(hardware);
            // INFO: When modifying these handlers, also consider
            // AllHardwareReadOnly usage.
            hardware.DeviceChangedEvent += Hardware_DeviceChangedEvent;
            hardware.HardwareStateChangedEvent += Hardware_HardwareStateChangedEvent;
            hardware.HardwareDriverEvent += OnHardwareDriverEvent;
        }

        /// <summary>
        /// Handles events from Hardware class, when a device is added to or removed from the hardware.
        /// </summary>
        private void Hardware_DeviceChangedEvent(object sender, DeviceChangeEventArgs e)
        {
            switch (e.Action)
            {
                case DeviceChangeActionType.DeviceAdded:
                    // Device info is created or reused before the device becomes visible in
                    // deviceLookup, so a lookup never returns a device whose Info is unset.
                    e.Device.Info = GetDeviceInfo(e.Device.Id);
                    lock (deviceLookup)
                    {
                        // Dictionary.Add throws if the id is already present, so a device id may
                        // be added only once until it is removed.
                        deviceLookup.Add(e.Device.Id, e.Device);
                        e.Device.DeviceStateChanged += HandwareAndDevice_DeviceStateChanged;
                        e.Device.DeviceDriverEvent += OnDeviceDriverEvent;
                        e.Device.PipelinePluginEvent += OnPipelinePluginEvent;
                        e.Device.PipelinePluginDisabledEvent += OnPipelinePluginDisabledEvent;
                        e.Device.MediaReceivedEvent += OnMediaReceived;
                        e.Device.RecordingStateChanged += OnRecordingStateChanged;
                        e.Device.ManualRecordingStateChanged += OnManualRecordingStateChanged;
                        e.Device.WriteGopStateChanged += OnWriteGopStateChanged;
                    }
                    break;
                case DeviceChangeActionType.DeviceRemoved:
                    // Info is removed before the device leaves the lookup. GetDeviceInfo called
                    // after this point creates a fresh, empty DeviceInfo.
                    RemoveDeviceInfo(e.Device.Id);
                    lock (deviceLookup)
                    {
                        deviceLookup.Remove(e.Device.Id);
                        e.Device.DeviceStateChanged -= HandwareAndDevice_DeviceStateChanged;
                        e.Device.DeviceDriverEvent -= OnDeviceDriverEvent;
                        e.Device.PipelinePluginEvent -= OnPipelinePluginEvent;
                        e.Device.PipelinePluginDisabledEvent -= OnPipelinePluginDisabledEvent;
                        e.Device.MediaReceivedEvent -= OnMediaReceived;
                        e.Device.RecordingStateChanged -= OnRecordingStateChanged;
                        e.Device.ManualRecordingStateChanged -= OnManualRecordingStateChanged;
                        e.Device.WriteGopStateChanged -= OnWriteGopStateChanged;
                    }
                    // This is raised outside the deviceLookup lock so handlers can call back into
                    // the device lookups without deadlocking.
                    OnDeviceRemoved(new DeviceEventArgs(e.Device));
                    break;
            }
        }

        /// <summary>
        /// Hardware has changed states (enabled/disabled). Fire event related to this change.
        /// </summary>
        private void Hardware_HardwareStateChangedEvent(object sender, HardwareStateChangedEventArgs e)
        {
            EnqueueStateChange(e);
        }

        private void DriverProxyEventAggregator_DriverProxyUnavailable(object sender, DriverProxyEventArgs e)
        {
            Recorder.Instance.Logger.LogWarning("DriverProxyUnavailable from proxy '{0}'", e.ProxyServerName);
            string[] reloadedHardware = ReloadHardwareByProxyServerName(e.ProxyServerName);
            LogDriverProxyUnavailableEvent(e, reloadedHardware);
        }

        private string[] ReloadHardwareByProxyServerName(string driverProxyName)
        {
            NullResponseSink nullResponseSink = new NullResponseSink();
            List<string> reloadedHardware = new List<string>();
            // The update commands are only queued here while the reader lock is held. They run
            // asynchronously and their responses are discarded by NullResponseSink. The returned
            // names cover the matched hardware, not hardware that actually reloaded.
            using (hardwareCollectionRWLock.ReaderLock)
            {
                // Proxy names are compared case-insensitively. If no hardware uses the proxy, an
                // empty array is returned and nothing is logged.
                var hardwareForProxy = hardwareCollection.Where(h => string.Equals(h.ActualProxyName, driverProxyName, StringComparison.OrdinalIgnoreCase));
                foreach (var hardware in hardwareForProxy)
                {
                    reloadedHardware.Add(hardware.Name);
                    UpdateHardwareCommand updateHardwareCommand = new UpdateHardwareCommand(hardware.Id, UpdateAction.NoAction, false, false, true);
                    nullResponseSink.ProcessAsync(updateHardwareCommand, Recorder.Instance.RecorderCallContextInfo);
                }
            }
            return reloadedHardware.ToArray();
        }
        private void LogDriverProxyUnavailableEvent(DriverProxyEventArgs e, string[] reloadedHardware)
        {
            if (reloadedHardware == null)
                throw new ArgumentNullException(nameof(reloadedHardware));

            // Nothing is logged when no hardware was affected or the event args are null.
            if (e != null && reloadedHardware.Length > 0)
            {
                string reloadedHardwareList = string.Join(", ", reloadedHardware);
                RecorderLogManager.Instance.AddLogEntry(VideoOS.Common.Integration.LogEntryId.DeviceDriverProxyFailure, Path.GetFileName(e.DriverDllName), reloadedHardwareList);

                recorder.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, VideoOS.Common.Integration.LogEntryId.DeviceDriverProxyFailure,
                        recorder.LogRecorderId, recorder.LogRecorderName,
                        VideoOS.Common.Integration.SourceType.Recorder, () => { return LogDefinitions.DeviceDriverProxyFailure; },
                        Path.GetFileName(e.DriverDllName), reloadedHardwareList);

                Recorder.Instance.Logger.LogError(
                        "The proxy server for the '{Driver}' driver has become unavailable, driver will be reloaded.\nAffected hardware: {HardwareList}\nException: {ExceptionSummary}",
                        Path.GetFileName(e.DriverDllName),
                        reloadedHardwareList,
                        e.ManagedExceptionSummary);
            }
        }

        private void OnPipelinePluginEvent(object sender, PipelinePluginEventArgs e)
        {
            PipelinePluginEvent?.Invoke(this, e);
        }

        private void OnPipelinePluginDisabledEvent(object sender, PipelinePluginEventArgs e)
        {
            PipelinePluginDisabledEvent?.Invoke(this, e);
        }

        private void OnRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            RecordingStateChanged?.Invoke(this, e);
        }

        private void OnManualRecordingStateChanged(object sender, RecordingStateChangedEventArgs e)
        {
            ManualRecordingStateChanged?.Invoke(this, e);
        }
        
        private void OnWriteGopStateChanged(object sender, WriteGopStateChangedEventArgs e)
        {
            WriteGopStateChanged?.Invoke(this, e);
        }
        
        /// <summary>
        /// Re-fire event as device driver event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeviceDriverEvent(object sender, DeviceDriverEventArgs e)
        {
            DeviceDriverEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Re-fire event as hardware driver event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHardwareDriverEvent(object sender, HardwareDriverEventArgs e)
        {
            HardwareDriverEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Handles DeviceStateChanged events from device instances
        /// and queues them for sequential firing.
        /// </summary>
        private void HandwareAndDevice_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            EnqueueStateChange(e);
        }

        /// <summary>
        /// The LoadDriver API is used by the Configuration object to add a hardware to the hardware collection
        /// and load its driver. If the driver fails to load, a reload of the hardware is scheduled.
        /// </summary>
        /// <param name="settings"></param>
        public void LoadDriver(HardwareConfiguration settings)
        {
            ConfigurationDataSet.HardwareRow hardwareRow = settings.HardwareRow;
            Guid hardwareId = new Guid(hardwareRow.IDHardware);
            Hardware hardware;
            // This is double-checked creation. Most callers return under the cheap reader lock
            // when the hardware already exists. The writer lock is taken while the reader lock is
            // held, which relies on EasyReaderWriterLock allowing that upgrade.
            using (hardwareCollectionRWLock.ReaderLock)
            {
                hardware = GetHardwareInternal(hardwareId);
                if (hardware != null)
                {
                    Recorder.Instance.Logger.LogInformation("Driver manager - skip loading driver. Hardware already loaded. Hardware id: {0}, Name: {1}", hardwareRow.IDHardware, hardwareRow.Name);
                    return;
                }

                // not found, reader lock is thread safe
                using (hardwareCollectionRWLock.WriterLock)
                {
                    // check one more time on writer lock
                    hardware = GetHardwareInternal(hardwareId);
                    // Another thread may have added the same hardware between releasing the read
                    // check and getting the writer lock. Re-checking here prevents a duplicate Add
                    // for the same id.
                    if (hardware != null)
                    {
                        Recorder.Instance.Logger.LogInformation("Driver manager - skip loading driver. Hardware already loaded. Hardware id: {0}, Name: {1}", hardwareRow.IDHardware, hardwareRow.Name);
                        return;
                    }
                    // This is checked under the writer lock so that no new hardware enters the
                    // collection after Stop has taken its snapshot of hardware to stop.
                    if (isClosing)
                    {
                        Recorder.Instance.Logger.LogInformation("Driver manager - skip loading driver. Recorder is closing. Hardware id: {0}, Name: {1}", hardwareRow.IDHardware, hardwareRow.Name);
                        return;
                    }
                    Recorder.Instance.Logger.LogInformation("Driver manager - load driver. Hardware id: {0}, Name: {1}", hardwareRow.IDHardware, hardwareRow.Name);

                    hardware = new Hardware(hardwareId, recorder, AllHardwareReadOnly, hardwareRow.Name, settings.HardwareAddressResolved);
                    AddHardware(hardware);
                }
            }

            // The driver is loaded outside the collection lock so that a slow driver load does not
            // block every reader. The hardware lock still serialises it against starts and
            // disposal.
            lock (hardware)
            {
                // The hardware may have been unregistered and disposed by the time the lock is
                // acquired. In that case loading is silently skipped.
                if (hardware.IsDisposed)
                {
                    return;
                }

                try
                {
                    hardware.LoadDriver(settings);
                }
                catch (DriverLoadException)
                {
                    // schedule SystemCommand to reload driver
                    UpdateHardwareCommand updateHardwareCommand = new UpdateHardwareCommand(hardware.Id, UpdateAction.NoAction, false, false, true);
                    // A failed load is retried by a reload command 30 seconds later. Only
                    // DriverLoadException is handled this way, and any other exception reaches the
                    // caller.
                    Recorder.Instance.Scheduler.ScheduleTask(new ScheduledCommand(updateHardwareCommand), TimeSpan.FromSeconds(30));
                }
            }
        }

        /// <summary>
        /// Initial start of all hardware - issued asynchonously in order to free up calling
        /// thread. Using the AsyncResponseSink, which will result in "HandleResponse" in this class being called.
        /// </summary>
        public void StartAllHardwareAsync()
        {
            foreach (var hardware in SafeHardwareCollectionToArray())
            {
                lock (hardware)
                {
                    // Only hardware that is enabled, not blocked and not yet started is started.
                    // Reaching isClosing stops issuing commands for the rest of the list.
                    if (!hardware.IsStarted && hardware.Enabled && !hardware.Blocked)
                    {
                        if (isClosing)
                        {
                            break;
                        }

                        Recorder.Instance.Logger.LogDebug("Issuing UpdateHardwareCommand. Hardware id: {0}", hardware.Id);
                        // Responses go to asyncResponseSink, and Stop later waits on that same
                        // sink for outstanding commands.
                        asyncResponseSink.ProcessAsync(new UpdateHardwareCommand(hardware.Id, UpdateAction.NoAction, true), Recorder.Instance.RecorderCallContextInfo);
                    }
                }
            }
        }

        public void UnregisterHardware(Guid hardwareId)
        {
            Hardware hardware = GetHardwareInternal(hardwareId);
            if (hardware == null)
            {
                return;
            }

            // The lookup above runs under a reader lock and the removal under a writer lock, so
            // two concurrent unregisters of the same id can both get past the null check.
            using (hardwareCollectionRWLock.WriterLock)
            {
                hardwareCollection.Remove(hardware);
            }

            // RemoveDevices runs after the hardware has left the collection but while the handlers
            // are still attached, so the DeviceRemoved notifications still reach
            // Hardware_DeviceChangedEvent and clean up deviceLookup.
            hardware.RemoveDevices();
            hardware.DeviceChangedEvent -= Hardware_DeviceChangedEvent;
            hardware.HardwareStateChangedEvent -= Hardware_HardwareStateChangedEvent;
            hardware.HardwareDriverEvent -= OnHardwareDriverEvent;

            OnHardwareRemoved(new HardwareEventArgs(hardware));
        }

        public IDevice GetDevice(Guid deviceId)
        {
            return GetDeviceInstance(deviceId);
        }

        /// <summary>
        /// Returns the instance of the device with id equal to deviceId
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Device GetDeviceInstance(Guid deviceId)
        {
            Device deviceFound = null;
            lock (deviceLookup)
            {
                deviceLookup.TryGetValue(deviceId, out deviceFound);
            }
            return deviceFound;
        }
    
        public IDevice GetEnabledIDevice(Guid deviceId)
        {
            return GetEnabledDevice(deviceId);
        }

        /// <summary>
        /// Gets the device only if it is enabled. 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Device GetEnabledDevice(Guid deviceId)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null && device.Enabled)
            {
                return device;
            }
            return null;
        }

        public IDevice GetStartedIDevice(Guid deviceId)
        {
            return GetStartedDevice(deviceId);
        }

        /// <summary>
        /// Gets the device only if it is started. 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Device GetStartedDevice(Guid deviceId)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null && device.IsStarted)
            {
                return device;
            }
            return null;
        }
        
        public IDevice GetDeviceByTrackId(Guid trackId)
        {
            Device device = null;
            lock (deviceLookup)
            {
                // This is a linear scan over all devices. The first media-stream device with a
                // matching track wins, and null is returned if there is none.
                device = deviceLookup.Values.FirstOrDefault(d => d.IsMediaStreamDevice && d.Tracks.Any(t => t.Id == trackId));
            }

            return device;
        }
        public IDeviceInfo GetDeviceInfo(Guid deviceId)
        {
            lock (deviceInfoLookup)
            {
                DeviceInfo deviceInfo;
                // The DeviceInfo is created on first request, so this never returns null and the
                // same instance is shared for a given id until it is removed.
                if (! deviceInfoLookup.TryGetValue(deviceId, out deviceInfo))
                {
                    deviceInfo = new DeviceInfo(deviceId);
                    deviceInfoLookup.Add(deviceId, deviceInfo);
                }
                return deviceInfo;
            }
        }

        private void RemoveDeviceInfo(Guid deviceId)
        {
            lock (deviceInfoLookup)
            {
                deviceInfoLookup.Remove(deviceId);
            }
        }
        #region IDeviceControl
        /// <summary>
        /// Sets device enabled. This means that the device should be started/stopped
        /// depending on schedule. After setting device enabled, the device will also
        /// be started or stopped depending on the schedule.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="enabled"></param>
        /// <param name="disableOnFailover"></param>
        /// <returns>True if successful</returns>
        public bool SetDeviceEnabled(Guid deviceId, bool enabled, bool disableOnFailover)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null)
            {
                device.SetEnabled(enabled, disableOnFailover);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets device in error. This means that the device should become InError until
        /// the board is unloaded.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="inError"></param>
        /// <returns>True if successful</returns>
        public bool SetDeviceError(Guid deviceId, bool inError)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null)
            {
                device.IsInError = inError;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets device licensed.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="licensed"></param>
        /// <returns>True if successful</returns>
        public bool SetDeviceLicensed(Guid deviceId, bool licensed)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null)
            {
                device.IsLicensed = licensed;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requests that device state is sent to client.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns>True if successful</returns>
        public bool SendDeviceState(Guid deviceId)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device != null)
            {
                device.SendDeviceState();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requests that hardware state is sent to client.
        /// </summary>
        /// <param name="hardwareId"></param>
        /// <returns>True if successful</returns>
        public bool SendHardwareState(Guid hardwareId)
        {
            Hardware hardware = GetHardwareInternal(hardwareId);
            if (hardware != null)
            {
                hardware.SendHardwareState();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requests that device be started, but only if the devices enabled. 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns>True if successful</returns>
        public bool StartDevice(Guid deviceId)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device == null)
            {
                return false;
            }

            // Start is serialised with other operations that lock this device. DeviceStarted is
            // raised after the lock is released, and it is raised even if the device ended up not
            // starting, for example because it is disabled.
            lock (device)
            {
                device.Start();
            }

            OnDeviceStarted(new DeviceEventArgs(device));

            return true;
        }

        /// <summary>
        /// Requests that device be stopped.
        /// </summary>
        /// <param name="deviceId"></param>
        public void StopDevice(Guid deviceId)
        {
            Device device = GetDeviceInstance(deviceId);
            if (device == null)
            {
                return;
            }
            lock (device)
            {
                // A device that is not started returns without raising DeviceStopped, so the event
                // is only raised on a real transition.
                if (!device.IsStarted)
                {
                    //Already stopped
                    return;
                }

                device.Stop();
            }

            OnDeviceStopped(new DeviceEventArgs(device));
        }
        #endregion IDeviceControl

        #region Driver Manager Operations
        /// <summary>
        /// Starts all hardware and the performance counter and periodic device update timers.
        /// </summary>
        public void Start()
        {
            StartAllHardwareAsync();

            // A due time of zero runs the first pass immediately. The period comes from
            // configuration in seconds.
            performanceCounterTimer.Change(
                TimeSpan.Zero,
                TimeSpan.FromSeconds(RecorderConfig.Instance.PerformanceCounter.DeviceDiskUsageIncrementIntervalInSeconds));

            _periodicDeviceUpdateTimer.Change(TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Stops updating driver performance counters, queueing of State changed events and
        /// asks all hardware to shutdown their device drivers.
        /// </summary>
        public void Stop()
        {
            // This is set first so that the timer callbacks, EnqueueStateChange, LoadDriver and
            // StartAllHardwareAsync all stop picking up new work before the teardown below begins.
            isClosing = true;
            // Unsubscribe before stopping hardware. A proxy failing during shutdown would
            // otherwise trigger reload commands for hardware that is being stopped.
            DriverProxyEventAggregator.Instance.DriverProxyUnavailable -= DriverProxyEventAggregator_DriverProxyUnavailable;

            #region Lock down the performance counter thread
            if (performanceCounterTimer != null)
            {
                // Timer.Dispose(WaitHandle) signals the handle only after every callback that is
                // currently running has finished. Waiting here guarantees no performance-counter
                // pass is still touching devices while hardware is being stopped.
                WaitHandle waitObject = new AutoResetEvent(false);
                performanceCounterTimer.Dispose(waitObject);
                // wait until the timer callback method is done
                WaitHandle.WaitAll(new WaitHandle[] { waitObject });

                performanceCounterTimer = null;
                waitObject.Dispose();
            }

            if (_periodicDeviceUpdateTimer != null)
            {
                // The same drain applies to the periodic update timer, so no PeriodicUpdate call
                // overlaps hardware shutdown.
                WaitHandle waitObject = new AutoResetEvent(false);
                _periodicDeviceUpdateTimer.Dispose(waitObject);
                // wait until the timer callback method is done
                WaitHandle.WaitAll(new WaitHandle[] { waitObject });
                _periodicDeviceUpdateTimer = null;
                waitObject.Dispose();
            }
            #endregion

            #region Lock down the device state changed thread
            // Clearing the queue and pulsing inside the same lock is what ends the dispatch
            // thread. The thread wakes with an empty queue and returns, and any events still
            // queued are dropped, not delivered.
            lock (_stateQueue)
            {
                _stateQueue.Clear();
                Monitor.Pulse(_stateQueue);
            }
            // Give it time to complete before killing it
            if (stateChangedEventThread != null)
            {
                // Waits at most one second. If a DeviceStateChanged handler is still running, Stop
                // carries on anyway, and because the thread is a background thread it does not
                // keep the process alive.
                stateChangedEventThread.Join(1000);
            }
            #endregion

            #region Stop boards

            var hardwares = SafeHardwareCollectionToArray();
            AsyncResponseSink responseSink = new AsyncResponseSink(this);

            foreach (var hardware in hardwares)
            {
                Recorder.Instance.Logger.LogInformation("Sending StopHardwareCommand. HardwareId: {0}", hardware.Id);
                responseSink.ProcessAsync(new StopHardwareCommand(hardware.Id, true), Recorder.Instance.RecorderCallContextInfo);
            }

            // The timeout grows by one second per hardware. For example, 20 hardware give 320
            // seconds. Running past it kills the process via FailFast instead of leaving drivers
            // half-stopped.
            TimeSpan responseTimeout = TimeSpan.FromSeconds(300 + hardwares.Length);
            WaitResult responseWaitResult = responseSink.WaitForResponses(responseTimeout, false);
            Recorder.Instance.Logger.LogInformation("StopHardwareCommands done. Timeout: {0} seconds; Result: {1}", (int)responseTimeout.TotalSeconds, Enum.GetName(typeof(WaitResult), responseWaitResult));
            if (responseWaitResult == WaitResult.WaitTimeout)
            {
                // not all hardware responses received in a timely fashion - close processes!
                string failfastMessage = string.Format(CultureInfo.InvariantCulture, Resources.StopHardwareFailFastMessage, (int)responseTimeout.TotalSeconds);
                // Environment.FailFast terminates the process immediately. Finally blocks and the
                // steps after this point do not run.
                Environment.FailFast(failfastMessage);
            }

            //only wait a certain amount of time for the driver threads to finish
            WaitResult result = asyncResponseSink.WaitForResponses(TimeSpan.FromSeconds(30), false);
            if (result != WaitResult.WaitOk)
            {
                Recorder.Instance.Logger.LogWarning("DriverManager error: Not all drivers stopped in a timely fashion!");
            }
            #endregion Stop boards
        }
        #endregion Driver Manager Operations

        /// <summary>
        /// Increments the performance counters of all Devices. This
        /// method is called at the configured increment interval.
        /// </summary>
        /// <param name="state"></param>
        private void IncrementPerformanceCountersTimerCallback(Object state)
        {
            // A callback can take longer than the interval, because of the 10 ms sleep for each
            // device. Overlapping invocations are skipped rather than queued. The flag check and
            // the set are not atomic, so two timer threads can still both pass.
            if (isCollectingPerfData || isClosing)
            {
                //Check for and ignore reentrant invocations
                return;
            }

            isCollectingPerfData = true;

            Guid[] idList;

            lock (deviceLookup)
            {
                // Ids are snapshotted so the lock is not held while counters are updated. A device
                // removed meanwhile comes back as null and is skipped.
                idList = deviceLookup.Keys.ToArray();
            }

            foreach (Guid deviceId in idList)
            {
                if (isClosing)
                {
                    break;
                }

                Device device = GetDeviceInstance(deviceId);
                if (device != null)
                {
                    device.IncrementPerformanceCounters();
                    // Spaces out counter work: 100 devices take at least one second per pass.
                    Thread.Sleep(10);
                }
            }

            // Not in a finally block, so an exception from a device leaves the flag set and later
            // passes are skipped.
            isCollectingPerfData = false;
        }


        // call all devices once per second (interval is optimized with Timer.Change()). Device driver
        // should accumulate calls and act on config interval. Call do nothing per default - to be consistent
        // with non-existing threads.
        private void PeriodicDeviceUpdateCallback(Object state)
        {
            // Overlapping invocations are skipped. The try/finally always clears the flag,
            // including on the early return during closing.
            if (isPeriodicUpdateRunning || isClosing)
            {
                //Check for and ignore reentrant invocations
                return;
            }

            isPeriodicUpdateRunning = true;

            try
            {
                Guid[] idList;

                lock (deviceLookup)
                {
                    idList = deviceLookup.Keys.ToArray();
                }

                foreach (Guid deviceId in idList)
                {
                    if (isClosing)
                    {
                        return;
                    }

                    Device device = GetDeviceInstance(deviceId);
                    if (device != null)
                    {
                        // Called every second for every device. Devices are expected to act on
                        // their own configured interval.
                        device.PeriodicUpdate();
                    }
                }
            }
            finally
            {
                isPeriodicUpdateRunning = false;
            }
        }

        private IHardware[] SafeHardwareCollectionToArray()
        {
            IHardware[] arrayCopy;
            using (hardwareCollectionRWLock.ReaderLock)
            {
                // The array is copied under the reader lock so callers can iterate and lock
                // individual hardware without holding the collection lock.
                arrayCopy = hardwareCollection.ToArray();
            }

            return arrayCopy;
        }

        /// <summary>
        /// Dummy response handler, not handling any responses.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        public void HandleResponse(CommandBase command, ResponseBase response)
        {
        }

        /// <summary>
        /// Adds a StateChangedEventArg to the queue for processing
        /// sequentially.
        /// </summary>
        /// <param name="stateChangedEventArgs"></param>
        private void EnqueueStateChange(StateChangedEventArgs stateChangedEventArgs)
        {
            // Once closing, new state changes are dropped so nothing is enqueued after Stop has
            // cleared the queue. An enqueue that passes this check just before isClosing is set
            // can still land in the queue, and it is then either dispatched or discarded by the
            // Clear.
            if (isClosing)
            {
                return;
            }

            // The Pulse has to happen while holding the same lock the dispatch thread waits on,
            // otherwise Monitor.Pulse throws SynchronizationLockException.
            lock (_stateQueue)
            {
                _stateQueue.Enqueue(stateChangedEventArgs);
                Monitor.Pulse(_stateQueue);
            }
        }

        /// <summary>
        /// Retrieves queued DeviceStateChangedEventArgs and fires them to the main thread
        /// sequentially. This method is to be run in its own thread.
        /// </summary>
        private void DequeueAndFireStateChangedThread()
        {
            try
            {
                while (true)
                {
                    if (isClosing) return;

                    StateChangedEventArgs args = null;
                    lock (_stateQueue)
                    {
                        if (isClosing) return;
                        if (_stateQueue.Count > 0)
                        {
                            //Remove first element
                            args = _stateQueue.Dequeue();
                        }
                        //Sleep until a notify occurs
                        else
                        {
                            // Monitor.Wait without a timeout only returns true after a Pulse, so
                            // the continue branch is not reached in practice. A pulse that arrives
                            // with an empty queue is the termination signal sent by Stop after it
                            // clears the queue, so this thread exits instead of waiting again.
                            if (!Monitor.Wait(_stateQueue))
                            {
                                continue;
                            }
                            else if (_stateQueue.Count == 0) //Received termination signal
                            {
                                return;
                            }
                            else
                            {
                                args = _stateQueue.Dequeue();
                            }
                        }
                    }

                    // The queue holds both device and hardware state changes, so both kinds go
                    // through one FIFO. This keeps their relative order across the two event
                    // types, for example a hardware state change enqueued before a device's ONLINE
                    // is fired first.
                    DeviceStateChangedEventArgs deviceStateChangedEventArgs = args as DeviceStateChangedEventArgs;
                    if (deviceStateChangedEventArgs != null)
                    {
                        //Process event delegation
                        OnDeviceStateChanged(deviceStateChangedEventArgs);
                    }

                    HardwareStateChangedEventArgs hardwareStateChangedEventArgs = args as HardwareStateChangedEventArgs;
                    if (hardwareStateChangedEventArgs != null)
                    {
                        //Process event delegation
                        OnHardwareStateChanged(hardwareStateChangedEventArgs);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown and not logged. Any other exception ends the
                // dispatch thread after logging, and after that no further state-change events are
                // fired until a new DriverManager is created.
                throw;
            }
            catch (Exception e)
            {
                Recorder.Instance.Logger.LogError("DequeueAndFireStateChangedThread exception: {0}", e);
            }
        }

        /// <summary>
        /// Forwards device state changed event to the ServerObjectInfoLayer and from there notifies the management server.
        /// </summary>
        /// <param name="e"></param>
        private void OnDeviceStateChanged(DeviceStateChangedEventArgs e)
        {
            DeviceStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Forwards hardware state changed event to the ServerObjectInfoLayer and from there notifies the management server.
        /// </summary>
        /// <param name="e"></param>
        private void OnHardwareStateChanged(HardwareStateChangedEventArgs e)
        {
            HardwareStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Notifies recorder that a device has been started.
        /// </summary>
        /// <param name="e"></param>
        private void OnDeviceStarted(DeviceEventArgs e)
        {
            if (DeviceStarted != null)
            {
                DeviceStarted(this, e);
            }
        }

        /// <summary>
        /// Notifies recorder that a device has been stopped.
        /// </summary>
        /// <param name="e"></param>
        private void OnDeviceStopped(DeviceEventArgs e)
        {
            if (DeviceStopped != null)
            {
                DeviceStopped(this, e);
            }
        }

        /// <summary>
        /// Notifies DriverManager that a device has been removed due to a configuration change.
        /// Forwards event to the ServerObjectInfoLayer, which notifies the management server.
        /// </summary>
        /// <param name="e"></param>
        private void OnDeviceRemoved(DeviceEventArgs e)
        {
            if (DeviceRemoved != null)
            {
                DeviceRemoved(this, e);
            }
        }

        /// <summary>
        /// Notifies that a hardware object has been removed due to a configuration change.
        /// Forwards event to the ServerObjectInfoLayer, which notifies the management server.
        /// </summary>
        /// <param name="e"></param>
        private void OnHardwareRemoved(HardwareEventArgs e)
        {
            if (HardwareRemoved != null)
            {
                HardwareRemoved(this, e);
            }
        }

        public IHardware[] GetAllHardware()
        {
            return SafeHardwareCollectionToArray();
        }
    }
}
