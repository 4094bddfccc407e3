using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Driver adapter for the old native driver .
    /// Publicly exposed as a driver.
    /// </summary>
    [InteropHardwareDriver]
    public class InteropHardwareDriver : HardwareDriverBase, IEventDataProcessor, IDriverProxy, IDriverProxyInfo
    {
        private delegate bool InteropSettingsCallDelegate(string input, out string error);

        private InteropLogger logger;
        private InteropDevice interopDevice;

        internal InteropLogger Logger
        {
            get { return logger; }
        }

        internal object CrossDeviceOutputLock
        {
            get
            {
                return crossDeviceOutputLock;
            }
        }

        internal InteropDevice InteropDevice
        {
            get
            {
                if (interopDevice == null)
                {
                    // Reads the implementation tag from the current Definition, which is only
                    // available after Load or setup has set it. Accessing the property before that
                    // point fails.
                    string implementationTag = Definition.HardwareDefinition.Base.implementation.tag;
                    // Lazily created on first access with driver FTP port 21, whereas both setup
                    // paths create it with port 0. A driver that was only loaded, and never set up
                    // in this instance, therefore gets port 21.
                    InitInteropDevice(implementationTag, Uri, UserName, Password, DriverProxyName, CustomDriverData, 21, Definition);
                }
                // Can return null if InitInteropDevice threw before assigning the field. In that
                // case the exception propagates and the next access tries the initialization
                // again.
                return interopDevice;
            }
        }

        public override string HardwareInformation
        {
            get
            {
                var logFunctionCall = new InteropFunctionLogger("GetInfo", logger, xw => { });

                try
                {
                    // Calling DRARIVELVideoDriverInterop.dll functions
                    string mac;
                    string productid;
                    var success = InteropDevice.GetInfo(out mac, out productid);
                    logFunctionCall.WriteTraceLog(xw =>
                    {
                        xw.WriteElementString("returnValue", success.ToString());
                        if (success)
                        {
                            xw.WriteElementString("mac", mac);
                            xw.WriteElementString("productId", productid);
                        }
                    });
                    if (!success)
                    {
                        // An empty string, rather than an exception, signals that the hardware
                        // information could not be read.
                        return string.Empty;
                    }

                    // Success is trusted to mean mac is non-null. The value is upper-cased so that
                    // it matches the MAC form produced by CheckMacAddressAndEnsureUppercase.
                    return mac.ToUpperInvariant();
                }
                catch (DriverProxyServerUnavailableException ex)
                {
                    logFunctionCall.WriteTraceLog(ex);

                    // The proxy-unavailable event is raised and the getter still returns empty, so
                    // callers never see this exception.
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                    return string.Empty;
                }
            }
        }

        internal bool IsSetXmlEnabled
        {
            get
            {
                // Every read is logged, so polling this property writes a trace entry each time.
                logger.WritePropertyAccess("IsSetXmlEnabled", isSetXmlEnabled.ToString());
                return isSetXmlEnabled;
            }
            private set { isSetXmlEnabled = value; }
        }

        private string DriverProxyInstanceName { get; set; }

        private bool ProxyDistributionActive { get; set; }

        /// <summary>
        /// Gets whether the hardware driver can be set up without using it transiently.
        /// </summary>
        public override bool SupportsTransientSetup { get { return true; } }

        /// <summary>
        /// Setup of a driver that is being activated.
        /// May retrieve xml from hardware and modify the definition.
        /// The important thing is that the driver must not retain any resources
        /// or remember the setup as a limitation during this setup.
        /// </summary>
        /// <param name="activationDefinitionXml">A copy of the original definition from the generic driver class as a string. Sometimes used as a template for the new definitionXml.</param>
        /// <param name="uri">The Uri to where the hardware is.</param>
        /// <param name="userName">The current driver's user name for accessing the hardware.</param>
        /// <param name="password">The current driver's password for accessing the hardware.</param>
        /// <param name="driverProxyName">The name of the driver proxy the activated driver should use.</param>
        /// <param name="customDriverData">Custom data the driver can use to save information to setup.  Transferred to hardwareDriver.Init</param>
        /// <param name="initialDriverSettings">Initial settings from configuration transfer.</param>
        public override void SetupNewDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            logger = new InteropLogger(string.Format(CultureInfo.InvariantCulture, "{0}_{1}.xml", uri.Host, uri.Port));
            base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);

            MainDefinition md = MainDefinition.LoadXml(activationDefinitionXml);
            // The device must exist before InitializeHardwareAndDeviceSettingsSupported and
            // InternalGetXml run. Port 0 is passed here, while the lazy path uses 21.
            InitInteropDevice(md.HardwareDefinition.Base.implementation.tag, uri, userName, password, driverProxyName, customDriverData, 0, md);

            // Inject initial driver settings.
            try
            {
                // InitializeHardwareAndDeviceSettingsSupported can itself throw
                // DriverProxyUnknownDeviceException, which is why it sits inside this try block.
                if (!string.IsNullOrEmpty(initialDriverSettings) && InitializeHardwareAndDeviceSettingsSupported)
                {
                    InitializeHardwareAndDeviceSettings(initialDriverSettings);
                }
            }
            catch (DriverProxyUnknownDeviceException ex)
            {
                // Add driver specific information
                throw new DriverGetXmlException(
                    string.Format(CultureInfo.InvariantCulture, @"Unable to get xml with current settings for hardware and devices. Uri : {0}; Exception: {1}",
                        uri, "DriverProxyUnknownDeviceException"), ex);
            }

            // Get the XML for the hardware with no pre-filtering
            string xml;
            // Uses the raw interop path with an empty filter. InternalGetXml returns false with
            // xml set to null when the proxy is unavailable, so the message then shows an empty
            // fail xml.
            if (!InternalGetXml("", out xml))
            {
                // Discovery using the proxy service could potentially result in an exception, but "internal" communication
                // is not expected to throw any exceptions here.
                throw new DriverGetXmlException(
                    string.Format(CultureInfo.InvariantCulture, @"Unable to get xml with current settings for hardware and devices. Uri : {0}; Fail xml: {1}",
                        uri, xml));
            }

            // Validate the MAC address of the hardware device and ensure that it's upper case
            xml = DefinitionUtility.CheckMacAddressAndEnsureUppercase(xml);

            // 1. Analyze the xml from initialization.
            // 2. Build a new driver and device definitions
            MainDefinition newDefinition = MainDefinition.LoadXml(xml);

            // At this moment in time the definition only has one "build in" capability "active redirect" which also by tradition is stored in the .Base
            // So we need to move (eventual) confirgured capabilities into the hardware capabilities inside the definition
            newDefinition.HardwareDefinition.Base.InitializeImplementationDetails(md.HardwareDefinition.Base);

            // Special steps. Get product id manually
            base.InitializeNewDriver(newDefinition.SaveAsXml(), newDefinition.HardwareDefinition.ProductId, uri, userName, password, driverProxyName, customDriverData);
        }

        /// <summary>
        /// Setup of the MeltaLio service's representation of a new hardware device.
        /// Allows hardware drivers to accept the initial hardware settings from configuration transfer 
        /// without having to implement/support the XML format the actual hardware expects.
        /// </summary>
        /// <param name="activationDefinitionXml">A copy of the original definition from the generic driver class as a string. Sometimes used as a template for the new definitionXml.</param>
        /// <param name="uri">The Uri to where the hardware is.</param>
        /// <param name="userName">The current driver's user name for accessing the hardware.</param>
        /// <param name="password">The current driver's password for accessing the hardware.</param>
        /// <param name="driverProxyName">The name of the driver proxy the activated driver should use.</param>
        /// <param name="customDriverData">Custom data the driver can use to save information to setup.  Transferred to hardwareDriver.Init</param>
        /// <param name="initialDriverSettings">Initial settings from configuration transfer.</param>
        public override void SetupNewTransientDriver(string activationDefinitionXml, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string initialDriverSettings)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // Same setup as SetupNewDriver, except that the hardware is never queried for its
            // definition. The activation definition is stored unchanged.
            logger = new InteropLogger(string.Format(CultureInfo.InvariantCulture, "{0}_{1}.xml", uri.Host, uri.Port));
            // Calls the base SetupNewDriver rather than a transient variant, so the base sees both
            // setup paths the same way.
            base.SetupNewDriver(activationDefinitionXml, uri, userName, password, driverProxyName, customDriverData, initialDriverSettings);

            MainDefinition md = MainDefinition.LoadXml(activationDefinitionXml);
            InitInteropDevice(md.HardwareDefinition.Base.implementation.tag, uri, userName, password, driverProxyName, customDriverData, 0, md);

            try
            {
                if (!string.IsNullOrEmpty(initialDriverSettings) && InitializeHardwareAndDeviceSettingsSupported)
                {
                    InitializeHardwareAndDeviceSettings(initialDriverSettings);
                }
            }
            catch (DriverProxyUnknownDeviceException ex)
            {
                // Add driver specific information
                throw new DriverGetXmlException(
                    string.Format(CultureInfo.InvariantCulture, @"Unable to get xml with current settings for hardware and devices. Uri : {0}; Exception: {1}",
                        uri, "DriverProxyUnknownDeviceException"), ex);
            }

            // ProductId comes from the activation definition, because this path does not read the
            // hardware.
            base.InitializeNewDriver(md.SaveAsXml(), md.HardwareDefinition.ProductId, uri, userName, password, driverProxyName, customDriverData);
        }

        /// <summary>
        /// Called when a hardware driver is being activated (must be implemented in driver)
        /// </summary>
        /// <param name="hardwareId">Guid to identify the hardware</param>
        /// <param name="uri">The Uri to where the hardware is.</param>
        /// <param name="userName">The current driver's user name for accessing the hardware.</param>
        /// <param name="password">The current driver's password for accessing the hardware.</param>
        /// <param name="driverProxyName">The name of the driver proxy the activated driver should use.</param>
        /// <param name="customDriverData">Custom data the driver can use to save information</param>
        /// <param name="productId">ProductId as saved when SetupNewDriver was called</param>
        /// <param name="definitionXml">The definition as delivered by SetupNewDriver</param>
        /// <param name="hardwareSettingsXml">xml containing the hardware settings</param>
        /// <param name="eventSettingsXml">xml containing the event setting (Maybe empty)</param>
        /// <param name="deviceSetupInfoCollection">collection of device info. Used to give some hardware device info.</param>
        public override void Load(Guid hardwareId, Uri uri, string userName, string password, string driverProxyName, string customDriverData, string productId, string definitionXml, string hardwareSettingsXml, string eventSettingsXml, IEnumerable<IDeviceSetupInfo> deviceSetupInfoCollection)
        {
            logger = new InteropLogger(string.Format(CultureInfo.InvariantCulture, "{0}.xml", hardwareId));
            base.Load(hardwareId, uri, userName, password, driverProxyName, customDriverData, productId, definitionXml, hardwareSettingsXml, eventSettingsXml, deviceSetupInfoCollection);
            // The analyzer is created only in Load. InternalSetXmlParams dereferences it, so
            // calling SetXmlParams on a driver that was only set up and never loaded fails.
            _initSettingsanalyzer = new SettingsAnalyzer();
            _initSettingsanalyzer.Initialize(Definition);
        }

        private SettingsAnalyzer _initSettingsanalyzer;

        private void InitInteropDevice(string dllFilename, Uri uri, string userName, string password, string driverProxyName, string customData, int driverFtpPort, MainDefinition activationDefinition)
        {
            // If path is not rooted (i.e. it does not have a drive letter), resolve it relative to the directory that contains the driver assembly.
            if (!Path.IsPathRooted(dllFilename))
            {
                // Relative names are resolved against this assembly's folder, not the process
                // working directory. For example, "Drv.dll" becomes "<assemblyDir>\Drv.dll".
                dllFilename = Path.Combine(Path.GetDirectoryName(
                    System.Reflection.Assembly.GetExecutingAssembly().Location), dllFilename);
            }

            var logFunctionCall = new InteropFunctionLogger("InitInteropDevice", logger, xw =>
            {
                xw.WriteElementString("dllFilename", dllFilename);
                xw.WriteElementString("uri", uri.ToString());
                xw.WriteElementString("userName", userName);
                // The password is always written as empty, so credentials never reach the trace
                // file.
                xw.WriteElementString("password", "");
                xw.WriteElementString("driverProxyName", driverProxyName);
            });

            try
            {
                // Distribution is used only when the definition opts in and a manager is present.
                // Otherwise the proxy name passed in is used unchanged.
                var useProxyDistribution = activationDefinition.Driver.SupportsProxyDistribution && DriverProxyInstanceManager != null;

                // Default value if there is no proxy distribution active
                var newDriverProxyName = driverProxyName;

                //  Check if the driver is using the driver proxy distribution mechanism.
                if (useProxyDistribution)
                {
                    // The PTZ count is passed to the manager, which can weigh it when choosing a
                    // proxy. When called from a setup path, Devices may still be empty, giving a
                    // count of 0.
                    var numberOfPtzDevices = Devices.OfType<InteropPtzCameraDeviceDriver>().Count();

                    // Add the hardwareId to the DriverProxyInstanceManager and receive a new proxy name.
                    newDriverProxyName = DriverProxyInstanceManager.AddHardwareToProxy(Id, numberOfPtzDevices, driverProxyName);
                    // Set before the device is constructed, so that a failure in the constructor
                    // below still triggers removal from the proxy in the catch block.
                    ProxyDistributionActive = true;
                }

                // Records the proxy the hardware actually runs on. ActualProxyName exposes this
                // value.
                DriverProxyInstanceName = newDriverProxyName;
                interopDevice = new InteropDevice(dllFilename, uri.ToString(), userName, password, newDriverProxyName, customData, driverFtpPort);
                logFunctionCall.WriteTraceLog(xw =>
                {
                    xw.WriteElementString("success", "true");
                });
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                if (ProxyDistributionActive)
                {
                    // Removal uses the originally requested proxy name, which is the same key
                    // AddHardwareToProxy was given.
                    DriverProxyInstanceManager?.RemoveHardwareFromProxy(Id, driverProxyName);
                }

                // Converted so that callers only need to handle the unknown-device exception. The
                // proxy-unavailable event has already been raised.
                throw new DriverProxyUnknownDeviceException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called when the credentials should change
        /// Kept for backwards compatibility sake.
        /// From MeltaLio 2017 R3 the format of the credential is rarely in use and set to a fixed
        /// format, containing key information. Aim is to get rid of most usages in the future.
        /// </summary>
        /// <param name="userName">New "user name"</param>
        /// <param name="password">New "password"</param>
        public override void SetCredentials(string userName, string password)
        {
            try
            {
                // The device is updated first. The base stores the new credentials only if that
                // call did not throw.
                InteropDevice.SetCredentials(userName, password);
                base.SetCredentials(userName, password);
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                // When the proxy is unavailable, the change is silently dropped and the base keeps
                // the old credentials.
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());
            }
        }

        /// <summary>
        /// Discover the hardware driver and extract the hardware definition data
        /// This may contain several devices.
        /// </summary>
        /// <returns>Xml where the root element is MetadataHardwareDefinition.xml</returns>
        public override string GetHardwareDefinitionXml()
        {
            string xmlHardware;
            if (!InternalGetXml("", out xmlHardware))
            {
                throw new DriverGetXmlException(
                    string.Format(CultureInfo.InvariantCulture, @"Unable to get xml with current settings for hardware and devices. Fail xml: {0}", xmlHardware));
            }

            // Validate the MAC address of the hardware device and ensure that it's upper case
            xmlHardware = DefinitionUtility.CheckMacAddressAndEnsureUppercase(xmlHardware);

            return xmlHardware;
        }

        #region SetXml handling

        /// <summary>
        /// Adjust value of specific settings on the device
        /// </summary>
        /// <param name="events">data from settings changed event</param>
        protected override void OnSettingsChanged(SettingChangedEventData[] events)
        {
            // While updates are disabled, changes are discarded rather than queued. Only the
            // NotLoaded state below queues them.
            if (!IsSetXmlEnabled)
            {
                return;
            }
            // Before Load completes, changes are buffered and replayed by ApplySavedSettings when
            // updates are enabled.
            if (driverState == InternalState.Stopped)
            {
                SaveSettingsToApplyLater(events);
                return;
            }
            bool resetFeed;
            int resetFeedSleepTime;
            DriverSettings hardwareSettings = InteropUtilities.CreateDriverSettingsFromSettingsChangedEvents(events);
            // Read-only settings are stripped before the count check, so an event list containing
            // only read-only changes does nothing.
            InteropUtilities.RemoveReadOnlySettings(Definition, hardwareSettings);
            InteropUtilities.FindResetFeedRequirements(Definition.HardwareDefinition.Capabilities, hardwareSettings, out resetFeed, out resetFeedSleepTime);
            if (hardwareSettings.Count > 0)
            {
                // Calling DRARIVELVideoDriverInterop.dll functions.
                string xml = hardwareSettings.SaveAsXml();

                bool success = InternalSetXmlParams(xml);
                // The legacy mode forces a feed reset and a sleep of at least 1000 ms. For
                // example, a sleep of 300 becomes 1000, and a sleep of 2500 stays 2500.
                if (InteropUtilities.IsLegacyResetFeedEnabled())
                {
                    resetFeed = true;
                    resetFeedSleepTime = Math.Max(resetFeedSleepTime, 1000);
                }
                // A SetXmlParams failure is reported only when a reset is required. Without a
                // reset, the failure is silently ignored.
                if (resetFeed)
                {
                    // Sleep before reset, if defined.
                    if (resetFeedSleepTime > 0)
                    {
                        WriteSimpleTraceMessage(string.Format(CultureInfo.InvariantCulture, "Start sleeping {0} ms before reset", resetFeedSleepTime));
                        // Blocks the calling thread for the whole delay.
                        System.Threading.Thread.Sleep(resetFeedSleepTime);
                    }
                    // Only media device drivers are reset. Other device kinds are skipped.
                    foreach (IDriverDevice device in Devices)
                    {
                        InteropMediaDeviceDriverBase driver = device as InteropMediaDeviceDriverBase;
                        if (driver != null)
                        {
                            driver.ResetFeed();
                        }
                    }

                    // We have to throw an exception here, when calling SetXmlParams did not succeed. Otherwise the ResetFeed
                    // will not be applied when a video channel setting is changed (like resolution) and the driverOwner is
                    // subscribed to the InternalSettingChanged event.
                    if (!success)
                    {
                        // Allow the client to get a descriptive result when operation failed.
                        throw new DriverSetXmlException("Unable to set hardware settings (SetXmlParams failed)");
                    }
                }
            }
        }

        /// <summary>
        /// EventConfigurationSettingsUpdated
        /// </summary>
        /// <returns>True if sucessful, otherwise false</returns>
        protected override bool OnEventConfigurationSettingsUpdated()
        {
            // Calling DRARIVELVideoDriverInterop.dll functions
            var xml = EventConfigurationSettingsAsXml;
            // Forwards the boolean result. A proxy outage gives false, not an exception.
            return InternalSetXmlEvents(xml);
        }

        /// <summary>
        /// Apply settings for all hardware and devices.
        /// </summary>
        /// <param name="settingsXml">The settings for all hardware and devices, in XML format.</param>
        /// <returns>True if everything said was done, false if anything went wrong.</returns>
        public override bool ApplyAllHardwareAndDeviceSettings(string settingsXml)
        {
            DriverSettings hardwareSettings = new DriverSettings(settingsXml);
            int maxResetFeedSleepTime = 0;
            // Read-only settings are removed for all devices once. The loop then prunes PTZ
            // settings per device definition.
            InteropUtilities.RemoveReadOnlySettings(Definition, hardwareSettings);
            foreach (DeviceDefinition dd in Definition.HardwareDefinition.DeviceDefinitions)
            {
                bool readPtzCoordSystemInfoNeeded;
                InteropUtilities.RemovePztSettings(dd, hardwareSettings, out readPtzCoordSystemInfoNeeded);
                bool resetFeed;
                int resetFeedSleepTime;
                InteropUtilities.FindResetFeedRequirements(dd, hardwareSettings, out resetFeed, out resetFeedSleepTime);
                // Keeps the longest required delay across devices. For example, delays of 200, 0
                // and 800 give a single sleep of 800 ms.
                maxResetFeedSleepTime = Math.Max(maxResetFeedSleepTime, resetFeedSleepTime);
            }
            string xml = hardwareSettings.SaveAsXml();

            // Calling DRARIVELVideoDriverInterop.dll functions.
            var retVal = InternalSetXmlParams(xml);
            if (retVal)
            {
                // Suppresses OnSettingsChanged while internal settings are updated, so values that
                // were just applied are not sent to the hardware again. The finally block restores
                // the previous flag even if an update throws.
                var sav = isSetXmlEnabled;
                try
                {
                    isSetXmlEnabled = false;
                    base.UpdateInternalSettings(hardwareSettings);
                    // Every device must implement IInteropDeviceDriver, otherwise the cast in the
                    // foreach throws.
                    foreach (IInteropDeviceDriver device in Devices)
                    {
                        device.UpdateInternalSettings(hardwareSettings);
                    }
                }
                finally
                {
                    isSetXmlEnabled = sav;
                }
            }
            if (InteropUtilities.IsLegacyResetFeedEnabled())
            {
                maxResetFeedSleepTime = Math.Max(maxResetFeedSleepTime, 1000);
            }
            // The sleep happens even when SetXmlParams failed. The legacy mode guarantees at least
            // 1000 ms.
            if (maxResetFeedSleepTime > 0)
            {
                WriteSimpleTraceMessage(string.Format(CultureInfo.InvariantCulture, "Start sleeping {0} ms during ApplyAllHardwareAndDeviceSettings.", maxResetFeedSleepTime));
                System.Threading.Thread.Sleep(maxResetFeedSleepTime);
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// This method links device capabilities with hardware capabilities
        /// and sets updated device capabilities to device driver and updated
        /// hardware capabilities to hardware driver.
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="propertiesXml">The properties to be saved</param>
        /// <param name="definitionXml">The driver definition that will tell driver which properties to use (the driver does not store this on its own - the driver relies on FV to do that)</param>
        /// <returns>Returns true if SetXmlCache was successful. False if it fails</returns>
        public override bool SetXmlCache(string key, string propertiesXml, string definitionXml)
        {
            string errorXml;
            bool result;

            // Do redaction on sensitive settings, before logging the input.
            string securedPropertiesXml = !string.IsNullOrEmpty(propertiesXml)
                ? SettingsXmlTransformer.Instance.Transform(propertiesXml, _ => string.Empty)
                : propertiesXml;

            #region Log the input
            var logFunctionCall = new InteropFunctionLogger("SetXmlCache", logger, xw =>
            {
                xw.WriteStartElement("key");
                // Written raw, so key and definitionXml must be well-formed XML fragments, or the
                // trace becomes malformed.
                xw.WriteRaw(key);
                xw.WriteEndElement();
                xw.WriteStartElement("propertiesXml");
                xw.WriteRaw(securedPropertiesXml);
                xw.WriteEndElement();
                xw.WriteStartElement("definitionXml");
                xw.WriteRaw(definitionXml);
                xw.WriteEndElement();
            });
            #endregion

            try
            {
                result = InteropDevice.SetXmlCache(key, propertiesXml, definitionXml, out errorXml);
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());
                // A proxy outage reports false instead of throwing. Any other exception is logged
                // and rethrown.
                return false;
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }

            #region Log the return values
            logFunctionCall.WriteTraceLog(xw =>
            {
                xw.WriteElementString("returnValue", result.ToString());
                xw.WriteStartElement("error");
                xw.WriteCData(errorXml);
                xw.WriteEndElement();
            });
            #endregion
            return result;
        }

        /// <summary>
        /// Enable updates to settings. This method is called when the Update Server has started and is ready to handle settings changed events.
        /// </summary>
        public override void EnableSettingsUpdates()
        {
            base.EnableSettingsUpdates();

            // The flag must be enabled before the replay, because OnSettingsChanged returns
            // immediately while it is false.
            IsSetXmlEnabled = true;
            ApplySavedSettings();

            //after startup is complete - also apply saved settings for devices
            foreach (var device in Devices)
            {
                ((IInteropDeviceDriver)device).ApplySavedSettings();
            }
        }

        /// <summary>
        /// Enable updates to settings. This method is called when the Update Server has closed and is not ready to handle settings changed events.
        /// </summary>
        public override void DisableSettingsUpdates()
        {
            base.DisableSettingsUpdates();
            // Later changes are dropped, not buffered, until updates are enabled again.
            IsSetXmlEnabled = false;
        }


        //Private utility method. Used to test connections.
        private bool TestDeviceConnection(string userName, string password)
        {
            string mac;
            string productid;
            // A blank user name falls back to the stored UserName, but the password passed in is
            // still used.
            if (!string.IsNullOrEmpty(userName))
            {
                // Uses the field directly, not the lazy property, so this requires that the device
                // was already created. Success also requires a non-empty MAC.
                if (!interopDevice.GetInfoWithCredentials(userName, password, out mac, out productid) || mac == null ||
                    mac.Length == 0)
                {
                    return false;
                }
            }
            else
            {
                if (!interopDevice.GetInfoWithCredentials(UserName, password, out mac, out productid) || mac == null ||
                    mac.Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        //Private utility method. Used to test if a user already exists.
        private bool UserExists(string userName)
        {
            // The name comparison is ordinal and case-sensitive. GetUserList also throws if the
            // connection test fails.
            return (from user in HardwareUsersXmlParser.ParseXmlToList(GetUserList()) where user.UserName.Equals(userName) select user).Any();
        }

        /// <summary>
        /// Create a new user with a fixed user level.
        /// If there is an exception while creating the user, there can be bits setted
        /// in the error code.
        /// 
        /// Exception possible values:
        /// 
        /// HardwareUserHandlingException:
        /// ErrorCode 0x40000000 = New username too long (6CA827F1)
        /// ErrorCode 0x20000000 = New username too short(6CA827F2)
        /// ErrorCode 0x10000000 = Duplicated/Username clash (6CA827F3) The user already exist in the camera
        /// ErrorCode 0x08000000 = New password too long(6CA827F4)
        /// ErrorCode 0x04000000 = New password too short(6CA827F5)
        /// ErrorCode 0x02000000 = Too many users(6CA827F6) The max number of users is already defined in the camera
        /// ErrorCode 0x01000000 = Unknown error(6CA827F7)
        /// 
        /// HardwareUserHandlingUnsupportedException:
        /// ErrorCode 0x00800000 = Operation unsupported (6CA827F9)
        /// </summary>
        /// <param name="newUserName">New username</param>
        /// <param name="newPassword">New password</param>
        /// <param name="newUserLevel">New user level</param>
        public override void CreateUser(string newUserName, string newPassword, HardwareUserLevel newUserLevel)
        {
            if (string.IsNullOrEmpty(newUserName))
            {
                throw new System.ArgumentNullException("newUserName");
            }
            if (string.IsNullOrEmpty(newPassword))
            {
                throw new ArgumentNullException("newPassword");
            }

            // Connectivity is tested with the stored credentials before trying to create the user.
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareUserHandlingNoAccessException("There is no connection to the hardware");
            }

            // The new user is created using the current credentials. The integer level is passed
            // through without being checked.
            int retVal = InteropDevice.CreateUser(UserName, Password, newUserName, newPassword, (int)newUserLevel);
            var interopResult = (InteropUserHandlingResult)retVal;
            switch (interopResult)
            {
                case InteropUserHandlingResult.UserAccessDenied:
                    throw new HardwareUserHandlingAccessDeniedException(
                        "The driver reported that the user does not have access for the operation.");
                case InteropUserHandlingResult.UsernameTooLong:
                    throw new HardwareUserHandlingUserNameTooLongException("The user name of the new user is too long");
                case InteropUserHandlingResult.UsernameTooShort:
                    throw new HardwareUserHandlingUserNameTooShortException("The user name of the new user is too short");
                case InteropUserHandlingResult.UsernameClash:
                    throw new HardwareUserHandlingUserAlreadyExistsException("The user already exists on the camera");
                case InteropUserHandlingResult.PasswordTooLongError:
                    throw new HardwareUserHandlingPasswordTooLongException("The password for the new user is too long");
                case InteropUserHandlingResult.PasswordTooShortError:
                    throw new HardwareUserHandlingPasswordTooShortException(
                        "The password for the new user does not cover the requirements by the hardware");
                case InteropUserHandlingResult.TooManyUsers:
                    throw new HardwareUserHandlingTooManyUsersException(
                        "The maximum allowed number of users on the device have been reached");
                case InteropUserHandlingResult.UnknownError:
                    throw new HardwareUserHandlingUnknownErrorException(
                        "An unknown error occurred during a user handling operation.");
                case InteropUserHandlingResult.OperationUnsupported:
                    throw new HardwareUserHandlingUnsupportedException(
                        "The driver does not support user handling.");
                default:
                    // Success is trusted only after the user shows up in a fresh user list, which
                    // costs another connection test and list call.
                    if (interopResult != InteropUserHandlingResult.Success)
                    {
                        throw new HardwareUserHandlingUnknownErrorException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "The hardware driver returned an unknown result: {0}.",
                                retVal));
                    }

                    if (UserExists(newUserName) == false)
                    {
                        throw new HardwareUserHandlingUserNotCreatedException(
                            "User not found after 'Create' operation reported successful");
                    }
                    break;
            }
        }

        /// <summary>
        /// Change password for the current user
        /// If there is an exception while changing the password, there can be bits setted
        /// in the error code.
        /// 
        /// Exception possible values:
        /// 
        /// HardwareUserHandlingException:
        /// ErrorCode 0x04000000 = New password too short (6CA827F5)
        /// ErrorCode 0x08000000 = New password too long (6CA827F4)
        /// ErrorCode 0x20000000 = New password not allowed due to invalid character(s) (6CA827F2)
        /// ErrorCode 0x80000000 = Unknown error(6CA827F0)
        /// ErrorCode 0x000000BC = Old Password doesn't match (this flag is unique for password change.)
        /// 
        /// HardwareUserHandlingUnsupportedException:
        /// ErrorCode 0x00800000 = Operation unsupported (6CA827F9)
        /// 
        /// HardwareUserHandlingNoAccessException:
        /// ErrorCode 0x00006CA0 = the driver reported that the network request to the hardware device failed. (5C480000)
        /// 
        /// HardwareUserHandlingException:
        /// ErrorCode 0x40000000 = UserLevel "anonymous" not allowed on this hardware device  (6CA827F1)
        /// ErrorCode 0x02000000 = User name not recognized  (6CA827F6)
        /// ErrorCode 0x01000000 = User locked or user settings fixed by the manufacturer  (6CA827F7)
        /// ErrorCode 0x00800000 = Operation unsupported (6CA827F9)
        /// ErrorCode 0x00100000 = User lacks required permission to perform the operation (6CA827FA)
        /// 
        /// </summary>
        /// <param name="newPassword">New password</param>
        /// <param name="targetUserName">Set to a specific user to change the password for or let it be non-initialized meaning the current user is to be used.</param>
        public override void ChangePasswordOnSpecificUser(string newPassword, string targetUserName)
        {
            // Security check that there is a connection
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareUserHandlingNoAccessException(
                    "There is no connection to the hardware.");
            }

            // It will attempt to call ChangePasswordOnSpecificUser if wished.
            // If the device driver does not support that operation, there is a fallback.
            int retVal = 0;
            // An empty target means the current user. That path uses ChangePassword2, which does
            // not take a target name.
            if (string.IsNullOrEmpty(targetUserName))
            {
                // Uses the field, relying on TestDeviceConnection having already required the
                // device to exist.
                retVal = interopDevice.ChangePassword2(UserName, Password, newPassword);
            }
            else
            {
                retVal = interopDevice.ChangePasswordOnSpecificUser(UserName, Password, targetUserName, newPassword);
            }

            var interopResult = (InteropUserHandlingResult)retVal;
            switch (interopResult)
            {
                case InteropUserHandlingResult.PasswordTooShortError:
                    throw new HardwareUserHandlingPasswordTooShortException(
                        "The driver reported the new password is too short or too weak.");
                case InteropUserHandlingResult.PasswordTooLongError:
                    throw new HardwareUserHandlingPasswordTooLongException(
                        "The driver reported the new password is too long.");
                case InteropUserHandlingResult.PasswordInvalidCharacterError:
                    throw new HardwareUserHandlingInvalidCharacterException(
                        "The driver reported that the new password contains one or more unsupported characters.");
                case InteropUserHandlingResult.OperationUnsupported:
                    throw new HardwareUserHandlingUnsupportedException(
                        "The driver reported that it doesn't support password change.");
                case InteropUserHandlingResult.NetworkError:
                    throw new HardwareUserHandlingNetworkErrorException(
                        "The driver reported that the network request to the hardware device failed.");
                case InteropUserHandlingResult.UserLevelAnonymousNotAllowed:
                    throw new HardwareUserHandlingUserLevelAnonymousNotAllowedException(
                        "The driver reported that user level 'anonymous' is not allowed.");
                case InteropUserHandlingResult.UserNameNotRecognized:
                    throw
                        new HardwareUserHandlingDeleteUserNameNotRecognizedException(
                            "The driver reported that the user name is not recognized.");
                case InteropUserHandlingResult.UserFixed:
                    throw
                        new HardwareUserHandlingUserFixedErrorException(
                            "The driver reported that the password or user level may not be changed.");
                case InteropUserHandlingResult.UserAccessDenied:
                    throw new HardwareUserHandlingAccessDeniedException(
                        "The driver reported that the user does not have access for the operation.");
                default:
                    // Names the account whose new password is verified below, which is the target
                    // if one was given, otherwise the current user.
                    string checkUserName = string.IsNullOrEmpty(targetUserName) ? UserName : targetUserName;

                    if (interopResult == InteropUserHandlingResult.Success)
                    {
                        // should always work with the new password
                        if (TestDeviceConnection(checkUserName, newPassword))
                        {
                            return;
                        }

                        // Extra checking in case the driver fails to report change of password and the hardware device behind it changed the password anyway.
                        // Check persisted credential, if true then the device driver reported wrong, it did chnage the password anyway.
                        // The platform has a credential to attempt forced reconnect, it may work if the device driver and hardware works according to the specification.
                        if (TestDeviceConnection(UserName, Password))
                        {
                            throw new HardwareUserHandlingSubsequentAuthenticationFailedException(
                                "The hardware reported that the credentials change was successful, subsequent authentication using the new credentials failed.");
                        }

                        // Remedy for devices restarts on change of password
                        // Wait 5 seconds and retest the current user
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5.0));
                        if (!TestDeviceConnection(checkUserName, newPassword))
                        {
                            throw new HardwareUserHandlingNoAccessException("There is no connection to the hardware.");
                        }
                        return;
                    }

                    // A non-success code still counts as success if the old credentials stopped
                    // working and the new ones do.
                    if (!TestDeviceConnection(UserName, Password))
                    {
                        // it seems that it worked with the new password for another user
                        if (!TestDeviceConnection(checkUserName, newPassword))
                        {
                            throw new HardwareUserHandlingNoAccessException("There is no connection to the hardware.");
                        }
                        return;
                    }


                    // Reached only while the old credentials still work, meaning the password
                    // really did not change.
                    if (interopResult == InteropUserHandlingResult.UnknownError)
                    {
                        throw new HardwarePasswordChangeException("An unknown error was returned from the hardware.");
                    }

                    throw new HardwareUserHandlingUnknownResultException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "The hardware driver returned an unknown result: {0}.",
                            retVal));
            }
        }

        /// <summary>
        /// Gets a list of users on the hardware device and their user levels.
        /// </summary>
        /// <returns>Xml string for a list of users.</returns>
        /// <exception cref="HardwareUserHandlingNoAccessException">Thrown when there is no connection to the hardware device</exception>
        /// <exception cref="HardwareUserHandlingUnsupportedException">Thrown when driver does not implement this function, or the hardware device does not support user level enquiry</exception>
        /// <exception cref="HardwareUserHandlingUnknownErrorException">Thrown when an unknown error occurred during a user handling operation</exception>
        /// <exception cref="HardwareUserHandlingUnknownResultException">Thrown where driver returns an unknown result</exception>
        public override string GetUserList()
        {
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareUserHandlingNoAccessException(
                    "There is no connection to the hardware.");
            }

            string userList;

            int retVal = interopDevice.GetUserList(UserName, Password, out userList);

            var interopResult = (InteropUserHandlingResult)retVal;
            switch (interopResult)
            {
                case InteropUserHandlingResult.OperationUnsupported:
                    throw new HardwareUserHandlingUnsupportedException(
                        "The driver does not support user handling.");
                case InteropUserHandlingResult.UnknownError:
                    throw new HardwareUserHandlingUnknownErrorException(
                        "A device error occurred during a user handling operation.");
            }

            if (interopResult == InteropUserHandlingResult.Success)
            {
                return userList;
            }

            throw new HardwareUserHandlingUnknownResultException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "The hardware driver returned an unknown result: {0}.",
                    retVal));
        }

        /// <summary>
        /// Delete a user.
        /// If there is an exception while deleting the user, there can be bits set
        /// in the error code.
        /// 
        /// Exception possible values:
        /// 
        /// HardwareUserHandlingUnsupportedException:
        /// ErrorCode 0x00800000 = Operation unsupported (6CA827F9)
        /// 
        /// HardwareUserHandlingException:
        /// ErrorCode 0x40000000 = UserLevel "anonymous" not allowed on this hardware device  (6CA827F1)
        /// ErrorCode 0x02000000 = User name not recognized  (6CA827F6)
        /// ErrorCode 0x01000000 = User locked or user settings fixed by the manufacturer  (6CA827F7)
        /// ErrorCode 0x00800000 = Operation unsupported (6CA827F9)
        /// ErrorCode 0x00100000 = User lacks required permission to perform the operation (6CA827FA)
        /// 
        /// </summary>
        /// <param name="deleteUserName">User name to delete</param>
        public override void DeleteUser(string deleteUserName)
        {
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareUserHandlingNoAccessException(
                    "There is no connection to the hardware.");
            }

            // The connection test runs before the argument check, so a null name on an unreachable
            // device reports no access.
            if (string.IsNullOrEmpty(deleteUserName))
            {
                throw new ArgumentException("The user name to delete is null or empty.", "deleteUserName");
            }

            // The comparison is ordinal and case-sensitive, so a differently cased name for the
            // current user reaches the driver.
            if (deleteUserName == UserName)
            {
                throw new HardwareUserHandlingDeleteCurrentUserNotAllowedException("Current user cannot be deleted.");
            }

            int retVal = interopDevice.DeleteUser(UserName, Password, deleteUserName);

            var interopResult = (InteropUserHandlingResult)retVal;
            switch (interopResult)
            {
                case InteropUserHandlingResult.UserNameNotRecognized:
                    throw new HardwareUserHandlingDeleteUserNameNotRecognizedException(
                        "The driver reported that the user name is not recognized.");
                case InteropUserHandlingResult.UserAccessDenied:
                    throw new HardwareUserHandlingAccessDeniedException(
                        "The driver reported that the user does not have access for the operation.");
                case InteropUserHandlingResult.OperationUnsupported:
                    throw new HardwareUserHandlingUnsupportedException(
                        "The driver does not support user handling.");
                case InteropUserHandlingResult.UserFixed:
                    throw new HardwareUserHandlingUserFixedErrorException(
                        "User is locked by the manufacturer and cannot be edited.");
                case InteropUserHandlingResult.UnknownError:
                    throw new HardwareUserHandlingUnknownErrorException(
                        "An unknown error occurred during a user handling operation.");
                case InteropUserHandlingResult.Success:
                    break;
                default:
                    throw new HardwareUserHandlingUnknownErrorException(
                        "An unknown error occurred during a user handling operation.");
            }
        }

        /// <summary>
        /// Get network configuration from hardware device. Optional, can be safely left unimplemented in hardware driver.
        /// If the exception contains an IpAddress error code, it can be the result of a NAT restriction in the PATSGateway.
        /// By executing the code in the driver on the system where you want to invoke the driver method from, you get a better
        /// chance of getting a correct result from the method.
        /// </summary>
        /// <returns>A string with the format specified in the NetworkConfigurationXmlHelper class.</returns>
        /// <exception cref="HardwareNetworkSettingsManagementNoAccessException">Thrown when there is no connection to the hardware device</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnsupportedException">Thrown when driver does not implement this function, or the hardware device does not support enquiry of network settings</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnknownErrorException">Thrown when an unknown error occured during a network settings management operation</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnknownResultException">Thrown where driver returns an unknown result</exception>
        public override string GetNetworkConfiguration()
        {
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareNetworkSettingsManagementNoAccessException("There is no connection to the hardware.");
            }

            string outputXmlString;
            ThrowNetworkSettingsManagementExceptionIfNeeded(interopDevice.GetNetworkConfiguration(UserName, Password, out outputXmlString));
            return outputXmlString;
        }

        /// <summary>
        /// Set network configuration on hardware device. Optional, can be safely left unimplemented in hardware driver.
        /// If the exception contains an IpAddress error code, it can be the result of a NAT restriction in the PATSGateway.
        /// By executing the code in the driver on the system where you want to invoke the driver method from, you get a better
        /// chance of getting a correct result from the method.
        /// </summary>
        /// <param name="newIPAddress">A string with the new IP address</param>
        /// <param name="newMask">A string with the new network mask</param>
        /// <param name="newGateway">A string with the new gateway</param>
        /// <exception cref="HardwareNetworkSettingsManagementNoAccessException">Thrown when there is no connection to the hardware device</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnsupportedException">Thrown when driver does not implement this function, or the hardware device does not support configuration of network settings</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnknownErrorException">Thrown when an unknown error occured during a network settings management operation</exception>
        /// <exception cref="HardwareNetworkSettingsManagementUnknownResultException">Thrown where driver returns an unknown result</exception>
        public override void SetNetworkConfiguration(string newIPAddress, string newMask, string newGateway)
        {
            if (!TestDeviceConnection(UserName, Password))
            {
                throw new HardwareNetworkSettingsManagementNoAccessException("There is no connection to the hardware.");
            }

            ThrowNetworkSettingsManagementExceptionIfNeeded(interopDevice.SetNetworkConfiguration(UserName, Password, newIPAddress, newMask, newGateway));
        }

        private static void ThrowNetworkSettingsManagementExceptionIfNeeded(int rawResultCode)
        {
            var interopResult = (InteropNetworkSettingsManagementResult)rawResultCode;
            switch (interopResult)
            {
                case InteropNetworkSettingsManagementResult.ErrorDevice:
                    throw new HardwareNetworkSettingsManagementDeviceErrorException(
                        "A device error occurred during a network settings management operation.");
                case InteropNetworkSettingsManagementResult.ErrorUnknown:
                    // ErrorUnknown maps to the device-error exception type, not the unknown-result
                    // type.
                    throw new HardwareNetworkSettingsManagementDeviceErrorException(
                        "An unknown error occurred during a network settings management operation.");
                case InteropNetworkSettingsManagementResult.Unsupported:
                    throw new HardwareNetworkSettingsManagementUnsupportedException(
                        "The driver does not support network settings management.");
                default:
                    if (interopResult != InteropNetworkSettingsManagementResult.Success)
                    {
                        throw new HardwareNetworkSettingsManagementUnknownResultException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "The hardware driver returned an unknown result: {0}.",
                                rawResultCode));
                    }
                    break;
            }
        }

        /// <summary>
        /// Setup (or re-setup) operational state on a device. The method may be safely left unimplemented if the implemented driver does not allow setting up hardware from a factory default state.
        /// Each driver should return <see cref="OperationalStateSetupUnsupportedException"/> if the driver or device does not support setting up operational state.
        /// </summary>
        /// <param name="newUserName">The user name of the new user.</param>
        /// <param name="newPassword">The password of the new user.</param>
        /// <param name="securePort">(Optional) A secure port number (HTTPS port) to be used for future communication.</param>
        /// <exception cref="OperationalStateSetupDeviceErrorException"></exception>
        /// <exception cref="OperationalStateSetupDeviceNotInFactoryDefaultStateException"></exception>
        /// <exception cref="OperationalStateSetupException"></exception>
        /// <exception cref="OperationalStateSetupUnknownResultException"></exception>
        /// <exception cref="OperationalStateSetupNetworkErrorException"></exception>
        /// <exception cref="OperationalStateSetupUnsupportedException"></exception>
        public override void SetupOperationalState(string newUserName, string newPassword, int? securePort)
        {
            // HTTPS settings are cached before the setup call, so a secure port failure prevents
            // the device from being touched.
            CacheDriverSecureProtocolConfiguration(securePort);
            ThrowOperationalStateSetupExceptionIfNeeded(interopDevice.SetupOperationalState(newUserName, newPassword));
        }

        private void CacheDriverSecureProtocolConfiguration(int? securePort)
        {
            // A null port means no HTTPS caching is requested, so no check is made.
            if (!securePort.HasValue)
            {
                return;
            }

            if (!interopDevice.GetInfoExtendedSupported)
            {
                throw new OperationalStateSetupSecurePortUnsupportedException(
                    "The driver does not support caching HTTPS settings.");
            }

            // The cast to uint turns a negative port into a large value rather than failing.
            var discoveryInput = new DiscoveryInputParameters
            {
                HttpsPort = (uint)securePort.Value,
                CacheHttpsSettings = true
            };
            // Caching works only together with discovery
            interopDevice.GetInfoExtended(discoveryInput.ToJson(), out _, out _, out var outputJson);
            // A missing HttpsPortSet counts as failure.
            var isSecurePortSet = DiscoveryOutputParameters.FromJson(outputJson).HttpsPortSet ?? false;
            if (!isSecurePortSet)
            {
                throw new OperationalStateSetupSecurePortUnsupportedException(
                    "The driver failed to cache the HTTPS settings.");
            }
        }

        private static void ThrowOperationalStateSetupExceptionIfNeeded(int rawResultCode)
        {
            var interopResult = (InteropOperationalStateSetupResult)rawResultCode;
            switch (interopResult)
            {
                case InteropOperationalStateSetupResult.ErrorDevice:
                    throw new OperationalStateSetupDeviceErrorException(
                        "A device error occurred when setting up operational state.");
                case InteropOperationalStateSetupResult.ErrorDeviceNotInFactoryDefaultState:
                    throw new OperationalStateSetupDeviceNotInFactoryDefaultStateException(
                        "The device is not in factory default state.");
                case InteropOperationalStateSetupResult.ErrorPasswordTooLong:
                    throw new OperationalStateSetupException(
                        "The device encountered a user management error while setting up operational state.",
                        new HardwareUserHandlingPasswordTooLongException("The password for the default user is too long."));
                case InteropOperationalStateSetupResult.ErrorPasswordTooShort:
                    throw new OperationalStateSetupException(
                        "The device encountered a user management error while setting up operational state.",
                        new HardwareUserHandlingPasswordTooShortException(
                            "The password for the default user is too short or doesn't cover the complexity requirements."));
                case InteropOperationalStateSetupResult.ErrorPasswordInvalidCharacter:
                    throw new OperationalStateSetupException(
                        "The device encountered a user management error while setting up operational state.",
                        new HardwareUserHandlingInvalidCharacterException(
                            "The password for the default user contains one or more invalid characters."));
                case InteropOperationalStateSetupResult.ErrorUsernameTooLong:
                    throw new OperationalStateSetupException(
                        "The device encountered a user management error while setting up operational state.",
                        new HardwareUserHandlingUserNameTooLongException(
                            "The username for the default user is too long."));
                case InteropOperationalStateSetupResult.ErrorUsernameTooShort:
                    throw new OperationalStateSetupException(
                        "The device encountered a user management error while setting up operational state.",
                        new HardwareUserHandlingUserNameTooShortException("The username for the default user is too short."));
                case InteropOperationalStateSetupResult.ErrorUnknown:
                    throw new OperationalStateSetupUnknownResultException(
                        "An unknown error occurred when setting up operational state.");
                case InteropOperationalStateSetupResult.ErrorNetwork:
                    throw new OperationalStateSetupNetworkErrorException("A network error occurred when setting up operational state.");
                case InteropOperationalStateSetupResult.Unsupported:
                    throw new OperationalStateSetupUnsupportedException("The driver does not support setting up operational state.");
                default:
                    if (interopResult != InteropOperationalStateSetupResult.Success)
                    {
                        throw new OperationalStateSetupUnknownResultException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "The hardware driver returned an unknown result: {0}.",
                                rawResultCode));
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts a firmware upgrade operation with using a firmware file. The method can be called from the following server scenarios.
        /// 1. Management Server calls start method directly for a hardware device.
        /// 2. Management Server calls start method on driver proxy for the same hardware device.
        /// 3. Management Server calls start method for multiple hardware devices.
        /// It is the responsibility of the hardware driver to decide whether a new firmware upgrade operation can be initiated
        /// or return an existing operation's session id on the device simultaneously.
        /// </summary>
        /// <param name="firmwareFileName">Complete filename of the firmware upgrade xml file such as C:\MetadataHardwareFirmwareUpgrade.xml</param>
        /// <returns>Session value used for retrieving the status of firmware upgrade operation.</returns>
        /// <exception cref="FirmwareUpgradeSessionNotFoundException">Thrown when a session does not exist with the session id provided.</exception>
        /// <exception cref="FirmwareUpgradeSessionAlreadyExistsException">Thrown when a firmware upgrade operation already exists for the hardware.</exception>
        /// <exception cref="FirmwareUpgradeUnknownErrorException">Thrown when an unknown error occurred during firmware upgrade operation</exception>
        /// <exception cref="FileNotFoundException">Thrown when driver or Management Server failed to open the file for read.</exception>
        public override string StartFirmwareUpgrade(string firmwareFileName)
        {
            var logFunctionCall = new InteropFunctionLogger("StartFirmwareUpgrade", logger, xw =>
            {
                xw.WriteStartElement("firmwareFileName");
                xw.WriteRaw(firmwareFileName);
                xw.WriteEndElement();
            });

            try
            {
                string sessionId;
                // Uses the field, so the device must already exist. Not-found and already-exists
                // codes become exceptions, and success returns the driver's session id.
                var rawResultCode = interopDevice.StartFirmwareUpgrade(firmwareFileName, out sessionId);
                ThrowFirmwareUpgradeExceptionIfNeeded(rawResultCode);
                logFunctionCall.WriteTraceLog(xw =>
                {
                    xw.WriteElementString("rawResultCode", rawResultCode.ToString(CultureInfo.InvariantCulture));
                    xw.WriteElementString("returnValue", sessionId);
                });

                return sessionId;
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Get the current status of firmware upgrade operation with the session parameter.
        /// </summary>
        /// <param name="sessionId">The string value returned by the method StartFirmwareUpgrade.</param>
        /// <returns>Information about the firmware upgrade operation. <see cref="FirmwareUpgradeStatus"/></returns>
        /// <exception cref="FirmwareUpgradeSessionNotFoundException">Thrown when a session does not exist with the session id provided.</exception>
        /// <exception cref="FirmwareUpgradeUnknownErrorException">Thrown when an unknown error occurred during firmware upgrade operation</exception>
        /// <exception cref="FirmwareUpgradeStatusCannotOpenFileErrorException">Thrown when firmware file cannot be opened.</exception>
        /// <exception cref="FirmwareUpgradeStatusNetworkErrorException">Thrown when a firmware upgrade operation failed due to network error.</exception>
        /// <exception cref="FirmwareUpgradeStatusReconnectingErrorException">Thrown when error while reconnecting to the device after firmware upgrade.</exception>
        /// <exception cref="FirmwareUpgradeStatusFirmwareRejectedErrorException">Thrown when the firmware file was rejected by the device.</exception>
        /// <exception cref="FirmwareUpgradeStatusAlreadyRunningErrorException">Thrown when another firmware upgrade operation is already in progress</exception>
        /// <exception cref="FirmwareUpgradeStatusUnsupportedErrorException">Thrown when firmware upgrade operation is not supported by this device</exception>
        public override FirmwareUpgradeStatus GetFirmwareUpgradeStatus(string sessionId)
        {
            var logFunctionCall = new InteropFunctionLogger("GetFirmwareUpgradeStatus", logger, xw =>
            {
                xw.WriteStartElement("sessionId");
                xw.WriteRaw(sessionId);
                xw.WriteEndElement();
            });

            try
            {
                string status;
                var rawResultCode = interopDevice.GetFirmwareUpgradeStatus(sessionId, out status);
                // An empty status string returns a default status object whose fields are never
                // filled in.
                var firmwareUpgradeStatus = new FirmwareUpgradeStatus();
                // The session result is checked before the status is parsed, so an invalid session
                // never reaches the JSON parse.
                ThrowFirmwareUpgradeExceptionIfNeeded(rawResultCode);
                if (!string.IsNullOrEmpty(status))
                {
                    DiscoveryOutputParameters outputParameters = DiscoveryOutputParameters.FromJson(status);
                    int progressPercentage;
                    firmwareUpgradeStatus.RawStatus = GetFirmwareStatusCode(outputParameters, out progressPercentage);
                    firmwareUpgradeStatus.NewFirmwareVersion = outputParameters.NewFirmwareVersion ?? string.Empty;
                    firmwareUpgradeStatus.CompletionPercentage = progressPercentage;
                    // Thrown after the fields are filled in, but the caller only receives the
                    // exception.
                    ThrowGetFirmwareUpgradeStatusExceptionIfNeeded(firmwareUpgradeStatus.RawStatus);
                }
                
                logFunctionCall.WriteTraceLog(xw =>
                {
                    xw.WriteElementString("rawResultCode", rawResultCode.ToString(CultureInfo.InvariantCulture));
                    xw.WriteElementString("returnValue", status);
                });

                return firmwareUpgradeStatus;
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Checks whether the hardware reports being registered with the given external recorder.
        /// </summary>
        /// <param name="externalRecorderAddress">The address of the external recorder.</param>
        /// <returns>True if the hardware is registered with the given recorder, otherwise false.</returns>
        public override bool CheckExternalRecorderRegistration(string externalRecorderAddress)
        {
            // Null or empty addresses return false without querying the device.
            if (string.IsNullOrEmpty(externalRecorderAddress))
            {
                return false;
            }

            if (!interopDevice.GetInfoExtendedSupported)
            {
                throw new NotSupportedException(
                    "The base hardware driver does not support checking connection of external recorders.");
            }

            var discoveryInput = new DiscoveryInputParameters
            {
                CheckRecorderRegistration = true
            };
            interopDevice.GetInfoExtended(discoveryInput.ToJson(), out _, out _, out var outputJson);
            var discoveryOutput = DiscoveryOutputParameters.FromJson(outputJson);
            if (!(discoveryOutput.RecorderRegistered ?? false))
            {
                return false;
            }

            // The device must both report being registered and report the same address, compared
            // case-insensitively.
            return string.Equals(discoveryOutput.RecorderAddress, externalRecorderAddress, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Check firmware upgrade operation result and throw an exception with a descriptive error message on an error.
        /// </summary>
        /// <param name="rawResultCode">The unreliable error codes returned by the hardware driver and device.</param>
        /// <exception cref="FirmwareUpgradeSessionNotFoundException">Thrown when a session does not exist with the session id provided.</exception>
        /// <exception cref="FirmwareUpgradeSessionAlreadyExistsException">Thrown when a firmware upgrade operation already exists for the hardware.</exception>
        /// <exception cref="FirmwareUpgradeUnknownErrorException">Thrown when an unknown error occurred during firmware upgrade operation</exception>
        private static void ThrowFirmwareUpgradeExceptionIfNeeded(int rawResultCode)
        {
            var interopResult = (InteropFirmwareUpgradeSessionStatusResult)rawResultCode;
            switch (interopResult)
            {
                case InteropFirmwareUpgradeSessionStatusResult.SessionNotFound:
                    throw new FirmwareUpgradeSessionNotFoundException(
                        "A session does not exist with the session ID provided.");
                case InteropFirmwareUpgradeSessionStatusResult.SessionAlreadyExists:
                    throw new FirmwareUpgradeSessionAlreadyExistsException(
                        "A firmware upgrade operation already exists for the hardware.");
                case InteropFirmwareUpgradeSessionStatusResult.ErrorUnknown:
                    throw new FirmwareUpgradeUnknownErrorException(
                        "An unknown error occurred during firmware upgrade operation.");
                default:
                    if (interopResult != InteropFirmwareUpgradeSessionStatusResult.Success)
                    {
                        throw new FirmwareUpgradeUnknownErrorException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "The hardware driver returned an unknown result: {0}.",
                                rawResultCode));
                    }
                    break;
            }
        }

        private static int GetFirmwareStatusCode(DiscoveryOutputParameters outputParameters, out int firmwareUpgradeProgress)
        {
            // A status code that is missing or not numeric yields 0 and is treated as idle.
            // Progress defaults to 0 in the same way.
            bool statusParsedUcc = int.TryParse(outputParameters.FirmwareUpgradeStatusCode, out var statusCode);
            bool statusParsedBasic = int.TryParse(outputParameters.FirmwareUpgradeStatusProgress, out var progress);
            firmwareUpgradeProgress = statusParsedBasic ? progress : 0;

            // Driver didn't return any status, assume idle.
            if (!statusParsedUcc)
            {
                return 0;
            }

            return statusCode;
        }

        /// <summary>
        /// Check firmware upgrade operation result and throw an exception with a descriptive error message on an error.
        /// </summary>
        /// <param name="statusCode">Error detail code from the hardware driver.</param>
        /// <exception cref="FirmwareUpgradeSessionNotFoundException">Thrown when a session does not exist with the session id provided.</exception>
        /// <exception cref="FirmwareUpgradeUnknownErrorException">Thrown when an unknown error occurred during firmware upgrade operation</exception>
        /// <exception cref="FirmwareUpgradeStatusCannotOpenFileErrorException">Thrown when firmware file cannot be opened.</exception>
        /// <exception cref="FirmwareUpgradeStatusNetworkErrorException">Thrown when a firmware upgrade operation failed due to network error.</exception>
        /// <exception cref="FirmwareUpgradeStatusReconnectingErrorException">Thrown when error while reconnecting to the device after firmware upgrade.</exception>
        /// <exception cref="FirmwareUpgradeStatusFirmwareRejectedErrorException">Thrown when the firmware file was rejected by the device.</exception>
        /// <exception cref="FirmwareUpgradeStatusAlreadyRunningErrorException">Thrown when another firmware upgrade operation is already in progress</exception>
        /// <exception cref="FirmwareUpgradeStatusUnsupportedErrorException">Thrown when firmware upgrade operation is not supported by this device</exception>
        private static void ThrowGetFirmwareUpgradeStatusExceptionIfNeeded(int statusCode)
        {
            // Any code other than those listed throws. This includes 0, so an unparsed status only
            // passes if 0 is one of the accepted values.
            var interopResult = (InteropFirmwareUpgradeOperationStatusResult)statusCode;
            switch (interopResult)
            {
                case InteropFirmwareUpgradeOperationStatusResult.ErrorCannotOpenFile:
                    throw new FirmwareUpgradeStatusCannotOpenFileErrorException("Firmware file cannot be opened or does not exist.");
                case InteropFirmwareUpgradeOperationStatusResult.ErrorNetwork:
                    throw new FirmwareUpgradeStatusNetworkErrorException("A firmware upgrade operation failed due to network error.");
                case InteropFirmwareUpgradeOperationStatusResult.ErrorReconnecting:
                    throw new FirmwareUpgradeStatusReconnectingErrorException("Error while reconnecting to the device after firmware upgrade.");
                case InteropFirmwareUpgradeOperationStatusResult.ErrorFirmwareRejected:
                    throw new FirmwareUpgradeStatusFirmwareRejectedErrorException("The firmware file was rejected by the device.");
                case InteropFirmwareUpgradeOperationStatusResult.ErrorAlreadyRunning:
                    throw new FirmwareUpgradeStatusAlreadyRunningErrorException("Another firmware upgrade operation is already in progress");
                case InteropFirmwareUpgradeOperationStatusResult.ErrorUnsupported:
                    throw new FirmwareUpgradeStatusUnsupportedErrorException("Firmware upgrade operation is not supported by this device.");
                case InteropFirmwareUpgradeOperationStatusResult.Completed:
                case InteropFirmwareUpgradeOperationStatusResult.InProgress:
                case InteropFirmwareUpgradeOperationStatusResult.WarningNotChanged:
                    break; //not errors
                default:
                    throw new FirmwareUpgradeStatusUnknownErrorException(string.Format(
                        CultureInfo.InvariantCulture,
                        "Get firmware upgrade status returned an unknown error: {0}.",
                        statusCode));
            }
        }

        /// <summary>
        /// Save changed setting for a later use. Settings that didn't change are filtered.
        /// </summary>
        /// <param name="events">Settings that can be saved for a later use.</param>
        private void SaveSettingsToApplyLater(SettingChangedEventData[] events)
        {
            if (events == null)
            {
                return;
            }

            foreach (var e in events)
            {
                // Events whose value did not change are not buffered. The comparison uses the
                // string equality operator.
                if (e.ValueBefore != e.ValueAfter)
                {
                    _settingsToApplyLater.Add(e);
                }
            }
        }

        /// <summary>
        /// Apply all the saved settings and clear the buffer.
        /// </summary>
        private void ApplySavedSettings()
        {
            if (_settingsToApplyLater.Count == 0)
            {
                return;
            }

            // Buffering applies only while NotLoaded, so this replay is sent to the device unless
            // the state is still NotLoaded, in which case the events are buffered again.
            OnSettingsChanged(_settingsToApplyLater.ToArray());
            // The buffer is cleared only if the replay did not throw. After a failure, the same
            // events are retried at the next enable.
            _settingsToApplyLater.Clear();
        }

        /// <summary>
        /// Gets the tag for the driver.
        /// </summary>
        public override int DriverNumber
        {
            get
            {
                try
                {
                    // Goes through the lazy property, so reading the number can create the device.
                    return InteropDevice.QueryDeviceId;
                }
                catch (DriverProxyServerUnavailableException ex)
                {
                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                    throw new DriverProxyUnknownDeviceException(ex.Message, ex);
                }
                catch (DriverProxyUnknownDeviceException)
                {
                    throw;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The device is released only on explicit disposal. Proxy registration is removed only
            // if distribution was activated.
            if (disposing && interopDevice != null)
            {
                interopDevice.Dispose();
                interopDevice = null;

                if (ProxyDistributionActive)
                {
                    // Removal uses DriverProxyName, the configured name, matching the key
                    // AddHardwareToProxy received.
                    DriverProxyInstanceManager?.RemoveHardwareFromProxy(Id, DriverProxyName);
                }
            }
        }

        /// <summary>
        /// This is called by the driver owner (IO server or ManagementServer) when the driver then need to process an event
        /// from the hardware device.  This works in cooperation with ProcessEventMetaData called on the .DLL
        /// This method is called, and expected to return, in a time critical path, so the implementation should not take too much time
        /// </summary>
        /// <param name="eventXmlFragment">eventXmlFragment, should comply with MetadataEventDefinition in DriverCommon.xsd</param>
        public void ProcessEventData(string eventXmlFragment)
        {
            // Events that arrive before Load completes are dropped.
            if (driverState == InternalState.Stopped)
            {
                return;
            }

            Guid topicUri;
            EventMetaDataCollection coll;
            try
            {
                EventParsing.ParseEventData(Definition, eventXmlFragment, out topicUri, out coll);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown, while every other parse failure is swallowed so that
                // the time-critical event path never throws.
                throw; // re-throw this exception
            }
            catch
            {
                // ignore most exceptions, would typically mean that the event data is not valid in some way
            }
        }

        private object crossDeviceOutputLock = new object();
        private IDevicePackInfo _devicePackInfo = new DevicePackInfo();
        private bool isSetXmlEnabled = true;
        private IList<SettingChangedEventData> _settingsToApplyLater = new List<SettingChangedEventData>();

        #region GetXml
        internal bool InternalGetXml(string filter, out string xml)
        {
            bool returnValue;

            var logFunctionCall = new InteropFunctionLogger("GetXml", logger, xw =>
            {
                xw.WriteStartElement("filter");
                xw.WriteRaw(filter);
                xw.WriteEndElement();
            });

            int driverNumber;
            try
            {
                // The device id is read only after GetXml, inside the same try block. If GetXml
                // returns false, its xml still gets driver info added below.
                returnValue = InteropDevice.GetXml(filter, out xml);
                driverNumber = InteropDevice.QueryDeviceId;
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                logFunctionCall.WriteTraceLog(ex);

                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                // Both proxy failures return false with a null xml, and the trace for that call
                // ends here.
                xml = null;
                return false;
            }
            catch (DriverProxyUnknownDeviceException ex)
            {
                logFunctionCall.WriteTraceLog(ex);

                xml = null;
                return false;
            }
            catch(Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }
            
            #region Add driver info to Xml

            // Add the information to mainNode
            // Compensate for a device pack driver bug. Remove any Id that might have slipped into the xml.
            xml = DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(xml);
            // Ids are stripped before the driver number and device pack version are inserted, so
            // the inserted values are not removed.
            xml = DefinitionUtility.InsertDriverNumberInHardwareDefinitionXml(xml, driverNumber);

            var currentDevicePackVersion = _devicePackInfo.InstalledVersion();
            xml = DefinitionUtility.InsertDevicePackVersion(xml, currentDevicePackVersion);
            #endregion

            // Copy to avoid referene to modified when calling log.
            var debugXml = xml;
            
            logFunctionCall.WriteTraceLog(xw =>
            {
                xw.WriteElementString("returnValue", returnValue.ToString());
                xw.WriteStartElement("xml");
                if (debugXml == null)
                {
                    xw.WriteCData("xml is null");
                }
                else
                {
                    // Ugly workaround for fixing escaping of "]" not processed by SmartConnect Validator log viewer.
                    // We cannot ascii-escape <, >, &, and quote from the log since it becomes troublesome to
                    // generate the DefinitionUtility.XmlEscape compatible string from constants in Settings.cs.
                    // XML documents are tree structures, so there should never be a parent node after any children 
                    // node. Therefore CDATA sections should never ever be nested. A CDATA section always ends at 
                    // the first occurrence of "]]>", so it is illegal to write it anywhere inside a CDATA section, 
                    // regardless of escaping mechanism.
                    xw.WriteCData(debugXml.Replace("<![CDATA[","&lt;!\\[CDATA\\[").Replace("]]>","\\]\\]&gt;"));
                }
                xw.WriteEndElement();
            });

            return returnValue;
        }


        #endregion

        #region InitSettings

        /// <summary>
        /// Gets a value indicating whether a settings check needs to be done with the driver.
        /// </summary>
        /// <exception cref="DriverProxyUnknownDeviceException">No devices present.</exception>
        /// <exception cref="DriverProxyConnectionException">Connection with driver proxy was lost. </exception>
        /// <exception cref="DriverProxyServerUnavailableException">Driver proxy was unable to start.</exception>
        /// <exception cref="DriverProxyCommunicationException">Driver proxy internal communication error.</exception>
        public override bool InitializeHardwareAndDeviceSettingsSupported
        {
            get
            {
                var logFunctionCall = new InteropFunctionLogger("InitXmlParamsSupported", logger, xw => { });

                try
                {
                    // Reading this property can create the device through the lazy property.
                    var returnValue = InteropDevice.InitXmlParamsSupported;

                    logFunctionCall.WriteTraceLog(xw =>
                    {
                        xw.WriteElementString("returnValue", returnValue.ToString());
                    });

                    return returnValue;
                }
                catch (DriverProxyServerUnavailableException ex)
                {
                    logFunctionCall.WriteTraceLog(ex);

                    DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                    // A proxy outage becomes DriverProxyUnknownDeviceException. The setup paths
                    // catch that exception and wrap it.
                    throw new DriverProxyUnknownDeviceException(ex.Message, ex);
                }
                catch (DriverProxyUnknownDeviceException ex)
                {
                    logFunctionCall.WriteTraceLog(ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Calls a given method of the interop device, while tracing the input and outputs of the method call.
        /// </summary>
        /// <param name="functionName">The name (version) of the method to call. This will be used in the trace log.</param>
        /// <param name="xml">The input setting XML to provide to the called method.</param>
        /// <param name="function">The method to call.</param>
        /// <returns>The success status returned by the call. Upon error, the error structure is logged.</returns>
        /// <exception cref="DriverProxyServerUnavailableException">Communication error.</exception>
        /// <exception cref="Exception">Any exception thrown by the underlying method is also thrown by this proxy.</exception>
        private bool CallToInteropWithSettingsTraced(string functionName, string xml, InteropSettingsCallDelegate function)
        {
            bool returnValue;
            string error;

            // Do redaction on sensitive settings, before logging the input.
            string securedXml = !String.IsNullOrEmpty(xml) 
                ? SettingsXmlTransformer.Instance.Transform(xml, _ => string.Empty) 
                : xml;
            var logFunctionCall = new InteropFunctionLogger(functionName, logger, xw =>
            {
                xw.WriteStartElement("xml");
                xw.WriteRaw(securedXml);
                xw.WriteEndElement();
            });

            try
            {
                // Only a proxy outage turns into false. Other exceptions are logged and rethrown.
                returnValue = function(xml, out error);
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                logFunctionCall.WriteTraceLog(ex);

                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());

                return false;
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }
            
            logFunctionCall.WriteTraceLog(xw =>
            {
                xw.WriteElementString("returnValue", returnValue.ToString());
                xw.WriteStartElement("error");
                // A null error is passed to WriteCData, which writes an empty CDATA section.
                xw.WriteCData(error);
                xw.WriteEndElement();
            });
            return returnValue;
        }

        /// <summary>
        /// This method initializes device parameters.
        /// </summary>
        /// <param name="settingsXml">The method input Xml</param>
        /// <returns>True or false determines driver action when invoked via InitializeDeviceParameters</returns>
        /// <exception cref="DriverProxyServerUnavailableException">Communication error.</exception>
        /// <exception cref="Exception">Any exception thrown by the driver method is also thrown by this driver proxy method.</exception>
        public override bool InitializeHardwareAndDeviceSettings(string settingsXml)
        {
            // Ask the driver to initialize the hardware.
            return CallToInteropWithSettingsTraced("InitXmlParams", settingsXml, InteropDevice.InitXmlParams);
        }

        #endregion

        #region SetXml Settings
        internal bool InternalSetXmlEvents(string xml)
        {
            // Will never call with empty string or null, because if there are no changes no OnSettingsChange will happen
            // (the empty string returned in EventConfigurationSettingsAsXml would be considered a change)

            return CallToInteropWithSettingsTraced("SetXmlEvents", xml, InteropDevice.SetXmlEvents);
        }

        internal bool InternalSetXmlParams(string xml)
        {
            // Analyze the input settings.
            string initXmlParamsSettingsXml = _initSettingsanalyzer.CheckForInitXmlParamsSettings(xml);

            if (initXmlParamsSettingsXml != null)
            {
                // Initialize the device.
                bool initResult = InitializeHardwareAndDeviceSettings(initXmlParamsSettingsXml);
                // The SetXmlParams call is skipped when initialization fails, so partial settings
                // never follow a failed initialization.
                if (!initResult)
                {
                    // If the initalization failed - the set xml params should NOT be executed
                    return false;
                }
            }

            return CallToInteropWithSettingsTraced("SetXmlParams", xml, InteropDevice.SetXmlParams);
        }
        #endregion

        #region QueryPTZ

        internal bool InternalQueryPTZMoveXY(int deviceIndex)
        {
            var logFunctionCall = new InteropFunctionLogger("QueryPTZMoveXY", logger, xw =>
            {
                xw.WriteElementString("deviceIndex", deviceIndex.ToString(CultureInfo.InvariantCulture));
            });

            bool returnValue;
            try
            {
                returnValue = InteropDevice.QueryPTZMoveXY(deviceIndex);
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }
            
            logFunctionCall.WriteTraceLog(xw =>
            {
                xw.WriteElementString("returnValue", returnValue.ToString(CultureInfo.InvariantCulture));
            });

            return returnValue;
        }

        internal bool InternalQueryPTZMoveXYZ(int deviceIndex)
        {
            var logFunctionCall = new InteropFunctionLogger("QueryPTZMoveXYZ", logger, xw =>
            {
                xw.WriteElementString("deviceIndex", deviceIndex.ToString(CultureInfo.InvariantCulture));
            });

            bool returnValue;
            try
            {
                returnValue = InteropDevice.QueryPTZMoveXYZ(deviceIndex);
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }

            logFunctionCall.WriteTraceLog(xw =>
            {
                xw.WriteElementString("returnValue", returnValue.ToString(CultureInfo.InvariantCulture));
            });

            return returnValue;
        }
        #endregion

        #region SetPanTiltDriver
        internal void InternalSetPanTiltDriver(int deviceIndex, int driverId, int comPort, int deviceId)
        {
            var logFunctionCall = new InteropFunctionLogger("SetPanTiltDriver", logger, xw =>
            {
                xw.WriteElementString("deviceIndex", deviceIndex.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("driverId", driverId.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("comPort", comPort.ToString(CultureInfo.InvariantCulture));
                xw.WriteElementString("deviceId", deviceId.ToString(CultureInfo.InvariantCulture));
            });

            try
            {
                InteropDevice.SetPanTiltDriver(deviceIndex, driverId, comPort, deviceId);
            }
            catch (Exception ex)
            {
                logFunctionCall.WriteTraceLog(ex);
                throw;
            }

            logFunctionCall.WriteTraceLog();
        }
        #endregion

        internal string CustomCommandWithResponse(DeviceHwid deviceHwid, string command, string parameter)
        {
            try
            {
                string returnValue = null;
                // The third argument is always 0. A failed command leaves the response null.
                InteropDevice.ExecuteCustomCommandWithResponse((int)deviceHwid.Type, deviceHwid.Index, 0, command, parameter, out returnValue); 
                return returnValue;
            }
            catch (DriverProxyServerUnavailableException ex)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, ex.ToDriverProxyEventArgs());
            }

            // Returned only after a proxy outage. Other exceptions propagate.
            return null;
        }

        internal void LogXmlNode(string xmlText)
        {
            logger.LogXmlNode(xmlText);
        }

        internal void WriteSimpleTraceMessage(string value)
        {
            logger.WriteSimpleTraceMessage(value);
        }

        internal void WriteSimpleTraceMessage(string value, string details)
        {
            logger.WriteSimpleTraceMessage(value, details);
        }

        public void RemoveDeviceInstance()
        {
            // Uses the field, so this does nothing if the device was never created or has already
            // been disposed.
            if (interopDevice != null)
            {
                interopDevice.RemoveDeviceInstance();
            }
        }

        public string ActualProxyName
        {
            get { return DriverProxyInstanceName; }
        }
    }
}
