using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This is used internally by the platform; plugins can use this to easily 
    /// create driver instances based off a driver definition and xml.
    /// </summary>
    public class DriverReference : IDriverReference
    {
        /// <summary>
        /// The main definition. UTF-16 encoding is missing in this xml content.
        /// </summary>
        public MainDefinition MainDefinition { get; private set; }

        /// <summary>
        /// The ID that, together with the main definition, can be used to create the driver instance.
        /// </summary>
        public Guid IDHardwareDriver { get; private set; }

        /// <summary>
        /// The activation information for this driver.
        /// </summary>
        public DriverActivationInformation DriverActivationInformation { get; private set; }

        /// <summary>
        /// The product IDs handled by this device manager.
        /// </summary>
        public string[] SupportedProductIds { get; private set; }

        /// <summary>
        /// The display name to be used for the driver
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Constructor for the driver.
        /// </summary>
        /// <param name="definition">XML definition of the driver.</param>
        /// <param name="driverName">The display name of the driver</param>
        /// <param name="driverNumber">The number of the driver</param>
        /// <param name="dllName">The filename of the driver</param>
        /// <param name="groupName">The hardware area name of the driver</param>
        public DriverReference(MainDefinition definition, string driverName, int driverNumber, string dllName, string groupName)
        : this(definition, driverName, driverNumber, dllName, groupName, Array.Empty<Scheme>()) { }


        /// <summary>
        /// Constructor for the native driver that supports schemes.
        /// </summary>
        /// <param name="definition">XML definition of the driver.</param>
        /// <param name="driverName">The display name of the driver</param>
        /// <param name="driverNumber">The number of the driver</param>
        /// <param name="dllName">The filename of the driver</param>
        /// <param name="groupName">The hardware area name of the driver</param>
        /// <param name="schemes">The list of schemes for the driver</param>
        public DriverReference(MainDefinition definition, string driverName, int driverNumber, string dllName, string groupName, IList<Scheme> schemes)
        {
            MainDefinition = definition;
            // The definition is used here without a null check. A null definition or Driver throws
            // before any other property is set.
            IDHardwareDriver = MainDefinition.Driver.Id;
            Name = driverName;
            Number = driverNumber;
            // Only the file name part of the path is kept, so "C:\x\drv.dll" is stored as
            // "drv.dll".
            DllName = Path.GetFileName(dllName);
            GroupName = groupName;
            // The collection wraps the caller's list rather than copying it, so later changes to
            // that list show through Schemes.
            Schemes = new Collection<Scheme>(schemes);

            // Initialize runs only after MainDefinition is set, because every step in it reads
            // from that definition.
            Initialize();
        }

        /// <summary>
        /// Number of the driver
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Gets the filename of the driver
        /// </summary>
        public string DllName { get; private set; }

        /// <summary>
        /// Gets the hardware area name of the driver
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Gets the schemes supported by the driver.
        /// </summary>
        public Collection<Scheme> Schemes { get; }

        private void Initialize()
        {
            InitializeActivationInformation();
            InitializeProductIds();
            InitializeAutoDetectInformation();
        }

        private void InitializeActivationInformation()
        {
            var implementation = this.MainDefinition.HardwareDefinition.Base.implementation;

            this.DriverActivationInformation = new DriverActivationInformation(
                implementation.assemblyfilename,
                implementation.assemblyclassname,
                implementation.tag);
        }

        private void InitializeProductIds()
        {
            var supportedIds = new List<string>();
            foreach (var enumValue in this.MainDefinition.Base.GetSupportedProductIds())
            {
                supportedIds.Add(enumValue.name);
            }
            this.SupportedProductIds = supportedIds.ToArray();
        }

        /// <summary>
        /// Driver auto detection information
        /// </summary>
        public DriverAutoDetectSettings DriverAutoDetectionSettings { get; private set; }

        private void InitializeAutoDetectInformation()
        {
            if (this.MainDefinition.HardwareDefinition.Base.autodetect != null)
            {
                string assemblyFileName = this.MainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyfilename;
                // Auto detection settings are created only when an assembly file name is present.
                // An empty name leaves DriverAutoDetectionSettings null, and
                // CreateAutoDetectInstance then throws.
                if (assemblyFileName.Length > 0)
                {
                    string defaultLogOnName = this.MainDefinition.HardwareDefinition.Base.autodetect.defaultloginname;
                    string defaultLogOnPassword = this.MainDefinition.HardwareDefinition.Base.autodetect.defaultloginpassword;
                    string[] macAddressIdentifiers = this.MainDefinition.HardwareDefinition.Base.autodetect.macaddressidentifiers;
                    DriverActivationInformation autodetectActivationInformation = new DriverActivationInformation(
                        assemblyFileName,
                        this.MainDefinition.HardwareDefinition.Base.autodetect.implementation.assemblyclassname,
                        this.MainDefinition.HardwareDefinition.Base.autodetect.implementation.tag);
                    this.DriverAutoDetectionSettings =
                        new DriverAutoDetectSettings(
                        autodetectActivationInformation,
                        defaultLogOnName,
                        defaultLogOnPassword,
                        macAddressIdentifiers);
                }
            }
        }

        /// <summary>
        /// Create an IDriver that can be used in the setup scenario.
        /// </summary>
        /// <param name="uri">Uri for the device.</param>
        /// <param name="userName">Username for the device.</param>
        /// <param name="password">Password for the device.</param>
        /// <param name="customDriverData">Driver setup, contains specific driver information that must be supplied for add device to work.</param>
        /// <param name="initialDriverSettings">Settings presumed to be valid for this device, in case there are any</param>
        /// <param name="stillAlive">Optional callback, which the plug can call in order to indicate that it is still trying to connect to equipment. Expected to be called e.g. once per second or more often. Can be set to null.</param>
        /// <param name="driverProxyInstanceManager">Driver proxy object manager used to get proper implementations of proxy interfaces.</param>
        public IDriver CreateSetupNewDriverInstance(Uri uri, string userName, string password, string customDriverData, string initialDriverSettings, Action stillAlive, IDriverProxyInstanceManager driverProxyInstanceManager)
        {
            // A non-transient setup driver is isolated by the plain driver number, written with
            // the invariant culture. For example, driver number 42 gives the isolation identifier
            // "42".
            return CreateSetupNewIsolatedDriverInstance(uri, userName, password, customDriverData, initialDriverSettings, Number.ToString(CultureInfo.InvariantCulture), stillAlive, driverProxyInstanceManager);
        }

        /// <summary>
        /// Create a transient IDriver that can be used in the setup scenario, isolated by the driver number of the plugin.
        /// </summary>
        /// <param name="uri">Uri for the device.</param>
        /// <param name="userName">Username for the device.</param>
        /// <param name="password">Password for the device.</param>
        /// <param name="customDriverData">Driver setup, contains specific driver information that must be supplied for add device to work.</param>
        /// <param name="initialDriverSettings">Settings presumed to be valid for this device, in case there are any</param>
        /// <param name="driverProxyInstanceManager">Driver proxy object manager used to get proper implementations of proxy interfaces.</param>
        public IDriver CreateSetupNewTransientDriverInstance(Uri uri,
                                                      string userName,
                                                      string password,
                                                      string customDriverData,
                                                      string initialDriverSettings,
                                                      IDriverProxyInstanceManager driverProxyInstanceManager)
        {
            // Transient drivers get no stillAlive callback, because SetupNewTransientDriver takes
            // none.
            return CreateSetupNewDriverInstanceInternal(uri, userName, password, customDriverData, initialDriverSettings, Number.ToString(CultureInfo.InvariantCulture), true, null, driverProxyInstanceManager); 
        }


        /// <summary>
        /// Create an IDriver that can be used in the setup scenario, where the plugin is allowed to generate some persistent data 
        /// into the specified folder, if named in a certain way. There are specific rules that must be followed in order to ensure that no conflicts occur, see below.
        /// The folder will not exist when the driver instance is created. Using it from VMS setup or add device is only guaranteed to work when it remains Isolated.
        /// Any directories or files in the directory path which do not comply with the naming convention, will be deleted upon exit of cleanly closing IDriver objects created using this method.
        /// Legal names are:
        ///   - Exactly equal to the driver number of the plugin in xml, with invariant culture. E.g. "c6ec9961-eaa1-11de-857e-cd1855d89593"
        ///   - Driver number as defined above, concatenated with an arbitrary string, where the concatenation is done with invariant culture. E.g. "c6ec9961-eaa1-11de-857e-cd1855d89593-mydata1"
        ///   You may also consider naming or scoping it based on e.g. Username or Uri, as discussed with the platform.
        ///   Names of directories created by the old VideoOs.Common.Integration.IDriverSetup.SetupNewIsolatedDriver(...) method are compatible if they comply with the above, 
        ///   so will be kept when using CreateSetupNewIsolatedDriverInstance with isolationIdentifier = driver number.
        /// If a directory named with driver number plus prefix arbitrary string, or the unadulterated driver number, creration is attempted and it already exists, 
        /// the driver will terminatethe call as early as possible with an exception, and delete any directories created.
        /// Usage: 
        /// //Create an isolation folder and driver instance
        /// IDriver isolatedDriver =  setup.CreateSetupNewIsolatedDriverInstance(uri, username, password, customDriverData, initialDriverSetttings, driverNumber + "-based-on-username-" + username, null);
        /// //Use the driver to produce list of devices - in this early phase where, if there is no device entered, there is only one device there this can e.g. be used
        /// //for entering of credentials in the HTTP login dialog that e.g. WebUI uses to allow selective persistence of passwords
        /// isolatedDriver.DriverProxyInstanceManager = manager;
        /// var myDevices = isolatedDriver.Devices;
        /// //OR, if wanted, make a non-isolated driver:
        /// IDriver persistentDriver = setup.CreateSetupNewDriverInstance(uri, username, password, customDriverData, initialDriverSetttings, null);
        /// //Later, when device is added to VMS recorder and then the camera is added and set up in the driver, dispose and create for the camera, with the driver number and other persistent way of storing - and cleaning - per camera info:
        /// isolatedDriver.Dispose();
        /// IDriver driverInstanceForCamera = CreateSetupCameraDriverInstance(objectId, driverNumber of camera from InterconnectId, path);
        /// driverInstanceForCamera.Init();
        /// //Etc.
        /// </summary>
        /// <param name="uri">Uri for the device.</param>
        /// <param name="userName">Username for the device.</param>
        /// <param name="password">Password for the device.</param>
        /// <param name="customDriverData">Driver setup, contains specific driver information that must be supplied for add device to work.</param>
        /// <param name="initialDriverSettings">Settings presumed to be valid for this device, in case there are any</param>
        /// <param name="isolationIdentifier">The valid drivernumber with additional characters indicating what the isolation is about e.g. id of a camera device or similar.</param>
        /// <param name="stillAlive">Optional callback, which the plug can call in order to indicate that it is still trying to connect to equipment. Expected to be called e.g. once per second or more often. Can be set to null.</param>
        /// <param name="driverProxyInstanceManager">Driver proxy object manager used to get proper implementations of proxy interfaces.</param>
        public IDriver CreateSetupNewIsolatedDriverInstance(Uri uri,
                                                     string userName,
                                                     string password,
                                                     string customDriverData,
                                                     string initialDriverSettings,
                                                     string isolationIdentifier,
                                                     Action stillAlive,
                                                     IDriverProxyInstanceManager driverProxyInstanceManager)
        {
            return CreateSetupNewDriverInstanceInternal(uri, userName, password, customDriverData, initialDriverSettings, isolationIdentifier, false, stillAlive, driverProxyInstanceManager);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Returned for usage")]
        protected IDriver CreateSetupNewDriverInstanceInternal(
            Uri uri,
            string userName,
            string password,
            string customDriverData,
            string initialDriverSettings,
            string isolationIdentifier,
            bool isTransient,
            Action stillAlive,
            IDriverProxyInstanceManager driverProxyInstanceManager)
        {
            // The definition is serialized before the plugin is created, so an error while saving
            // it leaves no instance to dispose.
            string xmlMainDefinition = this.MainDefinition.SaveAsXml();
            // The plugin class is found by name without regard to case and created with its public
            // parameterless constructor. A type that does not implement IDriverSetup fails at this
            // cast.
            IDriverSetup installPlugIn = (IDriverSetup)Activator.CreateInstanceFrom(
                this.DriverActivationInformation.AssemblyFileLocation,
                this.DriverActivationInformation.AssemblyClassName,
                true,// ignoreCase. 
                BindingFlags.Instance | BindingFlags.Public, // binding flags
                null, // binder
                new object[0], // args
                null, // CultureInfo   (use PartialEquals)
                null)
            .Unwrap();

            // The proxy manager is set before setup, so SetupNewDriver and SetupNewTransientDriver
            // can already use it.
            installPlugIn.DriverProxyInstanceManager = driverProxyInstanceManager;
            try
            {
                if (isTransient)
                {
                    installPlugIn.SetupNewTransientDriver(xmlMainDefinition, uri, userName, password, isolationIdentifier, customDriverData, initialDriverSettings);
                }
                else
                {
                    installPlugIn.SetupNewDriver(xmlMainDefinition, uri, userName, password, isolationIdentifier, customDriverData, initialDriverSettings, stillAlive);
                }
            }
            catch
            {
                // If setup fails, the partly set up plugin is disposed before the exception is
                // rethrown. Only a fully set up instance reaches the caller.
                installPlugIn.Dispose();
                throw;
            }
            // Object must not be disposed here, since it will be returned to caller.
            return installPlugIn;
        }

        /// <summary>
        /// Create instance of IDriverAutoDetect. Caller is responsible for calling Dispose.
        /// </summary>
        public IDriverAutoDetect CreateAutoDetectInstance()
        {
            if (this.DriverAutoDetectionSettings == null)
            {
                // This throws when the definition had no autodetect section or its assembly file
                // name was empty.
                throw new InvalidOperationException("Cannot create auto detect instance without auto detect information.");
            }

            return (IDriverAutoDetect)Activator.CreateInstanceFrom(
                this.DriverAutoDetectionSettings.DriverActivation.AssemblyFileLocation,
                this.DriverAutoDetectionSettings.DriverActivation.AssemblyClassName,
                true,//ignoreCase. 
                BindingFlags.Instance | BindingFlags.Public, // binding flags
                null, // binder
                null, // args
                null, // CultureInfo   (use PartialEquals)
                null)
            .Unwrap();
        }

        /// <summary>
        /// ==== Should only be used by Device Discovery=====
        /// </summary>
        public void UpdateDriverNumber(int driverNumber)
        {
            this.Number = driverNumber;
            // The new number is written to the property, the definition and every scheme, so all
            // three stay in step. Changing only one would leave the driver number inconsistent
            // between them.
            this.MainDefinition.Driver.Number = driverNumber;
            foreach (var scheme in this.Schemes)
            {
                scheme.DriverNumber = driverNumber;
            }
        }
    }
}
