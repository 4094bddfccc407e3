using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This class serves as the base class for all device classes. It provides basic functionality
    /// for driver/device object creation and initialization.
    /// </summary>
    public abstract class DeviceBase : Common.Integration.Drivers.IDriverDevice, IDisposable
    {
        /// <summary>
        /// Internal device state.
        /// </summary>
        protected enum InternalState
        {
            /// <summary>
            /// Allowed moves: Stopped to Started, Started to Stopped or FeedStarted, FeedStarted to
            /// Started or Reconnecting, and Reconnecting to FeedStarted or Started.
            /// </summary>
            Stopped,
            Started,
            FeedStarted,
            Reconnecting,
            Starting,
            ShutDownFinished,
            Closed,
            /// <summary>
            /// The older name of FeedStarted (the ICP driver's speaker).
            /// </summary>
            Running = FeedStarted
        }

        /// <summary>
        /// Guards deviceState so that a check and the following update inside ChangeDeviceState
        /// happen as one step.
        /// </summary>
        private object deviceStateLock = new object();

        private InternalState deviceState;

        /// <summary>Gets the internal device state.</summary>
        protected InternalState DeviceState
        {
            get
            {
                lock (deviceStateLock)
                {
                    return deviceState;
                }
            }
        }

        #region Constructors to create device instance

        /// <summary>
        /// A device can have a reference back to its parent device.
        /// </summary>
        protected HardwareDriverBase Parent { get; private set; }
        /// <summary>
        /// A device can have settings.
        /// </summary>
        protected Common.Integration.DriverSettings Settings { get; private set; }
        /// <summary>
        /// A device can have additional tag information passed into constructor.
        /// </summary>
        protected string Tag { get; private set; }

        /// <summary>
        /// Serializes settings loads, applies and the timer reset in Stop, so they never run
        /// against each other.
        /// </summary>
        private object updateSettingsSync = new object();
        /// <summary>
        /// Used only for the lazy creation and the disposal of the retry timer.
        /// </summary>
        private object applyActiveSettingsTimerSync = new object();

        /// <summary>
        /// Normal constructor that requires parent, device id, and device type
        /// </summary>
        /// <param name="deviceId">GUID of device</param>
        /// <param name="parent">Parent device if not null</param>
        /// <param name="deviceDefinition">Device definition, which includes HwId (Hardware Id)</param>
        /// <param name="settingsXml">Settings in XML format</param>
        /// <param name="tag">string tag that is passed into the constructor</param>
        public DeviceBase(Guid deviceId, HardwareDriverBase parent, Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : this()
        {
            if (parent == null)
                throw new ArgumentNullException(nameof(parent));
            if (deviceDefinition == null)
                throw new ArgumentNullException(nameof(deviceDefinition));
            // The parent and definition null checks above run before any field is set, so a
            // rejected call leaves nothing half built.
            Id = deviceId;
            Hwid = deviceDefinition.Hwid;
            Parent = parent;
            Tag = tag;

            // The handler is attached only after the initial load, so loading the constructor XML
            // does not raise SettingsChanged here.
            Settings = new Common.Integration.DriverSettings();
            Settings.LoadXml(settingsXml, Common.Integration.SettingsLoadMethod.Initial);
            Settings.SettingsChanged += settings_SettingsChanged;
        }

        /// <summary>
        /// Private constructor run before every public one, so each device starts out as
        /// Indeterminate.
        /// </summary>
        DeviceBase()
        {
            GeneralStatusCode = DriverStatusInformation.GeneralStatusCode.Indeterminate;
        }

        /// <summary>
        /// Destructor called during garbage collection.
        /// </summary>
        ~DeviceBase()
        {
            // A finalizer does the same timer cleanup as Dispose in case a device is never
            // disposed.
            Dispose(false);
        }

        #endregion Constructors to create device instance

        #region State machine to manage device state

        /// <summary>
        /// Change the device state.
        /// </summary>
        protected void ChangeDeviceState(InternalState newState)
        {
            lock (deviceStateLock)
            {
                // Asking for the current state is a silent no-op, even for pairs such as
                // FeedStarted to FeedStarted that the table below leaves out.
                if (newState == deviceState)
                    return; // no change or repeat don't log state change

                switch (deviceState)
                {
                    case InternalState.Stopped:
                        if (newState == InternalState.Stopped || newState == InternalState.Started)
                        {
                            TraceMessage("ChangeDeviceState: {0} -> {1}", deviceState, newState);
                            deviceState = newState;
                            return;
                        }
                        break;
                    case InternalState.Started:
                        if (newState == InternalState.Stopped || newState == InternalState.FeedStarted)
                        {
                            TraceMessage("ChangeDeviceState: {0} -> {1}", deviceState, newState);
                            deviceState = newState;
                            return;
                        }
                        break;
                    case InternalState.FeedStarted:
                        if (newState == InternalState.Started || newState == InternalState.Reconnecting)
                        {
                            TraceMessage("ChangeDeviceState: {0} -> {1}", deviceState, newState);
                            deviceState = newState;
                            return;
                        }
                        break;
                    case InternalState.Reconnecting:
                        if (newState == InternalState.FeedStarted || newState == InternalState.Started)
                        {
                            TraceMessage("ChangeDeviceState: {0} -> {1}", deviceState, newState);
                            deviceState = newState;
                            return;
                        }
                        break;
                }
                // Any pair not listed above, for example Stopped to FeedStarted, ends up here with
                // this exception.
                throw new InvalidDeviceStateChangeException(string.Format(CultureInfo.InvariantCulture, "Cannot change state from {0} to {1}", deviceState, newState));
            }
        }
        #endregion State machine to manage device state

        #region IDriverDevice Members

        /// <summary>
        /// Device Status information. This function shall return a device status.
        /// It is up to the driver developer to identify which measure to put behind this function.
        /// This information will be presented in a client to the operator.
        /// DEO can use to present device status when not fully started. PRIBEZO use the values OperationalState (and Details)
        /// </summary>
        public DriverStatusInformation.GeneralStatusCode GeneralStatusCode { get; set; }
        
        #region Event handling
        public event EventHandler<Common.Integration.Drivers.DriverEventArgs> DeviceDriverEvent;

        /// <summary>
        /// Event dispatcher.
        /// </summary>
        protected virtual void OnDeviceDriverEvent(object sender, Common.Integration.Drivers.DriverEventArgs e)
        {
            // This takes no local copy, so a handler removed on another thread between the check
            // and the call can make this throw.
            if (DeviceDriverEvent != null)
                DeviceDriverEvent(sender, e);
        }

        #endregion

        #region Settings
        /// <summary>
        /// For this device instance, indicates if settings needs to active, typically during start-up of camera.
        /// </summary>
        public bool ApplyActiveSettingsPending
        {
            // Pending is true when either this device or its parent hardware still has settings
            // waiting to apply.
            [DebuggerStepThrough]
            get { return applyActiveSettingsPending || Parent.ApplyActiveSettingsPending; }
        }

        private volatile bool applyActiveSettingsPending;

        private Timer ApplyActiveSettingsTimer
        {
            get
            {
                // Double-checked creation: the timer is built at most once, even when the getter
                // is called from several threads.
                if (applyActiveSettingsTimer != null)
                    return applyActiveSettingsTimer;
                lock (applyActiveSettingsTimerSync)
                {
                    if (applyActiveSettingsTimer != null)
                        return applyActiveSettingsTimer;
                    // The timer is created without a due time and only fires after the first
                    // Change call.
                    applyActiveSettingsTimer = new Timer(ApplyActiveSettingsTimerProc);
                    return applyActiveSettingsTimer;
                }
            }
        }

        private Timer applyActiveSettingsTimer;

        private void ApplyActiveSettingsTimerProc(object timer)
        {
            try
            {
                // Runs on a thread pool thread; apart from out of memory, errors are swallowed
                // because SettingsChanged has already scheduled a new try or raised the error
                // event.
                ApplyActiveSettings();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When a setting is changed in the driver, do a full update of all settings (saving them and make the events)
        /// </summary>
        /// <param name="sender">Object that triggered the setting change</param>
        /// <param name="e">Event arguments, that can specify what has changed</param>
        void settings_SettingsChanged(object sender, Common.Integration.SettingsEventArgs e)
        {
            // Set while UpdateInternalSettings copies settings, so those copies do not call
            // OnSettingsChanged.
            if (ignoreSettingsChangedEvents)
                return;

            // While a retry is waiting, changes from outside the retry are skipped; the next retry
            // applies all settings anyway.
            if (applyActiveSettingsPending && !isApplyingActiveSettings)
            {
                // ApplyActiveSettings is trying to update settings after restart (due to a previous settings update failure?).
                return;
            }

            try
            {
                OnSettingsChanged(e.SettingsEvents);

                // Pending is cleared only after OnSettingsChanged returns, so a throwing override
                // keeps the retry alive.
                applyActiveSettingsPending = false;

                Parent.ResetDefinition();
                OnDeviceDriverEvent(this, new Common.Integration.Drivers.DriverEventArgs(Id, DriverEventDefinitions.DeviceSettingsChangedEventID));
                supressSettingsChangedErrorEvents = false;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // On failure, one retry is scheduled 15 seconds later, and each new failure
                // schedules the next one.
                applyActiveSettingsPending = true;
                ApplyActiveSettingsTimer.Change(retryUpdateSettingsTimeout, Timeout.Infinite);
                // The error event is raised once per run of failures, until a success or Start
                // resets the flag.
                if (!supressSettingsChangedErrorEvents)
                {
                    supressSettingsChangedErrorEvents = true;
                    OnDeviceDriverEvent(this, new Common.Integration.Drivers.DriverEventArgs(Id, DriverEventDefinitions.DeviceSettingsChangedErrorEventID, false, e));
                }
            }
        }

        /// <summary>
        /// Delay in milliseconds before the next try after a failed settings apply, 15000 ms being
        /// 15 seconds.
        /// </summary>
        private const int retryUpdateSettingsTimeout = 15000;
        private bool supressSettingsChangedErrorEvents = false;

        /// <summary>driver may do some action after settings has changed.</summary>
        /// <param name="events"> As part of the settings changed notification a list of what has changed in what way is provided </param>
        protected virtual void OnSettingsChanged(Common.Integration.SettingChangedEventData[] events)
        {
            // Default empty implementation.
        }

        private bool ignoreSettingsChangedEvents;
        private bool isApplyingActiveSettings;

        /// <summary>
        /// Saves settings that will be applied later when device is ready.
        /// </summary>
        /// <param name="events"></param>
        protected void SaveSettingsToApplyLater(Common.Integration.SettingChangedEventData[] events)
        {
            // Null input is allowed and simply does nothing.
            if (events == null)
                return;

            foreach (var e in events)
            {
                // Entries whose value did not change are dropped before they are queued.
                if (e.ValueBefore != e.ValueAfter)
                    settingsToApplyLater.Add(e);
            }
        }

        /// <summary>
        /// Invokes OnSettingsChanged with saved settings if any.
        /// </summary>
        protected void ApplySavedSettings()
        {
            if (settingsToApplyLater.Count != 0)
            {
                // The list is not locked, so saving and applying must happen on one thread or be
                // synchronized by the caller.
                OnSettingsChanged(settingsToApplyLater.ToArray());
                settingsToApplyLater.Clear();
            }
        }

        private IList<Common.Integration.SettingChangedEventData> settingsToApplyLater = new List<Common.Integration.SettingChangedEventData>();
        #endregion

        #endregion

        #region IDevice Members

        /// <summary>
        /// Executes a driver specific command and returns the response.
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="parameter">Parameter for the command</param>
        /// <returns>Response of the command</returns>
        public abstract string CustomCommandWithResponse(string command, string parameter);

        /// <summary>
        /// Device type marker provided by the derived device class.
        /// </summary>
        public abstract string DeviceType { get; }

        /// <summary>
        /// Each device has an ID.
        /// </summary>
        public virtual Guid Id { get; private set; }

        /// <summary>
        /// The index comes from the Hwid given at construction.
        /// </summary>
        public int Index { [DebuggerStepThrough] get { return Hwid.Index; } }

        /// <summary>
        /// Records the DeviceHwid When DeviceDriver is initialized.
        /// </summary>
        public Common.Integration.Definition.DeviceHwid Hwid { get; private set; }

        /// <summary>
        /// Looked up on every call through the parent; each missing link throws, naming which step
        /// was null.
        /// </summary>
        protected Common.Integration.Definition.DeviceDefinition Definition
        {
            get
            {
                if (Parent == null)
                    throw new InvalidOperationException("DeviceBase.Definition: this.Parent is null");
                if (Parent.Definition == null)
                    throw new InvalidOperationException("DeviceBase.Definition: this.Parent.Definition is null");
                if (Parent.Definition.HardwareDefinition == null)
                    throw new InvalidOperationException("DeviceBase.Definition: this.Parent.Definition.HardwareDefinition is null");
                return Parent.Definition.HardwareDefinition.GetDeviceDefinition(Hwid);
            }
        }

        /// <summary>
        /// Factory method to retrieve a DeviceLog object.
        /// </summary>
        public Common.Integration.Drivers.IDeviceLog Log { get; set; }

        /// <summary>
        /// Factory method to retrieve a DeviceMetaDataLookup object.
        /// </summary>
        public Common.Integration.Drivers.IDeviceMetaDataLookup MetaDataLookup { get; set; }

        /// <summary>
        /// Start running this device. This function is called after settings is updated,
        /// placed first on purpose. Driver developer must place any initialization here as
        /// well as executing any threads and such. Driver developer must ensure that this
        /// function returns immediately.
        /// </summary>
        public virtual void Start()
        {
            // The state changes first, so a call from any state other than Stopped throws before
            // settings are touched.
            ChangeDeviceState(InternalState.Started);
            supressSettingsChangedErrorEvents = false;
            // Called right away, so an exception thrown while applying the settings reaches the
            // caller of Start.
            ApplyActiveSettings();
        }

        /// <summary>
        /// Driver developer must place code for shutting ALL communication clients,
        /// threads, timer and similar to the source code that is placed in Dispose
        /// this shall cleanly stop running this device.
        /// </summary>
        public virtual void Stop()
        {
            // This will cancel any pending changes of settings that failed and where another update of settings later was scheduled.
            ChangeDeviceState(InternalState.Stopped);
            // Under the settings lock, a retry already in progress ends before the timer is
            // stopped and the pending flag is cleared.
            lock (updateSettingsSync)
            {
                ApplyActiveSettingsTimer.Change(Timeout.Infinite, Timeout.Infinite);
                applyActiveSettingsPending = false;
            }
        }

        /// <summary>
        /// Start feed from device, this function is called after Start(),
        /// but may be called later if driver don't have a permanent connection
        /// </summary>
        public virtual void StartFeed()
        {
            // Valid only from Started or Reconnecting; any other state throws
            // InvalidDeviceStateChangeException.
            ChangeDeviceState(InternalState.FeedStarted);
        }

        /// <summary>
        /// Stop feed from device, this function is called just before Stop,
        /// but may be called later if driver don't have a permanent connection
        /// </summary>
        public virtual void StopFeed()
        {
            ChangeDeviceState(InternalState.Started);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Re-apply the driver's settings.
        /// </summary>
        public void ApplyActiveSettings()
        {
            lock (updateSettingsSync)
            {
                // This flag is not reset in a finally block, so if UpdateAllSettings throws it
                // stays true.
                isApplyingActiveSettings = true;
                Settings.UpdateAllSettings();
                isApplyingActiveSettings = false;
            }
        }

        /// <summary>
        /// Update settings in driver based on settings provided in settingsXml parameter.
        /// </summary>
        /// <param name="settingsXml">XML formatted settings</param>
        public void UpdateSettings(string settingsXml)
        {
            // When the parent turns settings updates off, the new XML is dropped, not saved for
            // later.
            if (!Parent.SettingsUpdatesEnabled)
                return;

            lock (updateSettingsSync)
            {
                Settings.LoadXml(settingsXml, Common.Integration.SettingsLoadMethod.UpdateOrDelete);
            }
        }

        /// <summary>
        /// Helper method to allow a derived class to receive settings that need to persist at system level.
        /// The settings will be moved to a storage that the derived class can use to read settings and
        /// the non-instance settings in Settings can be removed.
        /// Can be called in constructor for Input, Output, Stream or Metadata, where the passed in settings
        /// are per instance (rest of Driver).
        /// </summary>
        /// <param name="settings">Pass in settings object originating from parent, containing SecureSettings for driver</param>
        protected void UpdateInternalSettings(Common.Integration.DriverSettings settings)
        {
            // Null is rejected; an empty settings object only leaves the loop with nothing to do.
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            try
            {
                ignoreSettingsChangedEvents = true;
                // Entries are grouped by section, and each section name is parsed as a hwid to
                // find out which device it is for.
                foreach (var g in settings.AllEntries.GroupBy(s => s.Section))
                {
                    var hwid = Common.Integration.Definition.Hwid.ParseHwid(g.Key);
                    // A section matches when it is a device, stream or PTZ hwid with this device's
                    // index and type.
                    if (hwid is Common.Integration.Definition.DeviceHwid && ((Common.Integration.Definition.DeviceHwid)hwid).Index == Hwid.Index && Hwid.Type == ((Common.Integration.Definition.DeviceHwid)hwid).Type ||
                        hwid is Common.Integration.Definition.StreamHwid && ((Common.Integration.Definition.StreamHwid)hwid).DeviceIndex == Hwid.Index && Hwid.Type == ((Common.Integration.Definition.StreamHwid)hwid).Type ||
                        hwid is Common.Integration.Definition.DevicePtzHwid && ((Common.Integration.Definition.DevicePtzHwid)hwid).Index == Hwid.Index && Hwid.Type == ((Common.Integration.Definition.DevicePtzHwid)hwid).Type)
                    {
                        // Matching
                        foreach (var s in g)
                        {
                            Settings.CreateOrUpdate(s.Section, s.Name, s.Value, s.TypeId);
                        }
                    }
                }
            }
            finally
            {
                // Always cleared in finally, so a copy that throws cannot leave SettingsChanged
                // turned off for good.
                ignoreSettingsChangedEvents = false;
            }
        }

        /// <summary>Save the driver's settings as XML.</summary>
        /// <returns>XML formatted settings string</returns>
        public string SettingsAsXml { get { return Settings.SaveAsXml(); } }
        #endregion

        #region Private Methods
        /// <summary>
        /// Does nothing, so the state change trace calls in this class produce no output.
        /// </summary>
        private static void TraceMessage(string format, params object[] args)
        {
        }
        #endregion Methods

        #region IDisposable Members

        /// <summary>
        /// Called by consumer to indicate component requests a dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after a full dispose keeps the timer from being released
            // twice.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This function is used to clean up resources that can be released
        /// as soon as possible; i.e., between predicted small events such
        /// as a state changes.
        /// 
        /// Note: Don't implement a failsafe Dispose mechanism - it will only cause errors. 
        /// If the object fails to release a needed resource, leave it to the VideoOS
        /// framework to raise an exception. We can't add a failsafe without changing the error, so leave it to the driver deployer/system engineer
        /// to solve that system configuration or driver code error.
        /// </summary>
        /// <param name="disposing">Are we being called from Dispose() (disposing=true) or from the destructor (disposing=false)</param>
        protected virtual void Dispose(bool disposing)
        {
            // The same lock as creation, so a timer can never be created while it is being
            // disposed.
            lock (applyActiveSettingsTimerSync)
            {
                if (applyActiveSettingsTimer != null)
                {
                    applyActiveSettingsTimer.Dispose();
                    applyActiveSettingsTimer = null;
                }
            }
        }
        #endregion
    }
}
