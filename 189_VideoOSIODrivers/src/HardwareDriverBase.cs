using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Base class for implementing hardware drivers.
    /// </summary>
    public abstract class HardwareDriverBase : IDriverSetup, IDriver, IDisposable
    {
        /// <summary>
        /// Internal state
        /// </summary>
        protected enum InternalState
        {
            /// <summary>
            /// Driver stopped
            /// </summary>
            Stopped,
            /// <summary>
            /// Driver started
            /// </summary>
            Started,
            /// <summary>
            /// Driver closed
            /// </summary>
            Closed
        }
        #region Private fields
        /// <summary>
        /// Internal state
        /// </summary>
        protected InternalState driverState = InternalState.Stopped;
        private bool supressSettingsChangedErrorEvents = false;
        private string definitionXml = null;
        private MainDefinition definition = null;


        private bool ignoreSettingsChangedEvents = false; //We use this during updates of Settings to avoid applying the settings again.
        private bool isApplyingActiveSettings = false; //We use this ignoring the false return from HardwareDriver.ApplyAllHardwareAndDeviceSettings

        /// <summary>
        /// Volatile because the ApplyActiveSettingsPending getter reads it without taking
        /// updateSettingsSync. All writes happen under that lock or inside the settings-changed
        /// handler.
        /// </summary>
        private volatile bool applyActiveSettingsPending = false;
        private bool applyEventConfigurationSettingsPending = false;
        private const int retryUpdateSettingsTimeout = 15000;
        private List<IDriverDevice> deviceList = new List<IDriverDevice>();
        private IDeviceMetaDataLookup metadatalookup;
        private object updateSettingsSync = new object();
        private bool applySettingsTimerActive = false;

        private Timer applySettingsTimer = null;
        private object applySettingsTimerSync = new object(); //Lock used to lock creating of the applySettingsTimer instance, not all operations.

        /// <summary>
        /// Creates a new hardware driver.
        /// </summary>
        public HardwareDriverBase()
        {
        }

        /// <summary>
        /// Disposable destructor - should never called, but is just safety net
        /// </summary>
        ~HardwareDriverBase()
        {
            // Dispose(false) releases nothing here. The timer and devices are managed objects and
            // are only cleaned up by Dispose().
            Dispose(false);
        }
        #endregion

        #region Abstract members

        /// <summary>
        /// Information about the hardware.
        /// </summary>
        public abstract string HardwareInformation { get; }

        /// <summary>
        /// Retrieves the hardware definition as xml.
        /// </summary>
        public abstract string GetHardwareDefinitionXml();

        /// <summary>
        /// Applies all hardware and device settings.
        /// </summary>
        /// <param name="settingsXml">Settings as xml.</param>
        public abstract bool ApplyAllHardwareAndDeviceSettings(string settingsXml);

        /// <summary>
        /// Number of the driver.
        /// </summary>
        public abstract int DriverNumber { get; }

        /// <summary>
        /// Stores properties and definition xml in the cache under the given key.
        /// </summary>
        /// <param name="key">Cache key.</param>
        /// <param name="propertiesXml">Properties as xml.</param>
        /// <param name="definitionXml">Definition as xml.</param>
        public abstract bool SetXmlCache(string key, string propertiesXml, string definitionXml);

        #endregion

        /// <summary>
        /// Specifies if automatic updates of the settings are enabled.
        /// </summary>
        protected internal bool SettingsUpdatesEnabled { get; private set; } = true;

        /// <summary>
        /// Specifies if a stable media feed is expected from the hardware.
        /// </summary>
        public bool StableMediaFeedExpected { get; private set; } = true;

        #region SetupNewDriver, Load and Dibabled functionality

        /// <summary>
        /// Specifies if this driver supports transient setup
        /// </summary>
        public virtual bool SupportsTransientSetup
        {
            // Default is false, so SetupNewTransientDriver throws unless a derived driver
            // overrides this.
            get { return false; }
        }

        /// <summary>
        /// Initiates a new driver instance. Failing means that the driver couldn't be authorized for use.
        /// </summary>
        /// <param name="activationDefinitionXml"> Xml for the 'Hardware' node to be used when driver activation is needed e.g. when increasing number of instances/channels</param>
        /// <param name="uri">Address, as supplied by integration software.</param>
        /// <param name="userName">In case found: user name to be used for hardware authentication; otherwise null</param>
        /// <param name="password">In case found: password to be used for hardware authentication; otherwise null</param> 
        /// <param name="driverProxyName">Name given the driver proxy.</param>
        /// <param name="customDriverData">Custom driver data configured by user.</param>
        /// <param name="initialDriverSettings">Driver settings as XML, WellKnownDriverSettings entries only.</param>
        /// <param name="stillAlive">Hardware activation can be a long-running task, and periodically calling this callback will reset the
        /// timeout in the calling party.</param>
        public virtual void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password,
            string driverProxyName, string customDriverData, string initialDriverSettings, Action stillAlive)
        {
            // The stillAlive callback is not called by the base implementation. Overrides that run
            // long activations must call it themselves.
            SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);
        }

        /// <summary>
        /// Initiates a new driver instance - from Driver Framework 5.0, you can also consider implementing overload supporting cancellation.
        /// Failing means that the driver couldn't be authorized for use.
        /// </summary>
        /// <param name="activationDefinitionXml">Xml for the 'Hardware' node to be used when driver activation is needed e.g. when increasing number of instances/channels.</param>
        /// <param name="uri">Address, as supplied by integration software</param>
        /// <param name="userName">In case found: user name to be used for hardware authentication; otherwise null</param>
        /// <param name="password">In case found: password to be used for hardware authentication; otherwise null</param> 
        /// <param name="driverProxyName">Name given the driver proxy.</param>
        /// <param name="customDriverData">Custom driver data configured by user.</param>
        /// <param name="initialDriverSettings">Driver settings as XML, WellKnownDriverSettings entries only.</param>
        public virtual void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
        {
            SetupNewDriverInternal(uri, driverProxyName, customDriverData);
        }

        /// <summary>
        /// Initiates a new transient driver instance - such driver instance will not be persisted - used for transient features like the ConfigurableDataEditor
        /// </summary>
        /// <param name="activationDefinitionXml">Xml for the 'Hardware' node to be used when driver activation is needed e.g. when increasing number of instances/channels.</param>
        /// <param name="uri">Address, as supplied by integration software</param>
        /// <param name="userName">In case found: user name to be used for hardware authentication; otherwise null</param>
        /// <param name="password">In case found: password to be used for hardware authentication; otherwise null</param> 
        /// <param name="driverProxyName">Name given the driver proxy.</param>
        /// <param name="customDriverData">Not used in current version.</param>
        /// <param name="initialDriverSettings">Not used in current version.</param>
        public virtual void SetupNewTransientDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
        {
            if (!SupportsTransientSetup)
            {
                // Only drivers that override SupportsTransientSetup to return true may be set up
                // transiently.
                throw new NotImplementedException(
                    "The driver implementation does not support transient setup.");
            }
            SetupNewDriverInternal(uri, driverProxyName, customDriverData);
            // Set after SetupNewDriverInternal. InitializeNewDriver checks it to skip building the
            // definition, settings and devices.
            IsTransient = true;
        }

        private void SetupNewDriverInternal(Uri uri, string driverProxyName, string customDriverData)
        {
            // A newly set up driver has no hardware id. It stays Guid.Empty until Load assigns
            // one.
            Id = Guid.Empty;
            Uri = uri;
            DriverProxyName = driverProxyName;
            CustomDriverData = customDriverData;
        }

        /// <summary>
        /// Initialize the driver with parameters supplied by integration software.
        /// Any active write operation to hardware can be ignored while the driver is disabled.
        /// </summary>
        /// <param name="hardwareId">Hardware ID</param>
        /// <param name="uri">Address, as supplied by integration software</param>
        /// <param name="userName">User name to be used for hardware authentication</param>
        /// <param name="password">Password to be used for hardware authentication</param>
        /// <param name="driverProxyName">Name given the driver proxy.</param>
        /// <param name="customDriverData">Custom driver data configured by user.</param>
        /// <param name="productId">Driver type ID</param>
        /// <param name="definitionXml">Hardware definition</param>
        /// <param name="hardwareSettingsXml">Hardware settings</param>
        /// <param name="eventSettingsXml">Event settings</param>
        /// <param name="deviceSetupInfoCollection">Setup info for devices, keyed by device ID</param>
        public virtual void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName,
            string customDriverData, string productId, string definitionXml, string hardwareSettingsXml,
            string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            // Uri is required here. The logging helpers and HardwareConnectionAvailable
            // dereference it.
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            Id = hardwareId;
            Uri = uri;
            LogInfo("Hardware load. Proxy: {0}, Product id: {1}", driverProxyName, productId);
            UserName = userName;
            Password = password;
            DriverProxyName = driverProxyName;
            CustomDriverData = customDriverData;
            ProductId = productId;
            StableMediaFeedExpected = true;
            // Case-insensitive match. Only the product id "VideoPushDriver" is marked as not
            // expecting a stable media feed.
            if (StringComparer.OrdinalIgnoreCase.Equals("VideoPushDriver", productId))
            {
                StableMediaFeedExpected = false;
            }

            // Only the raw XML is stored here. The Definition property builds the definition on
            // demand, after the settings below and the devices exist.
            this.definitionXml = definitionXml;

            // Settings must exist before SetupDevices, because building Definition reads
            // SettingsAsXml.
            Settings = new DriverSettings(hardwareSettingsXml);
            // Subscribed after construction, so loading the initial XML does not trigger
            // settings_SettingsChanged.
            Settings.SettingsChanged += settings_SettingsChanged;

            EventSettings = new DriverSettings(eventSettingsXml);
            EventSettings.SettingsChanged += eventSettings_SettingsChanged;

            // Devices are matched to deviceSetupInfoCollection by Hwid. Stored device ids and
            // settings are reused, and unmatched devices get new ids and default settings.
            SetupDevices(deviceSetupInfoCollection);
        }

        /// <summary>
        /// Initialize the driver with new hardware.
        /// </summary>
        /// <param name="defaultDefinitionXml">Default definition </param>
        /// <param name="uri">Address, as supplied by integration software</param>
        /// <param name="userName">User name to be used for hardware authentication</param>
        /// <param name="password">Password to be used for hardware authentication</param>
        /// <param name="driverProxyName">Name given the driver proxy.</param>
        /// <param name="customDriverData">Custom driver data configured by user.</param>
        /// <param name="productId">Driver type ID</param>
        protected void InitializeNewDriver(string defaultDefinitionXml, string productId, Uri uri, string userName, string password, string driverProxyName, string customDriverData)
        {
            Uri = uri;
            UserName = userName;
            Password = password;
            DriverProxyName = driverProxyName;
            CustomDriverData = customDriverData;
            ProductId = productId;

            // A transient driver keeps only the address, credentials and names. Settings,
            // EventSettings and devices are not created, so members that read them are not usable
            // on such an instance.
            if (IsTransient)
            {
                return;
            }

            // The prepared XML is stored so that Definition can be rebuilt later from the same
            // source after ResetDefinition.
            definitionXml = PrepareDefinitionXml(defaultDefinitionXml);

            //Create a definition so that we can add default setting entries based on the definition
            definition = MainDefinition.LoadXml(definitionXml);

            Settings = new DriverSettings();
            // Default hardware settings are created from the definition's capabilities, and PTZ
            // defaults are added below only when PTZ settings are defined.
            DefinitionUtility.InitializeSettings(Definition, Definition.HardwareDefinition.Capabilities, Settings);
            if (Definition.HardwareDefinition.PtzSettings != null)
            {
                DefinitionUtility.InitializeSettings(Definition,
                    Definition.HardwareDefinition.PtzSettings.Capabilities, Settings);
            }
            // Subscribed only after defaults are filled in, so initialization does not raise
            // settings-changed handling.
            Settings.SettingsChanged += settings_SettingsChanged;

            EventSettings = new DriverSettings();
            EventSettings.SettingsChanged += eventSettings_SettingsChanged;

            // null means no stored device data, so every device in the definition gets a new id
            // and default settings.
            SetupDevices(null);
        }


        /// <summary>
        /// Exposes protected static DefinitionUtility.InternalDefinitionPreparationRoutine to derived driver classes.
        /// </summary>
        /// <param name="defaultDefinitionXml"></param>
        protected static string PrepareDefinitionXml(string defaultDefinitionXml)
        {
            // Runs in three steps: expand repeat counts, then initialize all settings, then remove
            // ids. Settings are initialized only after repeated elements exist, and ids are
            // removed last, once nothing else will add them.
            return DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(DefinitionUtility.EnsureAllSettingsInitialized(DefinitionUtility.ExpandRepeatCount(defaultDefinitionXml)));
        }

        #endregion
        #region Settings

        #region ApplyActiveSettings

        /// <summary>
        /// Specify if there is pending settings that haven't been applied yet (due to error in ApplyActiveSettings or unavailability of hardware)
        /// </summary>
        public bool ApplyActiveSettingsPending
        {
            [DebuggerStepThrough]
            get { return applyActiveSettingsPending; }
        }

        /// <summary>
        /// Lazily creates the retry timer with double-checked locking. The first check avoids the
        /// lock once the timer exists, and the second stops two threads from both creating one. The
        /// timer is created disarmed and only fires after a Change call.
        /// </summary>
        private Timer ApplySettingsTimer
        {
            get
            {
                if (applySettingsTimer != null)
                {
                    return applySettingsTimer;
                }
                lock (applySettingsTimerSync)
                {
                    if (applySettingsTimer != null)
                    {
                        return applySettingsTimer;
                    }
                    applySettingsTimer = new Timer(ApplySettingsTimerProc);
                    return applySettingsTimer;
                }
            }
        }

        private void EnsureApplyActiveSettingsTimerActivated()
        {
            lock (updateSettingsSync)
            {
                if (!applySettingsTimerActive)
                {
                    // One-shot timer: it fires once after 15000 ms and has no period
                    // (Timeout.Infinite). Each retry must re-arm it through this method.
                    // applySettingsTimerActive keeps repeated calls from pushing the due time
                    // back.
                    ApplySettingsTimer.Change(retryUpdateSettingsTimeout, Timeout.Infinite);
                    // Set under updateSettingsSync together with Change, so the flag and the timer
                    // state stay in step. Every path that re-arms or stops the timer clears it
                    // under the same lock.
                    applySettingsTimerActive = true;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. All state it changes is guarded by updateSettingsSync, the
        /// same lock used by Start, Stop, UpdateSettings and ApplyEventConfigurationSettings.
        /// </summary>
        private void ApplySettingsTimerProc(object timer)
        {
            if (driverState == InternalState.Stopped)
            {
                //The driver is stopped - return immediately as settings will be applied when driver is started again.
                return;
            }
            // When the TCP check fails, nothing is applied and the timer is armed for another
            // 15000 ms. This repeats until the hardware answers or the driver is stopped.
            if (driverState == InternalState.Started && !HardwareConnectionAvailable())
            {
                //Can't apply new settings right now since we know that the hardware isn't available
                lock (updateSettingsSync)
                {
                    // The flag must be cleared first, or EnsureApplyActiveSettingsTimerActivated
                    // would treat the timer as already armed and never re-arm it.
                    applySettingsTimerActive = false;

                    // Monitor locks are re-entrant, so taking updateSettingsSync again inside
                    // EnsureApplyActiveSettingsTimerActivated does not deadlock.
                    EnsureApplyActiveSettingsTimerActivated();
                }
                return;
            }
            lock (updateSettingsSync)
            {
                // Cleared before applying, so a failure in either apply step below can re-arm the
                // timer.
                applySettingsTimerActive = false;

                if (applyActiveSettingsPending)
                {
                    ApplyActiveSettings();
                }
                if (applyEventConfigurationSettingsPending)
                {
                    ApplyActiveEventConfigurationSettings();
                }
                // If either apply step is still pending after this pass, another retry is
                // scheduled. Successes stop the cycle.
                if (applyActiveSettingsPending || applyEventConfigurationSettingsPending)
                {
                    EnsureApplyActiveSettingsTimerActivated();
                }
            }
        }

        private bool HardwareConnectionAvailable()
        {
            // Drivers whose definition disallows the TCP check are always treated as reachable.
            // Pending settings are then retried on every timer tick without a connectivity probe.
            if (!Definition.Driver.AllowTcpCheck)
            {
                Log.LogInfo(FormattableString.Invariant($"Skipping HardwareConnectionAvailable check for Driver:{Definition.Driver.Number} {Definition.Driver.Name}"));
                return true;
            }

            // With HTTPS enabled and a parseable HttpsPort, that port is tried first. If the
            // setting is missing or not a number, or the connection fails, the check falls back to
            // the port in Uri.
            if (string.Compare(Settings.GetValueByTypeId("hardware", TypeReferenceIds.HttpsEnabled.ToString()), "yes", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (int.TryParse(Settings.GetValueByTypeId("hardware", TypeReferenceIds.HttpsPort.ToString()), out int httpsPort))
                {
                    // Uri.DnsSafeHost strips IPv6 brackets so the host can be passed to
                    // TcpClient.Connect.
                    if (CanConnectToHardware(Uri.DnsSafeHost, httpsPort))
                    {
                        return true;
                    }
                }
            }

            // Uri.Port is the scheme's default port when the address gives none, for example 80
            // for http.
            return CanConnectToHardware(Uri.DnsSafeHost, Uri.Port);
        }

        private bool CanConnectToHardware(string dnsSafeHost, int port)
        {
            // A plain connect attempt only. The connection is closed by the using block right
            // after it opens, and no data is sent.
            using (var client = new TcpClient())
            {
                try
                {
                    // Connect blocks until it succeeds or the socket gives up. This runs on the
                    // timer thread, outside updateSettingsSync.
                    client.Connect(dnsSafeHost, port);
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown. Every other connect failure is logged at
                    // debug level and counts as unreachable.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.LogDebug("Unable to connect to hardware {0} on Host: {1} Port: {2}. Exception: {3}", Id, dnsSafeHost, port, ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Invalidates current constructed definition if any exists
        /// </summary>
        internal void ResetDefinition()
        {
            // The next read of Definition rebuilds it from definitionXml and the current hardware
            // and device settings.
            definition = null;
        }

        private void eventSettings_SettingsChanged(object sender, SettingsEventArgs e)
        {
            //The DriverFramework does not actually support settings for the EventSensor so we don't actually 
            //apply any settings for the EventSensor - but we reset the definition as ids are generated
            ResetDefinition();
        }

        /// <summary>
        /// Explicit ask for hardware driver to apply active settings
        /// </summary>
        public void ApplyActiveSettings()
        {
            lock (updateSettingsSync)
            {
                // Lets settings_SettingsChanged run even while applyActiveSettingsPending is true.
                // Otherwise a retry would be skipped by the pending check in that handler.
                isApplyingActiveSettings = true;
                //Call UpdateAllSettings - simulating an update - this will trigger settings_SettingsChanged event handler, 
                //but we use the isApplyingActiveSettings flag to take the correct action
                Settings.UpdateAllSettings();
                // Not reset in a finally block. If UpdateAllSettings throws, the flag stays true
                // until the next call.
                isApplyingActiveSettings = false;
            }
        }

        private void settings_SettingsChanged(object sender, SettingsEventArgs e)
        {
            //Updating the settings can lead to recursive call into this settings_SettingsChanged - we therefore use the ignoreSettingsChangedEvents flag to avoid that
            //If there is already pending settings that haven't been applied yet (due to error in ApplyActiveSettings or unavailability of hardware) - then it should first be ensured that
            //they are properly applied before applying the most recent settings changed.
            if (ignoreSettingsChangedEvents || (applyActiveSettingsPending && !isApplyingActiveSettings)) //This can happen on retry.
            {
                return;
            }
            try
            {
                OnSettingsChanged(e.SettingsEvents);
                // Pending is cleared only after OnSettingsChanged returns normally. Any exception
                // leaves it set so the timer retries.
                applyActiveSettingsPending = false;

                // Settings changed, so the cached definition, which was built in the context of
                // the old settings, is dropped.
                ResetDefinition();
                supressSettingsChangedErrorEvents = false;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                //Do not rethrow the exception OnSettingsChanged since this can lead to harzardous situation in the application if a plugin misbehaves
                applyActiveSettingsPending = true;
                // The suppression flag is set only once per failure run. It is reset by a later
                // success and by Start.
                if (!supressSettingsChangedErrorEvents)
                {
                    supressSettingsChangedErrorEvents = true;
                    OnHardwareDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.HardwareSettingsChangedErrorEventID, false, e));
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles OnSettingsChanged events. 
        /// An exception thrown from this marks the settings as pending, so that they are applied again later.
        /// </summary>
        /// <param name="events">An array of setting changed events.</param>
        protected virtual void OnSettingsChanged(SettingChangedEventData[] events)
        {

        }
        /// <summary>
        /// Settings for the hardware driver.
        /// </summary>
        protected DriverSettings Settings { get; private set; }

        /// <summary>
        /// Settings for event configuration.
        /// </summary>
        protected DriverSettings EventSettings { get; private set; }

        /// <summary>
        /// Main definition of hardware and devices
        /// </summary>
        public MainDefinition Definition
        {
            get
            {
                // Built lazily and cached. The hardware settings come first, followed by each
                // device's settings in deviceList order. ResetDefinition clears the cache when
                // settings change.
                if (definition == null)
                {
                    var mainDefinition = definitionXml;
                    var settingsXmls = new List<string>();
                    settingsXmls.Add(SettingsAsXml);
                    // Devices added later are not part of a definition already cached. The cache
                    // is rebuilt only after ResetDefinition.
                    foreach (IDriverDevice device in deviceList)
                    {
                        settingsXmls.Add(device.SettingsAsXml);
                    }
                    //definitionXml - but this time within the context of the settings
                    definition = MainDefinition.LoadXml(mainDefinition, settingsXmls);
                }
                return definition;
            }
        }

        /// <summary>
        /// Definition exposed as Xml
        /// </summary>
        public string DefinitionAsXml
        {
            get
            {
                return Definition.SaveAsXml();
            }
        }

        /// <summary>
        /// In case the definition has been needed (by e.g. accessing the Definition property) this
        /// will newly be true - for debugging purposes one could argue that this returns IsDefinitionCalculated.
        /// </summary>
        protected bool IsDefinitionDefined()
        {
            return definition != null;
        }

        #endregion

        #region Device setup

        /// <summary>
        /// Creates a device driver for each device.
        /// All devices existing on the hardware MUST be supported,
        /// e.g. there cannot exist unknown devices.
        /// </summary>
        protected virtual void SetupDevices(IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            //Initialize deviceList - it can contain existing deviceList in case driver data is refreshed on an existing driver.

            foreach (DeviceDefinition deviceDefinition in Definition.HardwareDefinition.DeviceDefinitions)
            {
                // Device definitions with no implementation element produce no device driver.
                if (deviceDefinition.Base.implementation != null)
                {
                    var assemblyClassName = deviceDefinition.Base.implementation.assemblyclassname;
                    var assemblyFileName = deviceDefinition.Base.implementation.assemblyfilename;
                    var tag = deviceDefinition.Base.implementation.tag;
                    //Ignore devices with empty implmentation element
                    if (assemblyClassName != null && assemblyClassName.Length > 0)
                    {
                        if (assemblyFileName == null || assemblyFileName.Length == 0)
                        {
                            // With no assembly file given, the device class is loaded from the
                            // same assembly as the concrete hardware driver type.
                            assemblyFileName = Assembly.GetAssembly(GetType()).Location;
                        }
                        else
                        {
                            //If assemblyFileName is defined it's relative to hardware.xml (instead of the location of the hardware driver) : 
                            if (!Path.IsPathRooted(assemblyFileName))
                                assemblyFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location), assemblyFileName);
                        }

                        Guid deviceId;
                        string settingsXml;
                        // If several setup entries share a Hwid, the first one is used.
                        if (deviceSetupInfoCollection != null && deviceSetupInfoCollection.Any(d => d.Hwid == deviceDefinition.Hwid))
                        {
                            //The device exists on the hardware - so the driver data info has been discovered and setup previously (Load has been called)
                            //fetch settings that have beed stored on the server and pass these to the class that will create an instance of the device driver.
                            //We store settings and device ids in driver data XML in the database, so that we can restore the entire state 
                            var deviceSetupInfo = deviceSetupInfoCollection.First(d => d.Hwid == deviceDefinition.Hwid);
                            deviceId = deviceSetupInfo.DeviceId;
                            settingsXml = deviceSetupInfo.SettingsXml;
                        }
                        else
                        {
                            //The device is new - the driver data hasn't been setup - should only happen during SetupNewDriver (and not Load)
                            //In this case generate and assign new device id and ask the definition to honor all default settings (via the utilitymethod InitializeSettings) so that we can pass
                            //these along to the class that will create an instance of the device driver.
                            var settings = new DriverSettings();
                            DefinitionUtility.InitializeSettings(Definition, deviceDefinition.Capabilities, settings);
                            if (deviceDefinition.PtzSettings != null)
                            {
                                DefinitionUtility.InitializeSettings(Definition, deviceDefinition.PtzSettings.Capabilities, settings);
                            }
                            foreach (StreamDefinition streamDefinition in deviceDefinition.Streams)
                            {
                                DefinitionUtility.InitializeSettings(Definition, streamDefinition.Capabilities, settings);
                            }
                            foreach (MetadataItemDefinition metadataItemDefinition in deviceDefinition.MetadataItems)
                            {
                                DefinitionUtility.InitializeSettings(Definition, metadataItemDefinition.Capabilities, settings);
                            }
                            // New devices get a fresh random id. A later Load must pass it back in
                            // deviceSetupInfoCollection to keep the same device identity.
                            deviceId = Guid.NewGuid();
                            settingsXml = settings.SaveAsXml();
                        }
                        // The device class must have a public instance constructor taking, in this
                        // order, the device id, this hardware driver, the device definition, the
                        // settings XML and the tag. The class name lookup ignores case because of
                        // the true argument.
                        IDriverDevice device = Activator.CreateInstanceFrom(assemblyFileName, assemblyClassName, true, BindingFlags.Instance | BindingFlags.Public, null,
                            new object[] { deviceId, this, deviceDefinition, settingsXml, tag }, null, null).Unwrap() as IDriverDevice;
                        // Devices created after MetaDataLookup was set still receive the current
                        // lookup.
                        device.MetaDataLookup = metadatalookup;
                        deviceList.Add(device);
                    }
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Event for complunicating errors and warnings from the driver
        /// e.g. a webcam driver could expose events
        /// </summary>
        public event EventHandler<DriverEventArgs> HardwareDriverEvent;
        /// <summary>
        /// To be called by subclasses when new events has to be communicated to subscribers
        /// </summary>
        protected virtual void OnHardwareDriverEvent(object sender, DriverEventArgs e)
        {
            // The handler is read once by the null-conditional, so an unsubscribe between the
            // check and the call cannot cause a null reference.
            HardwareDriverEvent?.Invoke(sender, e);
        }
        #endregion

        #region IDriver Members
        /// <summary>
        /// Hardware ID
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// All devices that belongs to the hardware, gets created by a call to SetupDevices().
        /// </summary>
        public IDriverDevice[] Devices
        {
            // Returns a copy, so callers that change the array do not change deviceList.
            get { return deviceList.ToArray(); }
        }

        /// <summary>
        /// Retrieves a device by its ID.
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <returns>If found, it's returned; otherwise null</returns>
        public virtual IDriverDevice GetDevice(Guid deviceId)
        {
            foreach (IDriverDevice device in deviceList)
            {
                if (device.Id == deviceId)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves a device by its hardware ID
        /// </summary>
        /// <param name="deviceHwid">Device hardware ID</param>
        /// <returns>If found, it's returned; otherwise null</returns>
        public virtual IDriverDevice GetDeviceByHwid(DeviceHwid deviceHwid)
        {
            if (deviceHwid == null)
                throw new ArgumentNullException("deviceHwid");
            foreach (IDriverDevice device in deviceList)
            {
                // Matches on the hardware id text with ordinal, case-sensitive string equality.
                // The first match wins.
                if (device.Hwid.Text == deviceHwid.Text)
                {
                    return device;
                }
               
            }
            return null;
        }

        /// <summary>
        /// Used to fetch all devices of a specific type - e.g. all cameras - 
        /// </summary>
        /// <param name="deviceType">Prefix of the type of the devices to return - e.g. Camera</param>
        /// <returns></returns>
        public IDriverDevice[] GetDevicesByType(string deviceType)
        {
            List<IDriverDevice> devices = new List<IDriverDevice>();
            foreach (var device in deviceList)
            {
                // Uses exact, case-sensitive string equality on DeviceType.
                if (device.DeviceType == deviceType)
                {
                    devices.Add(device);
                }
            }
            return devices.ToArray();
        }

        /// <summary>
        /// Address to use when communicating with hardware - access is read-only for performance sake (don't clone object stored in memory)
        /// </summary>
        public Uri Uri { get; private set; }
        /// <summary>
        /// Username to use when communicating with hardware.
        /// </summary>
        public string UserName { get; private set; }
        /// <summary>
        /// Password to use when communicating with hardware.
        /// </summary>
        public string Password { get; private set; }
        /// <summary>
        /// Gets the name of the driver proxy as specified by the user in initial setup.
        /// </summary>
        public string DriverProxyName { get; private set; }
        /// <summary>
        /// Custom driver data configured by the user.
        /// </summary>
        public string CustomDriverData { get; private set; }
        /// <summary>
        /// Specifies if this driver instance is a transient driver instance.
        /// This is the case if created by SetupNewTransientDriver - as in this situation no driver will be created - only a driver proxy to provide the ability to discover. 
        /// </summary>
        public bool IsTransient { get; private set; }

        /// <summary>
        /// Specifies the id of the product this driver represents - a kind of driver family identifier.
        /// </summary>
        public string ProductId { get; private set; }

        /// <summary>
        /// Update the credentials used to communicate with the hardware.
        /// Driver-instance must be stopped while this command is called.
        /// An NotLicensedException or LicenseNotActivatedException will be thrown
        /// if the new credentials does not
        /// match the settings defined on the hardware.
        /// </summary>
        /// <param name="userName">User name to be used for hardware authentication</param>
        /// <param name="password">Password to be used for hardware authentication</param>
        public virtual void SetCredentials(string userName, string password)
        {
            // Credentials can change only while stopped. Within this class, Load and
            // InitializeNewDriver also set them.
            if (driverState == InternalState.Started)
            {
                throw new InvalidOperationException(
                    "Cannot set change hardware credentials when hardware is started.");
            }
            UserName = userName;
            Password = password;
        }

        /// <summary>
        /// Update the address used to communicate with the hardware.
        /// Driver-instance must be stopped while this command is called.
        /// An NotLicensedException or LicenseNotActivatedException will be thrown
        /// if the new address does not
        /// match the settings defined on the hardware.
        /// </summary>
        /// <param name="uri">Address, as supplied by integration software</param>
        public virtual void SetAddress(Uri uri)
        {
            if (driverState == InternalState.Started)
            {
                throw new InvalidOperationException(
                    "Cannot set hardware address when hardware is started.");
            }
            // No null check here, unlike Load. A null address leaves the log prefix empty.
            Uri = uri;
        }

        /// <summary>
        /// Settings for the hardware driver as xml - reflecting all its settings including initial settings passed to Load and updates from UpdateSettings
        /// </summary>
        public void UpdateSettings(string settingsXml)
        {
            // While updates are disabled, the incoming XML is dropped entirely and not stored for
            // later.
            if (!SettingsUpdatesEnabled)
                return;

            lock (updateSettingsSync)
            {
                // Replaces all stored values under the same lock the retry timer uses, so a retry
                // cannot apply half-loaded settings.
                Settings.LoadXml(settingsXml, SettingsLoadMethod.OverwriteAll);

                //Simulate a driver restart to ensure that the HardwareDriver.ApplyAllHardwareAndDeviceSettings
                //has applied all settings correctly
                if (applyActiveSettingsPending)
                {
                    EnsureApplyActiveSettingsTimerActivated();
                }
            }
        }

        /// <summary>
        /// Configuration of the hardware driver as xml.
        /// </summary>
        public string SettingsAsXml
        {
            get
            {
                return Settings.SaveAsXml();
            }
        }

        /// <summary>
        /// Start driver - will start devices and open any connections
        /// </summary>
        public virtual void Start()
        {
            // Set before taking the lock, so a timer tick that runs during Start already sees the
            // driver as started.
            driverState = InternalState.Started;
            // Each start reports the first settings failure again.
            supressSettingsChangedErrorEvents = false;
            lock (updateSettingsSync)
            {
                // Replays all current settings through the settings-changed handler. If that
                // fails, the pending flag arms the retry timer below.
                ApplyActiveSettings();
                if (applyActiveSettingsPending)
                {
                    EnsureApplyActiveSettingsTimerActivated();
                }
            }
        }

        /// <summary>
        /// Stop driver - will stop devices and close connections
        /// </summary>
        public virtual void Stop()
        {
            // Set first, so a timer callback that runs from now on returns without applying
            // anything.
            driverState = InternalState.Stopped;
            lock (updateSettingsSync)
            {
                // Disarms the one-shot timer. A callback already running finishes under
                // updateSettingsSync before this block can enter.
                ApplySettingsTimer.Change(Timeout.Infinite, Timeout.Infinite);
                applySettingsTimerActive = false;
                // Pending work is dropped on stop, because Start replays all settings anyway.
                applyActiveSettingsPending = false;
                applyEventConfigurationSettingsPending = false;
            }
        }

        /// <summary>
        /// EventConfiguration settings for the hardware driver as xml - reflecting all its settings - including initialsettings
        /// </summary>
        public string EventConfigurationSettingsAsXml
        {
            get
            {
                return EventSettings.SaveAsXml();
            }
        }

        /// <summary>
        /// Failing means that the configuration couldn't be handled and the current configuration is unchanged.
        /// </summary>
        /// <param name="xml">As exposed by EventConfigurationSettingsAsXml</param>
        /// <returns></returns>
        public bool ApplyEventConfigurationSettings(string xml)
        {
            lock (updateSettingsSync)
            {
                // Clear followed by Merge replaces the event settings with exactly the given XML.
                EventSettings.Clear();
                EventSettings.LoadXml(xml, SettingsLoadMethod.Merge);

                if (!ApplyActiveEventConfigurationSettings())
                {
                    //Unable to apply settings retry later and simulate a driver restart if ApplyActiveEventConfigurationSettings returns false
                    EnsureApplyActiveSettingsTimerActivated();
                }

                // Returns true even when applying failed. The failure is kept as pending and
                // retried on the timer.
                return true; //Always indicate that applying the settings were made.
            }
        }

        /// <summary>
        /// Allows the driver to translate metadata keys from stored XEProtocol events to more user friendly name.
        /// </summary>
        public IDeviceMetaDataLookup MetaDataLookup
        {
            [DebuggerStepThrough]
            get
            {
                return metadatalookup;
            }
            set
            {
                metadatalookup = value;
                // Goes through Devices, which is a copy, so the loop is not affected if deviceList
                // changes during it.
                foreach (var device in Devices)
                {
                    device.MetaDataLookup = metadatalookup;
                }
            }
        }

        /// <summary>
        /// Allows a driver to be called back by an driver data manager/proxy instance for maintance of driver associated to the driver proxy.
        /// </summary>
        public IDriverProxyInstanceManager DriverProxyInstanceManager { get; set; }
        #endregion

        #region Setup methods
        /// <summary>
        /// This method forces driver to allow automatic update of the underlying settings. Normally this  is the
        /// case, but after executing DisableSettingsUpdates() call, automatic updates are disabled.
        /// Test environment is primary use case, when hardware is not present and updating settings causes exceptions.
        /// </summary>
        public virtual void EnableSettingsUpdates()
        {
            SettingsUpdatesEnabled = true;
        }

        /// <summary>
        /// This method forces driver to ignore automatic updates to settings until next start. Test environment is
        /// primary use case, when hardware is not present and updating settings causes exceptions.
        /// </summary>
        public virtual void DisableSettingsUpdates()
        {
            // Only blocks UpdateSettings. ApplyActiveSettings, Start and event configuration
            // updates still run.
            SettingsUpdatesEnabled = false;
        }

        /// <summary>
        /// Update/change a password on the hardware.
        /// Failing means that the new password wasn't acceptable.
        /// </summary>
        /// <param name="newPassword">New password to replace the old one.</param>
        /// <param name="targetUserName">The user account for which the password must be changed.</param>
        public virtual void ChangePasswordOnSpecificUser(string newPassword, string targetUserName)
        {
            throw new NotSupportedException("The base hardware driver does not support password change.");
        }

        /// <summary>
        /// Create administrative user on the hardware.
        /// If failing new operator will not be usefull on the hardware.
        /// </summary>
        /// <param name="newUserName">New user name to be create.</param>
        /// <param name="newPassword">New password for the new user to be created.</param>
        /// <param name="newUserLevel">New user level for the new user to be created.</param>
        public virtual void CreateUser(string newUserName, string newPassword, HardwareUserLevel newUserLevel)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support creating a hardware user.");
        }

        /// <summary>
        /// Delete user on the hardware.
        /// If failing user have not been deleted on the hardware.
        /// </summary>
        /// <param name="deleteUserName">User name to be delete.</param>
        public virtual void DeleteUser(string deleteUserName)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support deleting a hardware user.");
        }

        /// <summary>
        /// Retrieves user list on the hardware.
        /// Information about all users on the hadware.
        /// </summary>
        /// <returns>Return the userlist as xml.</returns>
        public virtual string GetUserList()
        {
            throw new NotSupportedException(
                "The base hardware driver does not support retrieving a user list.");
        }

        /// <summary>
        /// Retrieves the network configuration.
        /// </summary>
        /// <returns>Return the network configuration as xml.</returns>
        public virtual string GetNetworkConfiguration()
        {
            throw new NotSupportedException(
                "The base hardware driver does not support retrieving a user list.");
        }

        /// <summary>
        /// Sets the network configuration.
        /// </summary>
        public virtual void SetNetworkConfiguration(string newIPAddress, string newMask, string newGateway)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support retrieving a user list.");
        }

        /// <summary>
        /// Setup the operational state. Changes unsecure IP address to secure address.
        /// If failing hardware is not secure.
        /// </summary>
        /// <param name="newUserName">New user name to be create for the operating system.</param>
        /// <param name="newPassword">New password for the new user to be created for the operating system.</param>
        /// <param name="securePort">Secure port to use (optional).</param>
        public virtual void SetupOperationalState(string newUserName, string newPassword, int? securePort)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support setting up the operational state.");
        }

        /// <summary>
        /// Used by driver to setup and initiate upgrade of hardware with firmware in the specified file.
        /// Returns firmware version indicated by file if firmware can be started - otherwise returns <c>null</c>.
        /// </summary>
        /// <param name="firmwareFileName">Name of the firmware file - must be fetched with DriverData.GetFirmwareFileStream()</param>
        /// <returns>New firmware version or null.</returns>
        /// <exception cref="NotSupportedException">In case not supported by driver.</exception>
        /// <exception cref="InvalidOperationException">In case the firmware file contains an unknown format.</exception>
        /// <exception cref="AppropriateHardwareNotFoundException">If the file is for unsupported hardware type.</exception>
        public virtual string StartFirmwareUpgrade(string firmwareFileName)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support starting a firmware upgrade operation.");
        }

        /// <summary>
        /// Gets the status of a firmware upgrade. This method will be called periodically after StartFirmwareUpgrade
        /// has been called to check upon the ongoing firmware upgrade process.
        /// </summary>
        /// <param name="sessionId">The id of the firmware upgrade operation.</param>
        /// <returns>A <see cref="FirmwareUpgradeStatus"/> value indicating the current status of the firmware upgrade operation.</returns>
        /// <exception cref="NotSupportedException"></exception>
        public virtual FirmwareUpgradeStatus GetFirmwareUpgradeStatus(string sessionId)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support getting the status of a firmware upgrade operation.");
        }

        /// <summary>
        /// Used for checking in Management Client that the external recorder shown in the management tree has a running hardware platform driver.
        /// Driver checks for matching external recorder in own list of external recorders and verifies that it's connected to the machine running
        /// the driver and it's device pack matches the driver version. Returns true if a matching external recorder was found and the recorder was connected
        /// and running a correct device pack.
        /// </summary>
        /// <param name="externalRecorderAddress">External recorder address to check against</param>
        /// <returns>True or false</returns>
        /// <exception cref="NotSupportedException"></exception>
        public virtual bool CheckExternalRecorderRegistration(string externalRecorderAddress)
        {
            throw new NotSupportedException(
                "The base hardware driver does not support checking connection of external recorders.");
        }
        #endregion

        #region Internal methods

        private bool ApplyActiveEventConfigurationSettings()
        {
            // Re-entrant with callers that already hold updateSettingsSync, such as the timer
            // callback and ApplyEventConfigurationSettings.
            lock (updateSettingsSync)
            {
                bool success = false;
                try
                {
                    success = OnEventConfigurationSettingsUpdated();
                    //For failure we should retry later
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (NotSupportedException)
                {
                    // NotSupportedException reaches the caller. Any other exception counts as a
                    // failure to retry.
                    throw;
                }
                catch
                {
                    // ignored
                }
                // The pending flag mirrors the last outcome, so a success clears any earlier
                // failure.
                applyEventConfigurationSettingsPending = !success;
                if (!success)
                {
                    EnsureApplyActiveSettingsTimerActivated();
                }
                return success;
            }
        }

        /// <summary>
        /// Updates driver internal settings with the new settings while avoiding endless recursion.
        /// This is particular useful when hardware initiates changes on its own and the driver needs to reflect the
        /// changes in its settings - use UpdateInternalSettings to reflect the changes the driver-internal settings
        /// </summary>
        /// <param name="settings">Provides the settings that needs to be updated on internal settings</param>
        protected void UpdateInternalSettings(DriverSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            try
            {
                // While set, settings_SettingsChanged returns at once. The values copied below are
                // treated as coming from the hardware and are not applied back to it.
                ignoreSettingsChangedEvents = true;

                var sections = settings.AllEntries.GroupBy(s => s.Section);
                foreach (var section in sections)
                {
                    var hwid = Hwid.ParseHwid(section.Key);
                    // Only hardware and hardware PTZ sections are copied. Entries for device
                    // sections are ignored here.
                    if ((hwid is HardwareHwid) || (hwid is HardwarePtzHwid))
                    {
                        foreach (var sectionEntry in section)
                        {
                            Settings.CreateOrUpdate(sectionEntry.Section, sectionEntry.Name, sectionEntry.Value, sectionEntry.TypeId);
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally, so an exception while copying does not leave change handling
                // turned off for good.
                ignoreSettingsChangedEvents = false;
            }
        }

        #region Experimental feature - driver callable explicit settings activation/initialize

        /// <summary>
        /// Returns indication that the driver is capable of handling InitializeHardwareAndDeviceSettings - in case this function returns false no settings will be supplied to the driver.
        /// </summary>
        public virtual bool InitializeHardwareAndDeviceSettingsSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The driver will call this function when it finds it opportune for importing hardware and device settings.
        /// </summary>
        /// <param name="settingsXml">Xml in the format defined by the Settings property of HardwareDriverBase.</param>
        public virtual bool InitializeHardwareAndDeviceSettings(string settingsXml)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called on timer basis for importing event configuration settings.
        /// </summary>
        protected virtual bool OnEventConfigurationSettingsUpdated()
        {
            // Default reports success, so without an override event settings never stay pending.
            return true;
        }
        #endregion
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposable dispose implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed after explicit disposal, so Dispose(false) does not run
            // a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposable dispose pattern implementation.
        /// If disposing then only clean up managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free other state (managed objects).

                lock (applySettingsTimerSync)
                {
                    if (applySettingsTimer != null)
                    {
                        applySettingsTimer.Dispose();
                        applySettingsTimer = null;
                    }
                }

                // Devices is iterated as a copy, and deviceList itself is not cleared.
                foreach (var device in Devices)
                {
                    device.Dispose();
                }
            }
        }
        #endregion

        #region Private/protected utility methods

        /// <summary>
        /// Log text
        /// </summary>
        /// <param name="entry">Text to log</param>
        /// <param name="args">Text formatting arguments</param>
        protected void LogDebug(string entry, params object[] args)
        {
            // The message is formatted only when debug logging is enabled.
            if (Log.IsDebugEnabled)
            {
                // Args are formatted with the invariant culture. An entry with braces and no args
                // still goes through string.Format, so literal braces must be doubled.
                LogDebug(string.Format(CultureInfo.InvariantCulture, entry, args));
            }
        }
        private void LogDebug(string entry)
        {
            if (Log.IsDebugEnabled)
            {
                // Every entry is prefixed with the hardware id and address. A null Uri logs as an
                // empty string instead of failing.
                Log.LogDebug(logFormat, Id, Uri != null ? Uri.ToString() : string.Empty, entry);
            }
        }

        /// <summary>
        /// Log text
        /// </summary>
        /// <param name="entry">Text to log</param>
        /// <param name="args">Text formatting arguments</param>
        protected void LogError(string entry, params object[] args)
        {
            // Formatting happens before the message is logged. A format string whose placeholders
            // exceed args throws FormatException here.
            LogError(string.Format(CultureInfo.InvariantCulture, entry, args));
        }
        private void LogError(string entry)
        {
            Log.LogError(logFormat, Id, Uri != null ? Uri.ToString() : string.Empty, entry);
        }

        /// <summary>
        /// Log text
        /// </summary>
        /// <param name="entry">Text to log</param>
        /// <param name="args">Text formatting arguments</param>
        protected void LogWarning(string entry, params object[] args)
        {
            LogWarning(string.Format(CultureInfo.InvariantCulture, entry, args));
        }
        private void LogWarning(string entry)
        {
            Log.LogWarning(logFormat, Id, Uri != null ? Uri.ToString() : string.Empty, entry);
        }

        /// <summary>
        /// Log text
        /// </summary>
        /// <param name="entry">Text to log</param>
        /// <param name="args">Text formatting arguments</param>
        protected void LogInfo(string entry, params object[] args)
        {
            LogInfo(string.Format(CultureInfo.InvariantCulture, entry, args));
        }
        private void LogInfo(string entry)
        {
            Log.LogInfo(logFormat, Id, Uri != null ? Uri.ToString() : string.Empty, entry);
        }

        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="exception">Exception to log</param>
        protected void LogException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }
            LogError("Exception: " + Environment.NewLine + exception);
        }

        /// <summary>
        /// Log exception with comment
        /// </summary>
        /// <param name="comment">Comment to add before exception</param>
        /// <param name="exception">Exception to log</param>
        protected void LogException(string comment, Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }
            LogError(comment + ", exception: " + Environment.NewLine + exception);
        }


        /// <summary>
        /// Placeholders are filled in this order: hardware id, address, message.
        /// </summary>
        private const string logFormat = "{0}  {1}  {2}";

        private static VideoOS.Diagnostics.Logging.ILog log;
        private static VideoOS.Diagnostics.Logging.ILog Log
        {
            get
            {
                if (log == null)
                {
                    // Double-checked lazy creation shared by all instances. The start banner is
                    // written once per process, when the logger is first created.
                    lock (typeof(HardwareDriverBase))
                    {
                        if (log == null)
                        {
                            log = VideoOS.Diagnostics.Logging.LogManager.GetLogger("HardwareDriver");
                            log.LogInfo("******************************* Starting logger *******************************");
                        }
                    }
                }
                return log;
            }
        }

        #endregion
    }

    /// <summary>
    /// A simplified sequence number generator, following the rules of the DF sequence numbers.
    /// </summary>
    public sealed class SequenceNumberGenerator
    {
        private UInt32 currentSequenceNumber;

        /// <summary>
        /// Creates a new, uninitialized, sequence number generator.
        /// </summary>
        public SequenceNumberGenerator() { }

        /// <summary>
        /// Gets or sets the current sequence number. Use the Increment() method to update the sequence number.
        /// </summary>
        public UInt32 CurrentSequenceNumber
        {
            get
            {
                return currentSequenceNumber;
            }
            set
            {
                currentSequenceNumber = value;
            }
        }

        /// <summary>
        /// Increment the sequence number.
        /// </summary>
        /// <returns>The new sequence number</returns>
        public UInt32 Increment()
        {
            // Wraps before incrementing, so the value after UInt32.MaxValue is 1, not 0. Example:
            // 4294967295 becomes 0 here and 1 after the increment. A fresh generator starts at 0,
            // so Increment never returns 0.
            if (currentSequenceNumber == UInt32.MaxValue)
                currentSequenceNumber = default(UInt32);
            // Pre-increment returns the updated value. The first call on a fresh generator returns
            // 1.
            return ++currentSequenceNumber;
        }
    }
}
