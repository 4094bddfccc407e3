using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Interop;
using DriverEventArgs = VideoOS.Common.Integration.Drivers.DriverEventArgs;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Represents a hardware unit on the recording server and wraps its driver.
    /// </summary>
    internal sealed class Hardware : IEventDataProcessor, IDisposable, IHardware
    {
        /// <summary>
        /// Default check interval in milliseconds. SetupHardwareCheckTimer overwrites it from
        /// RecorderConfig before the timer is created, so this value only matters if that
        /// configuration read is bypassed.
        /// </summary>
        private int

            // The check runs in a separate thread started from a .Net threadpool timer event.
            // Although attempts may fail, we do want to try and retrieve hardware info during the error state.
            // The mac address is part of the check, we do want to know if it is available.
            checkFrequence = 15000;

        private const long cacheTimeoutSeconds = 5;
        private enum HardwareDriverEventState { None, CommunicationEstablished, CommunicationStopped, CommunicationError }

        private Recorder recorder;
        private Timer hardwareCheckTimer;
        private HardwareDriverEventState _previousHardwareDriverEventState = HardwareDriverEventState.None;

        private volatile bool packageReceived = false;
        private volatile int validatingConnection = 0;


        private DeviceCollection deviceCollection = new DeviceCollection(); // All modifications must be made in a lock(stateSync)
        private HashSet<int> blocks = new HashSet<int>();
        private IDriver driver;
        private Guid id; // All modifications must be made in a lock(stateSync)
        private bool enabled;
        private bool isStarted;
        private bool isLicensed = true;
        private volatile bool isConnectionBroken;
        private bool isMacAddressUpdating;
        private string hardwareInfo;
        private DateTime hardwareInfoTimestamp;
        private Uri uri;
        private object retrieveHardwareInfoLock = new object();
        private object driverSync = new object();
        private object stateSync = new object();

        /// <summary>
        /// This event is fired when something within the hardware device or its underlying devices change
        /// </summary>
        internal event EventHandler<DeviceChangeEventArgs> DeviceChangedEvent;
        internal event EventHandler<HardwareStateChangedEventArgs> HardwareStateChangedEvent;
        internal event EventHandler<HardwareDriverEventArgs> HardwareDriverEvent;

        /// <summary>
        /// Sets up a timer that will allow us to check if the hardware connection is OK.
        /// Should only be called from the constructor.
        /// </summary>
        private void SetupHardwareCheckTimer()
        {
            checkFrequence = RecorderConfig.Instance.HardwareCheck.CheckFrequency;
            hardwareCheckTimer = new Timer(new TimerCallback(HardwareCheckTimerCallback), null, checkFrequence, Timeout.Infinite);
        }

        private void StartHardwareCheckTimer()
        {
            try
            {
                if (!IsDisposed)
                {
                    // Re-arm for one more interval only. Dispose can run between the IsDisposed
                    // test and Change, which is why ObjectDisposedException is caught below.
                    hardwareCheckTimer.Change(checkFrequence, Timeout.Infinite);
                }
            }
            catch (ObjectDisposedException)
            {
                // Do nothing as it is a race condition if disposed before
                // or during execution of change.
            }
        }

        /// <summary>
        /// This method is called from a timer thread every X second. 
        /// </summary>
        private void HardwareCheckTimerCallback(object state)
        {
            if (IsDisposed)
            {
                return;
            }

            // While the recorder is shutting down, the timer is not re-armed, so the checks stop
            // for good.
            if (Recorder.Instance.IsClosing)
            {
                return;
            }

            try
            {
                ValidateHardwareConnection();
            }
            finally
            {
                // Re-arm even if the check throws. Otherwise one failure would stop all later
                // health checks for this hardware.
                StartHardwareCheckTimer();
            }
        }


        private void ValidateHardwareConnection()
        {
            // Re-entrancy guard. The timer thread and the tasks started from
            // device_DeviceDriverEvent can call this at the same time. Only the caller that swaps
            // 0 to 1 runs the check, and every other caller returns at once. The finally block
            // resets the flag to 0 on every exit path, so an early return never leaves validation
            // locked out.
            if (Interlocked.Exchange(ref validatingConnection, 1) == 1)
            {
                return;
            }

            try
            {
                if (IsDisposed)
                {
                    return;
                }

                if (Recorder.Instance.IsClosing)
                {
                    return;
                }

                if (!Enabled)
                {
                    return;
                }

                if (Blocked)
                {
                    return;
                }

                if (!IsStarted)
                {
                    return;
                }

                // Here the hardware is enabled and not blocked and started.

                // Check is skipped if signal is recently received.
                if (packageReceived)
                {
                    IsConnectionBroken = false;
                    packageReceived = false;
                    return;
                }

                // In case hardware device is interconnected (another recorder)
                // the connection is never broken we should ask the other recorder if it is there.
                bool checkOk = false;
                lock (stateSync)
                {
                    // Interconnected and DRARIVEL driver hardware never takes the stream-error shortcut
                    // below. The hardware info probe is the only evidence used for them.
                    if (IsInterconnected || IsDrarivelDriver)
                    {
                        checkOk = true;
                    }
                    else
                    {
                        // If no device has started, there is nothing to judge yet. The connection
                        // state is left unchanged and the next timer tick tries again.
                        if (!Devices.Any(d => d.IsStarted))
                        {
                            return; // nothing to check, first package not received.. Tjek back later.
                        }

                        // Find a device with feed enabled
                        IEnumerable<IDevice> feedEnabledDevices = Devices.Where(d => d.HasDriverFeed && d.IsFeedStarted);
                        int feedEnabledCount = feedEnabledDevices.Count();
                        if (feedEnabledCount > 0)
                        {
                            // At least one device with feed enabled - if all of them has stream errors then the meance is broken
                            if (feedEnabledDevices.All(d => d.HasStreamError))
                            {
                                IsConnectionBroken = true;
                                return;
                            }
                        }

                        // some other indicator...
                        checkOk = true;
                    }
                }

                // Only perform hardware connection checking if it is have not been already indicated to be broken.
                if (checkOk)
                {
                    // This runs outside stateSync because RetrieveHardwareInfo takes driverSync
                    // and may block on the driver's network call. An empty or null result,
                    // including one left by a swallowed exception, marks the connection as broken.
                    string hi = RetrieveHardwareInfo();
                    IsConnectionBroken = string.IsNullOrEmpty(hi);
                }
            }
            finally
            {
                Interlocked.Exchange(ref validatingConnection, 0);
            }
        }

        private void device_DeviceDriverEvent(object sender, DeviceDriverEventArgs e)
        {
            if (e.DriverEventArgs.Type == DriverEventDefinitions.DeviceCommunicationEstablishedEventID ||
                e.DriverEventArgs.Type == DriverEventDefinitions.DeviceCommunicationErrorEventID)
            {
                // This runs on a long-running task so the driver's event thread is not blocked by
                // a check that may call into the driver. If a check is already in progress, the
                // validatingConnection guard makes the task return straight away.
                Task.Factory.StartNew(ValidateHardwareConnection, TaskCreationOptions.LongRunning);
            }
        }

        private void device_MediaReceivedEvent(object sender, MediaReceivedEventArgs e)
        {
            packageReceived = true;
            // The field is read first so the common case, media flowing with no fault, avoids
            // taking stateSync on every package. The IsConnectionBroken setter then raises the
            // state events only when the value actually changes.
            if (isConnectionBroken)
            {
                IsConnectionBroken = false;
            }
        }

        /// <summary>  
        /// Construct a hardware object from the supplied settings.
        /// This object will be locked in read-only-mode which means that most methods and properties cannot be used.
        /// Please note that the hardware object is also dependant on all underlying device objects being non-null.  
        /// </summary>
        /// <param name="id">Unique id for this instance of Hardware</param>
        /// <param name="recorder">The recorder that owns this hardware</param>
        /// <param name="readOnly">Whether hardware wraps a driver instance or not. In readonly mode no driver \
        /// is actually loaded even though a driver instance GUID exist in this Hardware object.</param>
        /// <param name="name">Name of this Hardware </param>
        /// <param name="uri">Uri string to this Hardware</param>
        internal Hardware(Guid id, Recorder recorder, bool readOnly, String name, Uri uri)
        {
            this.id = id;
            this.recorder = recorder;
            this.uri = uri; // default mechanism to set Uri => not driver specific uri...
            hardwareInfo = string.Empty;
            hardwareInfoTimestamp = DateTime.MinValue;
            isLicensed = true; // If licensing has not been checked, the hardware is considered licensed.
            isConnectionBroken = false;
            isMacAddressUpdating = false;


            IsReadOnly = readOnly;

            Name = name;

            // The timer is one-shot, with period Timeout.Infinite. Each callback re-arms it in a
            // finally block, so ticks never overlap and a slow check delays the next one rather
            // than piling up.
            SetupHardwareCheckTimer();
        }

        /// <summary>
        /// Removes the read-only mode of this hardware object. It is not safe to do this after the hardware object has been asscessible from other threads.
        /// </summary>
        public void ClearReadOnly()
        {
            IsReadOnly = false;
        }

        /// <summary>
        /// Will throw HardwareReadOnlyException if IsReadOnly is set
        /// </summary>
        public void ThrowIfReadOnly()
        {
            if (IsReadOnly)
            {
                throw new HardwareReadOnlyException("Hardware is read-only.");
            }
        }

        /// <summary>
        /// A collection of devices connected to the hardware 
        /// </summary>
        public DeviceCollection Devices
        {
            [DebuggerStepThrough]
            get
            {
                return deviceCollection;
            }
        }

        /// <summary>
        /// Adds a device to the hardware object. Fires the DeviceChangedEvent event with change type 'DeviceAdded'
        /// </summary>
        /// <param name="device">The device that should be added</param>
        private void AddDevice(Device device)
        {
            // Subscriptions are made under the same lock as the collection change, so media and
            // driver events only ever come from devices that are in the collection. The
            // DeviceAdded event is raised after the lock is released.
            lock (stateSync)
            {
                deviceCollection.Add(device);
                device.MediaReceivedEvent += device_MediaReceivedEvent;
                device.DeviceDriverEvent += device_DeviceDriverEvent;
            }

            OnDeviceChange(new DeviceChangeEventArgs(device, DeviceChangeActionType.DeviceAdded));
        }

        /// <summary>
        /// Removes a device from the hardware object. Fires the DeviceChangedEvent event with change type 'DeviceRemoved'
        /// </summary>
        /// <param name="device">The device to remove</param>
        private void RemoveDevice(Device device)
        {
            // The removal event is raised before the device is disposed, so handlers still see a
            // live device. Handlers are detached under stateSync, and the device is disposed under
            // its own InternalDeviceSync so it cannot be disposed while another thread holds that
            // lock.
            OnDeviceChange(new DeviceChangeEventArgs(device, DeviceChangeActionType.DeviceRemoved));
            lock (stateSync)
            {
                device.MediaReceivedEvent -= device_MediaReceivedEvent;
                device.DeviceDriverEvent -= device_DeviceDriverEvent;

                lock (device.InternalDeviceSync)
                {
                    device.Dispose();
                }
                deviceCollection.Remove(device);
            }
        }

        /// <summary>
        /// Removes all devices from the hardware object. Fires the DeviceChangedEvent event many times with change type 'DeviceRemoved'
        /// </summary>
        public void RemoveDevices()
        {
            IDevice[] devices;
            lock (stateSync)
            {
                // The collection is copied under the lock and then removed one device at a time.
                // This is because RemoveDevice raises events and locks again, and removing items
                // while enumerating the live collection would invalidate it.
                devices = deviceCollection.ToArray();
            }

            foreach (Device device in devices)
            {
                RemoveDevice(device);
            }
        }

        /// <summary>
        /// Returns the hardware state
        /// </summary>
        public bool Enabled
        {
            [DebuggerStepThrough]
            get
            {
                return enabled;
            }
            set
            {
                lock (stateSync)
                {
                    // The state is captured before and after the change, inside stateSync, so
                    // listeners get a consistent old/new pair. Each device is then told how its
                    // own derived state changed. The same pattern repeats in the other state
                    // setters.
                    var oldState = RetrieveState();
                    enabled = value;
                    var newState = RetrieveState();

                    OnHardwareStateChanged(newState, oldState);

                    foreach (Device device in Devices)
                    {
                        // NOTE: Devices do also react on HardwareStateChanged...,
                        var ndv = device.GetState(oldState);
                        var nnv = device.GetState(newState);
                        device.OnDeviceStateChanged(nnv, ndv);
                    }
                }
            }
        }

        /// <summary>
        /// Unique id that identifies the hardware. Should be the same as the device id stored in the database.
        /// </summary>
        public Guid Id
        {
            [DebuggerStepThrough]
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Indicates whether the hardware is blocked or not
        /// </summary>
        public bool Blocked
        {
            get
            {
                // Blocks are kept as a set of block ids under their own lock, separate from
                // stateSync. Adding the same id twice has no effect, and removing an unknown id is
                // ignored.
                lock (blocks)
                {
                    return blocks.Any();
                }
            }
        }

        /// <summary>
        /// Adds a property blocking the hardware
        /// </summary>
        public void AddBlock(int hardwareBlockId)
        {
            lock (blocks)
            {
                blocks.Add(hardwareBlockId);
            }
        }

        /// <summary>
        /// Removes a property blocking the hardware
        /// </summary>
        public void RemoveBlock(int hardwareBlockId)
        {
            lock (blocks)
            {
                blocks.Remove(hardwareBlockId);
            }
        }

        /// <summary>
        /// Indicates whether the hardware is started and is running or not.
        /// </summary>
        public bool IsStarted
        {
            [DebuggerStepThrough]
            get
            {
                return isStarted;
            }
            set
            {
                lock (stateSync)
                {
                    var oldState = RetrieveState();
                    isStarted = value;
                    var newState = RetrieveState();

                    OnHardwareStateChanged(newState, oldState);

                    foreach (Device device in Devices)
                    {
                        // NOTE: Devices do also react on HardwareStateChanged...,
                        var ndv = device.GetState(oldState);
                        var nnv = device.GetState(newState);
                        device.OnDeviceStateChanged(nnv, ndv);
                    }
                }
            }
        }

        public bool IsInError
        {
            get
            {
                // Any one of these three conditions puts the hardware in error. Enabled, blocked
                // and started are not part of it.
                return !isLicensed || isConnectionBroken || isMacAddressUpdating;
            }
        }

        /// <summary>
        /// Indicates whether the hardware is licensed or not
        /// </summary>
        public bool IsLicensed
        {
            [DebuggerStepThrough]
            get
            {
                return isLicensed;
            }
            set
            {
                lock (stateSync)
                {
                    var oldState = RetrieveState();
                    isLicensed = value;
                    var newState = RetrieveState();

                    OnHardwareStateChanged(newState, oldState);

                    foreach (Device device in Devices)
                    {
                        // NOTE: Devices do also react on HardwareStateChanged...,
                        var ndv = device.GetState(oldState);
                        var nnv = device.GetState(newState);
                        device.OnDeviceStateChanged(nnv, ndv);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates if the hardware connection is broken
        /// </summary>
        public bool IsConnectionBroken
        {
            [DebuggerStepThrough]
            get
            {
                return isConnectionBroken;
            }
            set
            {
                lock (stateSync)
                {
                    // Only this setter skips unchanged values. It is called on every timer tick
                    // and from the media path, so without this check it would raise state events
                    // over and over. The other setters rely on HardwareState.IsIdentical inside
                    // OnHardwareStateChanged instead.
                    if (isConnectionBroken != value)
                    {
                        var oldState = RetrieveState();
                        isConnectionBroken = value;
                        var newState = RetrieveState();

                        OnHardwareStateChanged(newState, oldState);

                        foreach (Device device in Devices)
                        {
                            // NOTE: Devices do also react on HardwareStateChanged...,
                            var ndv = device.GetState(oldState);
                            var nnv = device.GetState(newState);
                            device.OnDeviceStateChanged(nnv, ndv);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the hardware is updating its MAC addres or not.
        /// </summary>
        public bool IsMacAddressUpdating
        {
            [DebuggerStepThrough]
            get
            {
                return isMacAddressUpdating;
            }
            set
            {
                lock (stateSync)
                {
                    var oldState = RetrieveState();
                    isMacAddressUpdating = value;
                    var newState = RetrieveState();

                    OnHardwareStateChanged(newState, oldState);

                    foreach (Device device in Devices)
                    {
                        // NOTE: Devices do also react on HardwareStateChanged...,
                        var ndv = device.GetState(oldState);
                        var nnv = device.GetState(newState);
                        device.OnDeviceStateChanged(nnv, ndv);
                    }
                }
            }
        }

        /// <summary>
        /// Name of the hardware
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Subtype of the hardware
        /// </summary>
        public Subtypes Subtype { get; set; }

        public bool IsInterconnected { get { return Subtype.HasFlag(Subtypes.InterconnectedProduct); } } // Recorder interconnect

        public bool IsDrarivelDriver { get { return DriverNumbering.IsDrarivelDriverSubtype(Subtype); } }


        /// <summary>
        /// Indicates whether the hardware is read-only or not.If the hardware is in read-only mode
        /// then most other methods and properties will throw a HardwareReadOnlyException
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// The hardware drivers unique identification
        /// </summary>
        public Guid IdHardwareDriver { get; private set; }

        public string DriverProxyName { get; private set; }

        /// <summary>
        /// The driver proxy the hardware's driver runs in, as a proxy failure names it: the
        /// configured one, as the driver is loaded with it.
        /// </summary>
        public string ActualProxyName => DriverProxyName;

        public void SendHardwareState()
        {
            // Passing a null old state makes listeners receive the full current state. It also
            // skips the driver-event synthesis, which needs an old state to compare against.
            lock (StateSync)
            {
                var state = RetrieveState();
                OnHardwareStateChanged(state, null);
            }
        }

        private void OnDeviceChange(DeviceChangeEventArgs e)
        {
            var dcEvent = DeviceChangedEvent;
            if (dcEvent != null)
            {
                dcEvent(this, e);
            }
        }

        public void OnHardwareStateChanged(HardwareState state, HardwareState oldState)
        {
            var evt = HardwareStateChangedEvent;
            // Nothing happens when no handler is attached or when the state did not change. In
            // those cases the synthesized driver events are also not raised and
            // _previousHardwareDriverEventState is not updated.
            if (evt != null && !HardwareState.IsIdentical(state, oldState))
            {
                if (oldState != null)
                {
                    if (state == null)
                    {
                        throw new ArgumentNullException("state");
                    }

                    // When the connection health check sees a change the driver itself did not
                    // report, matching Established, Stopped or Error driver events are raised
                    // here. _previousHardwareDriverEventState stops the same event from being sent
                    // twice in a row. A connection-broken change takes precedence over a started
                    // change in the same update.
                    if (state.IsConnectionBroken != oldState.IsConnectionBroken)
                    {
                        if (state.IsConnectionBroken)
                        {
                            if (_previousHardwareDriverEventState != HardwareDriverEventState.CommunicationError)
                            {
                                // fire event as driver did not notice the error (e.g. when hardware was disabled and communication stopped),
                                // but the heartbeat lost connection during the health check
                                OnHardwareDriverEvent(this, new DriverEventArgs(id, DriverEventDefinitions.HardwareCommunicationErrorEventID));
                                _previousHardwareDriverEventState = HardwareDriverEventState.CommunicationError;
                            }
                        }
                        else
                        {
                            // Recovery is reported only while the hardware is started. A link that
                            // comes back while stopped does not announce that communication is
                            // established.
                            if (state.IsStarted && _previousHardwareDriverEventState != HardwareDriverEventState.CommunicationEstablished)
                            {
                                // fire event as driver did not notice everything is ok now after hardware was disabled/enabled quickly,
                                // but the heartbeat recognized a connection during the health check
                                OnHardwareDriverEvent(this, new DriverEventArgs(id, DriverEventDefinitions.HardwareCommunicationEstablishedEventID));
                                _previousHardwareDriverEventState = HardwareDriverEventState.CommunicationEstablished;
                            }
                        }
                    }
                    else if (state.IsStarted != oldState.IsStarted)
                    {
                        if (state.IsStarted)
                        {
                            if (_previousHardwareDriverEventState != HardwareDriverEventState.CommunicationEstablished)
                            {
                                // fire event as driver did not notice the communication was up now after hardware was disabled/enabled quickly,
                                // but the heartbeat recognized a connection during the health check
                                OnHardwareDriverEvent(this, new DriverEventArgs(id, DriverEventDefinitions.HardwareCommunicationEstablishedEventID));
                                _previousHardwareDriverEventState = HardwareDriverEventState.CommunicationEstablished;
                            }
                        }
                        else
                        {
                            if (_previousHardwareDriverEventState != HardwareDriverEventState.CommunicationStopped)
                            {
                                // fire event as driver did not notice the communication was stopped when hardware was disabled,
                                // but the (now stopped) heartbeat lost connection during the health check
                                OnHardwareDriverEvent(this, new DriverEventArgs(id, DriverEventDefinitions.HardwareCommunicationStoppedEventID));
                                _previousHardwareDriverEventState = HardwareDriverEventState.CommunicationStopped;
                            }
                        }
                    }
                }
                var hsce = new HardwareStateChangedEventArgs(Id, state, oldState);
                evt(this, hsce);
            }
        }
        /// <summary>
        /// Creates the underlying driver object. This does not call <see cref="Start"/> on the driver.
        /// This method should be called once. If you want to change the driver loaded then create a new 
        /// <see cref="Hardware"/> object with the new driver's information.
        /// </summary>
        /// <param name="settings">A collection of configuration information</param>
        /// <returns>True or false</returns>
        public bool LoadDriver(HardwareConfiguration settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // Variables used multiple times, difficult to clean up
            var hardwareRow = settings.HardwareRow;
            var hardwareDefinitionRow = settings.HardwareDefinitionRow;

            try
            {
                lock (driverSync)
                {
                    if (IsDisposed)
                    {
                        Recorder.Instance.Logger.LogWarning("Failed to load driver. Hardware obj has been disposed");
                        return false;
                    }

                    // This throws FormatException if the stored id is not a GUID. The general
                    // catch below logs that and returns false.
                    var hardwareId = new Guid(hardwareRow.IDHardware);

                    // Before creating the driver the URI must be set correctly (this depends on the URL setting which depends on 
                    // the proxy-name) this is used in the DriverFactory to set the driver proxy settings.
                    // Notice that this URI is driver-centric (it takes into the account the driver proxy.)
                    // Therefore do not change this Uri later on in the state of the driver object
                    // (for example if the setting for the RTSP port has changed)

                    // In later introduced "OEM" hardware drivers it is not the migration dll that sets the hardware address, that is why it is taken from
                    // table Hardware and not from the driver proxy dll
                    Uri = settings.HardwareAddressResolved;

                    // Load the driver
                    var deviceSetupInfoList = PrepareDeviceSetupInfoList(settings);

                    // CreateObject runs under driverSync, so no pass-through call can observe a
                    // half-loaded driver. A null return leaves the object without a driver, yet
                    // the method still returns true.
                    var driver = recorder.Engine.DriverFactory.CreateObject(
                        recorder.ConfigurationDatasetHolder,
                        hardwareId,
                        new Guid(hardwareRow.IDHardwareDriver),
                        settings.HardwareAddressResolved,
                        settings.UserNameResolved,
                        settings.PasswordResolved,
                        hardwareRow.DriverProxyName,
                        settings.CustomDriverDataResolved,
                        hardwareRow.VendorProductID,
                        hardwareDefinitionRow.Definition,
                        hardwareRow.Settings,
                        hardwareRow.EventSettings,
                        deviceSetupInfoList);

                    if (driver != null)
                    {
                        // Hardware and device settings must be initialized before Device constructor, because it needs the correct Uri for the defualt values of URI ports. 
                        // Retrieve settings for driver and store as HardwareSettings and DeviceSettings in Proxy
                        // Make sure any updated firmware version is set in the driver and available in the UI already now (to prevent overwriting)
                        // Note. This behaviour is only supported if driver.InitializeHardwareAndDeviceSettingsSupported is true
                        InitializeHardwareAndDeviceSettings(driver, settings);

                        // the driver is completely initialized (UpdateSettings called at construction time by DriverFactory.CreateObject)
                        this.driver = driver;

                        // The handler is attached only after this.driver is assigned, so forwarded
                        // events always belong to the current driver.
                        driver.HardwareDriverEvent += driver_HardwareDriverEvent;

                        // Create the definition and Register all the driver's event sources and its event parsing code.
                        var mainDefinition = CreateMainDefinition(driver);
                        // Event parsers are registered from the definition plus every device's
                        // settings before any Device object exists, so driver events raised during
                        // device construction can be parsed.
                        recorder.DriverEventHandler.RegisterDriverEventParsers(mainDefinition);

                        // Store various bits and pieces
                        enabled = hardwareRow.Enabled;
                        foreach (ConfigurationDataSet.HardwareBlockRow hardwareBlockRow in settings.HardwareBlockRows)
                        {
                            AddBlock(hardwareBlockRow.pkid);
                        }
                        IdHardwareDriver = new Guid(hardwareRow.IDHardwareDriver);

                        DriverProxyName = hardwareRow.DriverProxyName;

                        foreach (IDriverDevice driverDevice in driver.Devices)
                        {
                            var device = new Device(this, driverDevice, settings);
                            AddDevice(device);
                        }

                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (DriverLoadException loadException)
            {
                // A DriverLoadException is logged to all three sinks and rethrown to the caller.
                // Any other failure is logged the same way but turned into a false return.
                // OutOfMemoryException is rethrown untouched before either handler runs.
                Recorder.Instance.Logger.LogError("Failed to load driver. Error: {0}", loadException);
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.DeviceDriverLoadFailed, hardwareRow.Name);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.DeviceDriverLoadFailed, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Unknown, () => LogDefinitions.DeviceDriverLoadFailed, hardwareRow.Name);
                throw;
            }
            catch (Exception e)
            {
                Recorder.Instance.Logger.LogError("Failed to load driver. Error: {0}", e);
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.DeviceDriverLoadFailed, hardwareRow.Name);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.DeviceDriverLoadFailed, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Unknown, () => LogDefinitions.DeviceDriverLoadFailed, hardwareRow.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Initializes the driver with a set of hardware and device settings,
        /// <para>Please note that the <see cref="Hardware.Uri"/> must be set correctly before this method is called in case of missing port numbers (default is used which is driver-centric)</para>
        /// </summary>
        /// <param name="driver">The driver to initialize.</param>
        /// <param name="config">The hardware driver's configuration</param>
        private static void InitializeHardwareAndDeviceSettings(IDriver driver, HardwareConfiguration config)
        {
            if (driver.InitializeHardwareAndDeviceSettingsSupported)
            {
                // Create Hardware and Device settings in order to initialize all settings in the driver 
                DriverSettings settings = ConfigurationDatasetHolder.CreateSettingsForInitializeHardwareAndDeviceSettings(config);
                // An empty settings set is not sent, so the driver keeps its own initial values.
                if (settings.Count > 0)
                {
                    driver.InitializeHardwareAndDeviceSettings(settings.SaveAsXml());
                }
            }
        }

        private static List<IDeviceSetupInfo> PrepareDeviceSetupInfoList(HardwareConfiguration settings)
        {
            var deviceSetupInfoList = new List<IDeviceSetupInfo>();

            foreach (ConfigurationDataSet.DevicesRow deviceRow in settings.DeviceRows)
            {
                // Storage rows are matched to devices by id, ignoring case. If a device has no
                // storage row, null is passed on to PrepareDeviceSettingsXml.
                var recordingStorageDeviceRow = settings.RecordingStorageDeviceRows.FirstOrDefault(r => string.Equals(r.device_id, deviceRow.IDDevice, StringComparison.OrdinalIgnoreCase));

                var settingsXml = Device.PrepareDeviceSettingsXml(deviceRow, recordingStorageDeviceRow);

                deviceSetupInfoList.Add(new DeviceSetupInfo(new Guid(deviceRow.IDDevice), new DeviceHwid(deviceRow.DeviceType, deviceRow.DeviceIndex), settingsXml));
            }

            return deviceSetupInfoList;
        }

        private static MainDefinition CreateMainDefinition(IDriver driver)
        {
            List<string> config = new List<string>();
            config.Add(driver.SettingsAsXml);
            foreach (IDriverDevice device in driver.Devices)
            {
                config.Add(device.SettingsAsXml);
            }

            // Parse the definition retrieved using the new driver-device xml-format
            MainDefinition mainDefinition = MainDefinition.LoadXml(driver.DefinitionAsXml, config);
            return mainDefinition;
        }

        public bool ReloadDriver(HardwareConfiguration settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            var hardwareRow = settings.HardwareRow;
            var hardwareDefinitionRow = settings.HardwareDefinitionRow;
            var deviceSetupInfoList = new List<IDeviceSetupInfo>();

            foreach (ConfigurationDataSet.DevicesRow deviceRow in settings.DeviceRows)
            {
                var recordingStorageDeviceRow = settings.RecordingStorageDeviceRows.FirstOrDefault(r => string.Equals(r.device_id, deviceRow.IDDevice, StringComparison.OrdinalIgnoreCase));

                var settingsXml = Device.PrepareDeviceSettingsXml(deviceRow, recordingStorageDeviceRow);

                deviceSetupInfoList.Add(new DeviceSetupInfo(new Guid(deviceRow.IDDevice), new DeviceHwid(deviceRow.DeviceType, deviceRow.DeviceIndex), settingsXml));
            }

            lock (driverSync)
            {
                if (IsDisposed)
                {
                    Recorder.Instance.Logger.LogWarning("Reload driver aborted. Hardware is disposed possibly due to removed hardware or recording server shutdown.");
                    return false;
                }

                // The proxy's device instance is released before the replacement is created. This
                // happens even if the new driver later fails to load, and in that case the old
                // driver stays assigned.
                if (driver is IDriverProxy driverProxy)
                {
                    driverProxy.RemoveDeviceInstance();
                }

                IDriver newDriver = null;
                MainDefinition newMainDefinition;
                IDriver oldDriver;
                List<IDevice> removeDevices;
                try
                {
                    // If creation or initialization throws, nothing in this object has changed yet
                    // apart from the proxy release above. The old driver and the devices remain in
                    // place.
                    newDriver = recorder.Engine.DriverFactory.CreateObject(
                        recorder.ConfigurationDatasetHolder,
                        new Guid(hardwareRow.IDHardware),
                        new Guid(hardwareRow.IDHardwareDriver),
                        settings.HardwareAddressResolved,
                        settings.UserNameResolved,
                        settings.PasswordResolved,
                        hardwareRow.DriverProxyName,
                        settings.CustomDriverDataResolved,
                        hardwareRow.VendorProductID,
                        hardwareDefinitionRow.Definition,
                        hardwareRow.Settings,
                        hardwareRow.EventSettings,
                        deviceSetupInfoList);

                    // Hardware and device settings must be initialized before Device constructor, because it needs the correct Uri for the defualt values of URI ports. 
                    // Retrieve settings for driver and store as HardwareSettings and DeviceSettings in Proxy
                    // Make sure any updated firmware version is set in the driver and available in the UI already now (to prevent overwriting)
                    // Note. This behaviour is only supported if driver.InitializeHardwareAndDeviceSettingsSupported is true
                    InitializeHardwareAndDeviceSettings(newDriver, settings);

                }
                catch (OutOfMemoryException)
                {
                    throw; // fatal
                }
                catch (DriverLoadException loadException)
                {
                    Recorder.Instance.Logger.LogError("Failed to load driver (reload). Error: {0}", loadException);
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.DeviceDriverLoadFailed, hardwareRow.Name);
                    recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.DeviceDriverLoadFailed, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Unknown, () => LogDefinitions.DeviceDriverLoadFailed, hardwareRow.Name);
                    throw;
                }
                catch (Exception e)
                {
                    Recorder.Instance.Logger.LogError("Failed to load driver (reload). Error: {0}", e);
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.DeviceDriverLoadFailed, hardwareRow.Name);
                    recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.DeviceDriverLoadFailed, recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Unknown, () => LogDefinitions.DeviceDriverLoadFailed, hardwareRow.Name);
                    return false;
                }

                ////// No more exceptions expected here, until driver is loaded from the newDriver

                Uri = settings.HardwareAddressResolved;

                // Create the definition and Register all the driver's event sources and its event parsing code.
                newMainDefinition = CreateMainDefinition(newDriver);
                recorder.DriverEventHandler.RegisterDriverEventParsers(newMainDefinition);

                // after "new MainDefinition" and before "Update Device and underlying Video and Metadata Stream objects"
                ClearCachedValues();

                // Setting int DB may have changed even though a driver is kept which can have some devices removed plus others added!

                enabled = hardwareRow.Enabled;

                // Blocks are only ever added here, never cleared. A block that is no longer in the
                // configuration stays in place until RemoveBlock is called.
                foreach (ConfigurationDataSet.HardwareBlockRow hardwareBlockRow in settings.HardwareBlockRows)
                {
                    AddBlock(hardwareBlockRow.pkid);
                }

                oldDriver = driver;
                // The swap happens under driverSync, so callers see either the old driver or the
                // new one, never neither. The old driver keeps running until the device objects
                // have been moved over.
                driver = newDriver;
                // old driver will be disposed last after all devices have been removed
                driver.HardwareDriverEvent += driver_HardwareDriverEvent;

                IdHardwareDriver = new Guid(hardwareRow.IDHardwareDriver);

                DriverProxyName = hardwareRow.DriverProxyName;


                // Start with every existing device marked for removal. Devices the new driver
                // still exposes are taken off this list and given the new driver device, which
                // keeps their identity and subscriptions.
                removeDevices = new List<IDevice>(deviceCollection);

                foreach (IDriverDevice driverDevice in newDriver.Devices)
                {
                    // check if a device already exist for this
                    if (deviceCollection.TryGet(driverDevice.Id, out IDevice device))
                    {
                        removeDevices.Remove(device);
                        lock (device)
                        {
                            ((IPrivateDeviceUpdater)device).InternalIDeviceReference = driverDevice;
                        }
                    }
                    else
                    {
                        device = new Device(this, driverDevice, settings);
                        AddDevice((Device)device);
                    }
                    // Set the enabled flag for the device
                    ConfigurationDataSet.DevicesRow deviceRow = settings.DeviceRows.Single(r => new Guid(r.IDDevice) == device.Id);
                    device.SetEnabled(deviceRow.Enabled, deviceRow.DisableOnFailover); // triggers hardware and device update event..
                }

                foreach (Device removeDevice in removeDevices)
                {
                    RemoveDevice(removeDevice);
                }
                // Now dispose old driver...
                if (oldDriver != null)
                {
                    oldDriver.HardwareDriverEvent -= driver_HardwareDriverEvent;
                    oldDriver.Dispose();
                }
            }

            return true;
        }

        private void ClearCachedValues()
        {
            hardwareInfo = string.Empty;
            hardwareInfoTimestamp = DateTime.MinValue;
        }

        private bool HasValidHardwareInfo
        {
            get
            {
                var timeout = hardwareInfoTimestamp.AddSeconds(cacheTimeoutSeconds);
                var now = DateTime.UtcNow;
                // The cache is valid for 5 seconds after it was stored. The now > timestamp
                // condition also treats a clock that moved backwards as expired. For example, a
                // value stored at 10:00:00 serves calls until 10:00:05.
                if (now < timeout && now > hardwareInfoTimestamp)
                {
                    return true;
                }
                return false;
            }
        }

        private string RetrieveHardwareInfo()
        {
            try
            {
                // Concurrent callers are serialized, so at most one driver query runs at a time
                // and the others reuse its result.
                lock (retrieveHardwareInfoLock)
                {
                    if (HasValidHardwareInfo)
                    {
                        return hardwareInfo;
                    }

                    // On exception the timestamp is not updated, so the next call retries. The
                    // cached value is cleared, so the caller gets an empty result.
                    string retrievedHardwareInfo = HardwareInformation;
                    hardwareInfo = retrievedHardwareInfo;
                    hardwareInfoTimestamp = DateTime.UtcNow;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Drop the cached value so the failure is visible to the caller.
                hardwareInfo = string.Empty;
            }
            return hardwareInfo;
        }

        /// <summary>
        /// Retrieves the MAC address from the hardware settings
        /// </summary>
        public string RetrieveDefinitionMacAddress()
        {
            try
            {
                // A missing driver or unparsable settings give an empty string rather than an
                // exception.
                HardwareSettingUtilities hsu = new HardwareSettingUtilities(this.SettingsAsXml);
                return hsu.MacAddress ?? string.Empty;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // No action, accept missing address.
            }
            return string.Empty;
        }

        public string RetrieveActualMacAddress()
        {
            string info = RetrieveHardwareInfo(); // live update to see result of updating address...

            if (string.IsNullOrEmpty(info))
            {
                return string.Empty;
            }

            return info;
        }

        /// <summary>
        /// Starts the hardware object. Will only work if the hardware is enabled and not blocked.
        /// </summary>
        public void Start()
        {
            if (!Enabled || Blocked)
            {
                throw new InvalidOperationException("Hardware cannot start as it is disabled or blocked.");
            }

            // The driver is started before the flag is set, so if DriverStart throws, IsStarted
            // stays false and no started state is announced. Start and Stop themselves are not
            // serialized against each other.
            if (!IsStarted)
            {
                Recorder.Instance.Logger.LogInformation("Calling Driver.Start(). HardwareId: {0}", this.Id);
                DriverStart();
                IsStarted = true;
            }
        }

        /// <summary>
        /// Calls Stop on the underlying driver object.
        /// </summary>
        public void Stop()
        {
            // The flag is cleared only after the driver stops. If DriverStop throws, the hardware
            // still reports that it is started.
            if (IsStarted)
            {
                Recorder.Instance.Logger.LogInformation("Calling Driver.Stop(). HardwareId: {0}", this.Id);
                DriverStop();
                IsStarted = false;
            }
        }

        /// <summary>
        /// Gets the object used to synchronize the hardware state
        /// </summary>
        public object StateSync
        {
            [DebuggerStepThrough]
            get
            {
                return stateSync;
            }
        }

        public HardwareState RetrieveState()
        {
            lock (stateSync)
            {
                return new HardwareState(this);
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases the devices and the driver of this hardware object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Devices are removed first so they stop using the driver, then the driver is disposed.
        /// IsDisposed is set under driverSync, so LoadDriver and ReloadDriver see it atomically. A
        /// second call only logs an error and repeats work that finds nothing left to do.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.IsDisposed)
                {
                    Recorder.Instance.Logger.LogError("This hardware object is already disposed");
                }
                if (deviceCollection.Count != 0)
                {
                    RemoveDevices();
                }
                lock (driverSync)
                {
                    if (driver != null)
                    {
                        driver.HardwareDriverEvent -= driver_HardwareDriverEvent;
                        driver.Dispose();
                        driver = null;
                    }

                    IsDisposed = true;
                }
                // The timer is disposed last. A callback already running sees IsDisposed and
                // returns, and StartHardwareCheckTimer tolerates the disposed timer.
                if (hardwareCheckTimer != null)
                {
                    hardwareCheckTimer.Dispose();
                }
            }
        }

        /// <summary>
        /// Starts the underlying driver
        /// </summary>
        public void DriverStart()
        {
            ThrowIfReadOnly();

            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }
                driver.Start();
            }
        }

        /// <summary>
        /// Stops the underlying driver
        /// </summary>
        public void DriverStop()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }
                driver.Stop();
            }
        }

        /// <summary>
        /// Updates the underlying driver's internal settings. <paramref name="settingsXml"/> contains settings for the driver and its devices.
        /// <para></para>Dealing with conversion to and from DriverSettings (as a <see cref="DriverSettings"/> object) is as follows:
        /// <para></para>- Use <see cref="DriverSettings.DriverSettings(string)"/> to convert raw XML to a DriverSettings object.
        /// <para></para>- Modify the driver partial <see cref="DriverSettings.SaveAsXml"/> to convert the DriverSettings to raw XML.
        /// </summary> 
        /// <param name="settingsXml">A newly created string of an xml fragment</param>
        public void DriverUpdateSettings(String settingsXml)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.UpdateSettings(settingsXml);
            }
        }

        /// <summary>
        /// Carries out a validation of the passed configuration xml fragment
        /// This applies the configuration to the driver, enough to check if it is valid - but not sending it over the network to the device,
        /// which means that some additional integrity checks are performed as part of the sending.
        /// </summary>
        public bool DriverApplyEventConfigurationSettings(string xml)
        {
            ThrowIfReadOnly();

            // The hardware id is written as the event schema type reference in every section, in
            // uppercase, before the driver sees the configuration.
            DriverSettings driverEventConfigSettings = new DriverSettings(xml);

            // Ensure that the event schema type id is set to the UUID for the hardware
            foreach (string sectionName in driverEventConfigSettings.GetSectionNames())
            {
                driverEventConfigSettings.UpdateByTypeId(sectionName, TypeReferenceIds.EventSchemaId.ToString().ToUpperInvariant(), Id.ToString().ToUpperInvariant());
            }

            xml = driverEventConfigSettings.SaveAsXml();

            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.ApplyEventConfigurationSettings(xml);
            }
        }

        /// <summary>
        /// Connects the driver's event methods to the hardware events
        /// </summary>
        private void driver_HardwareDriverEvent(System.Object sender, DriverEventArgs e)
        {
            OnHardwareDriverEvent(this, e);
        }

        /// <summary>
        /// Fires the HardwareDriverEvent event with the passed event arguments
        /// </summary>
        public void OnHardwareDriverEvent(object sender, DriverEventArgs e)
        {
            var hwdrivatEventDelegate = HardwareDriverEvent;
            if (hwdrivatEventDelegate != null)
            {
                // The sender passed in is kept as is. The driver event is wrapped with this
                // hardware's id and current name.
                hwdrivatEventDelegate(sender, new HardwareDriverEventArgs(id, Name, e));
            }
        }

        /// <summary>
        /// Changes the credentials used for a specific user. To change the credentials of the current user use SetCredentials.
        /// </summary>
        /// <param name="newPassword">The new password</param>
        /// <param name="targetUserName">The user whos credentials is changed</param>
        public void ChangeCredentials(string newPassword, String targetUserName)
        {
            ThrowIfReadOnly();

            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.ChangePasswordOnSpecificUser(newPassword, targetUserName);
            }
        }

        /// <summary>
        /// Retrieves information from the drivers user table
        /// </summary>
        public String GetUserList()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetUserList();
            }
        }

        /// <summary>
        /// Removes a user from the drivers internal user table
        /// </summary>
        /// <param name="deleteUserName">The user to be deleted</param>
        public void DeleteUser(String deleteUserName)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.DeleteUser(deleteUserName);
            }
        }

        /// <summary>
        /// Retrieves the network card configuration from the driver
        /// </summary>
        public String GetNetworkConfiguration()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetNetworkConfiguration();
            }
        }

        /// <summary>
        /// Sets the network card configuration
        /// </summary>
        /// <param name="newIPAddress">A new ip address</param>
        /// <param name="newMask">A new mask</param>
        /// <param name="newGateway">A new gateway address</param>
        public void SetNetworkConfiguration(string newIPAddress, string newMask, string newGateway)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.SetNetworkConfiguration(newIPAddress, newMask, newGateway);
            }
        }

        public void CreateUser(string newUserName, string newPassword, HardwareUserLevel userLevel)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.CreateUser(newUserName, newPassword, userLevel);
            }
        }

        public void SetupOperationalState(string newUserName, string newPassword, int? securePort)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.SetupOperationalState(newUserName, newPassword, securePort);
            }
        }

        public string StartFirmwareUpgrade(string firmwareFileName)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.StartFirmwareUpgrade(firmwareFileName);
            }
        }

        public FirmwareUpgradeStatus GetFirmwareUpgradeStatus(string sessionId)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetFirmwareUpgradeStatus(sessionId);
            }
        }

        public bool CheckExternalRecorderRegistration(string externalRecorderAddress)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.CheckExternalRecorderRegistration(externalRecorderAddress);
            }
        }

        /// <summary>
        /// Gets the hardware definition xml
        /// </summary>
        public String DefinitionAsXml
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.DefinitionAsXml;
                }
            }
        }

        /// <summary>
        /// Gets a events configuration as an xml string
        /// </summary>
        public String EventConfigurationSettingsAsXml
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.EventConfigurationSettingsAsXml;
                }
            }
        }

        /// <summary>
        /// Retrieves the underlying driver device
        /// </summary>
        public IDriverDevice GetDevice(Guid deviceId)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetDevice(deviceId);
            }
        }

        public IDriverDevice[] GetDevicesByType(String deviceType)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetDevicesByType(deviceType);
            }
        }

        public string RetrieveHardwareDefinitionXml()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.GetHardwareDefinitionXml();
            }
        }

        public String HardwareInformation
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    try
                    {
                        // This exception is logged and then rethrown on purpose.
                        // RetrieveHardwareInfo swallows it, and the health check treats the
                        // resulting empty info as a broken connection.
                        return driver.HardwareInformation; // Needed for healh-check...
                    }
                    catch (Exception e)
                    {
                        Recorder.Instance.Logger.LogError("Get hardware information failed, HardwareId:{0}, Hardware name:{1}, Exception:\n{2}", this.Id, this.Name, e);
                        throw; // Exception needed by healthcheck
                    }
                }
            }
        }

        /// <summary>
        /// The Uri of the hardware device (should be something like http://IP:PORT/ or rtsp://IP:PORT ...)
        /// </summary>
        public Uri Uri
        {
            get
            {
                // The Uri is guarded by driverSync because LoadDriver and ReloadDriver set it
                // while creating the driver.
                lock (driverSync)
                {
                    return this.uri;
                }
            }
            private set
            {
                lock (driverSync)
                {
                    this.uri = value;
                }
            }
        }

        /// <summary>
        /// Returns the username used for communication with the hardware
        /// </summary>
        public String Username
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.UserName;
                }
            }
        }

        /// <summary>
        /// Returns the password used for communication with the hardware
        /// </summary>
        public String Password
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.Password;
                }
            }
        }

        /// <summary>
        /// a unique id that exists for the hardware. Used to compare hardware driven by the same type of driver.
        /// </summary>
        public String ProductId
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.ProductId;
                }
            }
        }

        /// <summary>
        /// A string of xml that contains the settings needed to set up the driver.
        /// <para>
        /// Dealing with conversion to and from DriverSettings (as a <see cref="DriverSettings"/> object) is as follows:
        /// </para>
        /// 
        /// - Use <see cref="DriverSettings.DriverSettings(string)"/> to convert raw XML to a DriverSettings object.
        /// <para>
        /// - Modify the driver partial <see cref="DriverSettings.SaveAsXml"/> to convert the DriverSettings to raw XML.
        /// </para>
        /// 
        /// </summary>
        public String SettingsAsXml
        {
            get
            {
                lock (driverSync)
                {
                    if (driver == null)
                    {
                        throw new DriverNotLoadedException("The internal driver reference was null");
                    }

                    return driver.SettingsAsXml;
                }
            }
        }

        /// <summary>
        /// The items in the cache are stored in the drivers database but not in the configuration database leaving room for the driver
        /// to cache various information to speed up the driver loading time. Typically only the driver proxy would use caching.
        /// </summary>
        /// <param name="key"> The key for the item stored in the cache</param>
        /// <param name="definitionXml"> Definition XML string</param>
        /// <param name="propertiesXml"> Properties XML string that is used by the driver to apply to the driver again when loading it from cache</param>
        public bool SetXmlCache(String key, String definitionXml, String propertiesXml)
        {
            ThrowIfReadOnly();

            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                return driver.SetXmlCache(key, definitionXml, propertiesXml);
            }
        }

        /// <summary>
        /// This calls the driver's method SetCredentials <see cref="IDriver.SetCredentials"/> (see for examples and restrictions for usage).
        /// </summary>
        public void SetCredentials(string userName, string password)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }
                driver.SetCredentials(userName, password);
            }
        }

        /// <summary>
        /// <para> Apply all hardware and device settings </para> 
        /// 
        /// <para>
        /// Dealing with conversion to and from DriverSettings (as a <see cref="DriverSettings"/> object) is as follows:
        /// </para>
        /// 
        /// - Use <see cref="DriverSettings.DriverSettings(string)"/> to convert raw XML to a DriverSettings object.
        /// <para>
        /// - Modify the driver partial <see cref="DriverSettings.SaveAsXml"/> to convert the DriverSettings to raw XML.
        /// </para>
        /// 
        /// </summary>
        /// <param name="settingsXml">Hardware and Device settings</param>
        public bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            ThrowIfReadOnly();

            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }
                var result = driver.ApplyAllHardwareAndDeviceSettings(settingsXml);

                return result;
            }
        }

        public void DisableSettingsUpdates()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.DisableSettingsUpdates();
            }
        }

        public void EnableSettingsUpdates()
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                driver.EnableSettingsUpdates();
            }
        }

        void IEventDataProcessor.ProcessEventData(string eventXmlFragment)
        {
            lock (driverSync)
            {
                if (driver == null)
                {
                    throw new DriverNotLoadedException("The internal driver reference was null");
                }

                // Event data is forwarded only when the driver implements IEventDataProcessor
                // itself. Otherwise a NotSupportedException naming the hardware is thrown.
                var eventDataProcessor = driver as IEventDataProcessor;
                if (eventDataProcessor == null)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The driver does not support the IEventDataProcessor interface. Hardware Id: {0}; Hardware model: {1}", id, this.ProductId));
                }

                eventDataProcessor.ProcessEventData(eventXmlFragment);
            }
        }

    }
}
