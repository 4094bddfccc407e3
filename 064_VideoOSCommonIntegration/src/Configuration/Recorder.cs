using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Common.Integration.Internal;
using VideoOS.Utilities;
// ReSharper disable PossibleMultipleEnumeration
// ReSharper disable UseStringInterpolation

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents a Recording Server.
    /// </summary>
    public class Recorder : IConfigurationItem, IConfigurationItemRow
    {
        #region Private fields

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RecordersRow _datarow;
        private IPHardwareMembers _IPHardwareMembers;
        /// <summary>
        /// Guid.Empty means the service id has not been looked up yet. Refresh does not clear these
        /// caches.
        /// </summary>
        private Guid masterServiceId = Guid.Empty;
        private Guid activeServiceId = Guid.Empty;
        #endregion // Private fields

        /// <summary>
        /// String names for the different Multicast settings.
        /// </summary>
        public static class MulticastSettingName
        {
            /// <summary>If equal to "True" multicast is enabled.</summary>
            public const string MulticastEnabled = "MulticastEnabled";

            /// <summary>Address range for the client.</summary>
            public const string ClientIPRangeStart = "ClientIPRangeStart";

            /// <summary>Address range for the client.</summary>
            public const string ClientIPRangeEnd = "ClientIPRangeEnd";

            /// <summary>Port range for the client.</summary>
            public const string ClientPortRangeStart = "ClientPortRangeStart";

            /// <summary>Port range for the client.</summary>
            public const string ClientPortRangeEnd = "ClientPortRangeEnd";

            /// <summary>Maximum transmission unit for the connection.</summary>
            public const string Mtu = "MTU";

            /// <summary>Time to live for a datagram in the network (number of intermediate routers).</summary>
            public const string Ttl = "TTL";
        }
        
        #region Internal methods

        /// <summary>
        /// Initializes a new instance of the <see cref="Recorder"/> class.
        /// </summary>
        /// <param name="configurationManager">The <see cref="ConfigurationManager"/>.</param>
        /// <param name="row">The data row.</param>
        public Recorder(ConfigurationManager configurationManager, ConfigurationDataSet.RecordersRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
            // Devices are not loaded when the object is created. EnsureDevicesLoaded loads them on
            // demand.
            DevicesLoaded = false;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Reread contents from the Recording Server.
        /// </summary>
        public void Refresh()
        {
            using (ConfigurationDataSet newItemsConfiguration = _configurationManager.dataLoader.GetConfigurationDataSetTables(new string[] { _datarow.Table.TableName }))
            {
                // BeginLoadData suspends notifications, index maintenance and constraints until
                // EndLoadData, so a full ItemArray can be copied over the row in one step.
                _datarow.Table.BeginLoadData();

                // Event handling is switched off while the row is overwritten, so copying the
                // reloaded values does not raise change events as if they were user edits.
                _configurationManager.DisableEventHandling = true;
                foreach (ConfigurationDataSet.RecordersRow loadedrow in newItemsConfiguration.Recorders.Rows)
                {
                    // The ID is stored as a string, so the match ignores case. If no loaded row
                    // matches, the row keeps its current values.
                    if (string.Equals(_datarow.IDRecorder, loadedrow.IDRecorder, StringComparison.OrdinalIgnoreCase))
                    {
                        _datarow.ItemArray = loadedrow.ItemArray;
                        // AcceptChanges marks the reloaded values as the row's original state, so
                        // they do not show up as pending modifications.
                        _datarow.AcceptChanges();
                        break;
                    }
                }

                _configurationManager.DisableEventHandling = false;
                _datarow.Table.EndLoadData();
            }
        }

        /// <summary>
        /// Gets the <see cref="DataRow"/>.
        /// </summary>
        public DataRow DataRow
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow; }
        }

        /// <summary>
        /// Gets the Id of the Recording Server.
        /// </summary>
        /// <value>The Id of the Recording Server.</value>
        public Guid ID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return new Guid(_datarow.IDRecorder); }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.IDRecorder = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the name of the Recording Server.
        /// </summary>
        /// <value>The name of the Recording Server.</value>
        public string Name
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.Name; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.Name = Character.RemoveInvalidXmlChars(value); }
        }

        /// <summary>
        /// Gets or sets the descriptionof the Recording Server. Max 255 characters.
        /// </summary>
        /// <value>The description of the Recording Server.</value>
        public string Description
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.Description; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.Description = Character.RemoveInvalidXmlChars(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Recording Server is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.Enabled; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets the Failover group used when the Recording Server is not using any Failover Recording Servers.
        /// </summary>
        /// <value>The Id of the primary failover group.</value>
        public Guid IdPrimaryFailoverGroup
        {
            // A null column reads as Guid.Empty.
            get { return _datarow.IsIDFailoverPrimaryGroupNull() ? Guid.Empty : new Guid(_datarow.IDFailoverPrimaryGroup); }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.IDFailoverPrimaryGroup = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the Failover group used when the Recording Server is using Failover Recording Servers.
        /// </summary>
        /// <value>Id of the secondary failover group.</value>
        public Guid IdSecondaryFailoverGroup
        {
            // A null column reads as Guid.Empty.
            get { return _datarow.IsIDFailoverSecondaryGroupNull() ? Guid.Empty : new Guid(_datarow.IDFailoverSecondaryGroup); }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.IDFailoverSecondaryGroup = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the last modified date and time.
        /// </summary>
        /// <value>The last modified date and time.</value>
        public DateTime LastModified
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.LastModified; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.LastModified = value; }
        }

        /// <summary>
        /// Gets or sets the multicast settings for the Recording Server.
        /// </summary>
        /// <value>The multicast settings for the Recording Server.</value>
        public string MulticastSettings
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.MulticastSettings; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.MulticastSettings = value; }
        }

        /// <summary>
        /// Gets or sets the synchronization interval in seconds.
        /// </summary>
        /// <value>The synchronization interval in seconds.</value>
        public int SynchronizationTime
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _datarow.SynchronizationTime; }
            [System.Diagnostics.DebuggerStepThrough]
            set { _datarow.SynchronizationTime = value; }
        }

        /// <summary>
        /// Gets the <see cref="IPHardwareMembers"/> collection.
        /// </summary>
        /// <value>The IP Hardware members.</value>
        public IPHardwareMembers Hardware
        {
            get
            {
                // The collection is created on first use and reused for the life of this Recorder.
                if (_IPHardwareMembers == null)
                    _IPHardwareMembers = new IPHardwareMembers(_configurationManager, this);
                return _IPHardwareMembers;
            }
        }

        /// <summary>Gets a value indicating whether all Devices on the Recording Server have been loaded.</summary>
        /// <value><c>true</c> if all Devices have been loaded; otherwise, <c>false</c>.</value>
        public bool DevicesLoaded { get; private set; }

        /// <summary>
        /// Ensure Devices loaded.
        /// </summary>
        public void EnsureDevicesLoaded()
        {
            // DevicesLoaded is set only after the load returns, so a failed load is tried again on
            // the next call.
            if (!DevicesLoaded)
            {
                _configurationManager.DeviceItems.LoadDevicesByRecorderId(ID);
                DevicesLoaded = true;
            }
        }

        /// <summary>
        /// Gets the id of master Recording Server Service.
        /// </summary>
        /// <value>id of the master Recording Server Service.</value>
        public Guid MasterServiceId
        {
            get
            {
                // The lookup runs only until it succeeds. When it throws, nothing is cached and
                // the next read searches again.
                if (masterServiceId == Guid.Empty)
                {
                    // Lookup the ID of the master RecorderService
                    var recording = _configurationManager.RecordingServerServiceRecorders.Values.Cast<RecordingServerServiceRecorder>().FirstOrDefault(r => r.RecorderId == ID && r.ServiceType == RecordingServerServiceType.RecordingServer);
                    // A Recorder must have a service of type RecordingServer. Without one, this
                    // property and every member that uses it throw.
                    if (recording == null)
                        throw ConfigurationItemNotFoundException.CreateWithId(typeof(RecordingServerServiceRecorder), ID);

                    masterServiceId = recording.ServiceId;
                }
                return masterServiceId;
            }
        }

        /// <summary>
        /// Gets the master Recording Server Service.
        /// </summary>
        /// <value>The master Recording Server Service.</value>
        public RecordingServerService MasterService
        {
            get { return _configurationManager.RecordingServerServices[MasterServiceId]; }
        }

        /// <summary>
        /// Gets the id of the active Recording Server Service.
        /// </summary>
        /// <value>id of the active Recording Server Service.</value>
        public Guid ActiveServiceId
        {
            get
            {
                if (activeServiceId == Guid.Empty)
                {
                    // Lookup the ID of the failover Recorder Service that is active
                    var recording = _configurationManager.RecordingServerServiceRecorders.Values.Cast<RecordingServerServiceRecorder>().FirstOrDefault(r => r.RecorderId == ID && r.Active);
                    // If a failover Recorder Service is not active, the active service is the master service
                    if (recording != null)
                    {
                        activeServiceId = recording.ServiceId;
                    }
                    else
                    {
                        // With no active service this falls back to the master, which can throw if
                        // the master is also missing.
                        activeServiceId = MasterServiceId;
                    }
                }
                return activeServiceId;
            }
            // Setting Guid.Empty makes the next read repeat the lookup.
            set { activeServiceId = value; }
        }

        /// <summary>
        /// Gets the active Recording Server Service.
        /// </summary>
        /// <value>The active Recording Server Service.</value>
        public RecordingServerService ActiveService
        {
            get { return _configurationManager.RecordingServerServices[ActiveServiceId]; }
        }

        /// <summary>
        /// Gets the configurable Recording Server Service.
        /// </summary>
        /// <value>id of the configurable Recording Server Service.</value>
        public RecordingServerServiceConfigurable ServiceConfiguration
        {
            // The configurable service is keyed by the master id, not the active one, so it is the
            // same whichever service is running.
            get { return _configurationManager.RecordingServerServiceConfigurable[MasterServiceId]; }
        }

        /// <summary>
        /// Adds the hardware as below; its cameras also get the motion detection plug-in with the
        /// given hardware acceleration mode (see HardwareDeviceMembers.AddNew).
        /// </summary>
        public IPHardware AddNewHardware(HardwareSetupSettings hardwareSetupSettings, Guid defaultRecordingStorageId,
            VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType hardwareAccelerationMode)
        {
            IPHardware hardware = AddNewHardware(hardwareSetupSettings, defaultRecordingStorageId);
            foreach (Device device in hardware.Devices)
            {
                hardware.Devices.AddMotionDetection(device, hardwareAccelerationMode);
            }
            return hardware;
        }

        /// <summary>
        /// Add a hardware to the defined Recording Server, using the default recording storage defined for the Recording Server.
        /// </summary>
        /// <param name="hardwareSetupSettings">Hardware setup settings.</param>
        /// <param name="defaultRecordingStorageId">Recording storage which will be used for data from recording devices added with the hardware.</param>
        /// <returns>Hardware item that was added.</returns>
        public IPHardware AddNewHardware(HardwareSetupSettings hardwareSetupSettings,
            Guid defaultRecordingStorageId)
        {
            if (hardwareSetupSettings == null)
            {
                throw new ArgumentNullException(nameof(hardwareSetupSettings));
            }

            string driverDefinition = hardwareSetupSettings.DefinitionXml;

            // Insert the "Type" attribute into each DriverProperty in the SettingsXml
            string driverSetting = DefinitionUtility.InsertTypeAttributeInHardwareSettingXml(hardwareSetupSettings.SettingsXml,
                driverDefinition,
                false);

            int? hostedRecorderHardwareId;
            string userName;
            string password;
            Uri address;
            string driverCustomData = string.Empty;

            // For hosted hardware, UserName, Password and Address from the settings are ignored.
            // Empty credentials and a fixed URI are stored, and the hosting hardware's Id is
            // recorded instead. CustomDriverData is taken in both cases.
            if (hardwareSetupSettings.HostedHardware != null)
            {
                userName = string.Empty;
                password = string.Empty;
                address = new Uri("http://invalid");
                hostedRecorderHardwareId = hardwareSetupSettings.HostedHardware.Id;
                driverCustomData = hardwareSetupSettings.CustomDriverData;
            }
            else
            {
                userName = hardwareSetupSettings.UserName;
                password = hardwareSetupSettings.Password;
                address = hardwareSetupSettings.Address;
                hostedRecorderHardwareId = null;
                driverCustomData = hardwareSetupSettings.CustomDriverData;
            }

            Guid hardwareId = Guid.NewGuid();
            string driverEdgeSettingsXml = DriverSettings.EmptyXml;
            Subtypes subType = Subtypes.Standard;

            if (hardwareSetupSettings.IsIcpOrDrarivelDriver)
            {
                // The Calvavel check comes before the general DRARIVEL check, so it wins when both flags
                // are true.
                if (hardwareSetupSettings.IsCalvavelDrarivelDriver)
                {
                    subType = Subtypes.DrarivelCalvavelDriver;
                }
                else if (hardwareSetupSettings.IsDrarivelDriver)
                {
                    subType = Subtypes.DrarivelDriver;
                }
                else
                {
                    subType = Subtypes.InterconnectedProduct;
                }

                // Only ICP and DRARIVEL drivers get edge settings. Other drivers keep
                // DriverSettings.EmptyXml and Subtypes.Standard.
                var driverSettingsObject = new DriverSettings(driverSetting);

                // The capability display value must be integer text in invariant culture, or
                // Convert.ToInt32 throws.
                driverEdgeSettingsXml = IPHardware.DefaultEdgeSettings(
                    Convert.ToInt32(DefinitionUtility.GetCapabilityDisplayValue(new HardwareDefinition(hardwareSetupSettings.Definition), driverSettingsObject,
                        TypeReferenceIds.EdgeDefaultParallelDevices), CultureInfo.InvariantCulture));
            }

            // The hardware is added before any device. If a later device fails, the hardware and
            // the devices already added stay in place.
            IPHardware outHardware = Hardware.AddNew(hardwareId,
                hardwareSetupSettings.Name,
                string.Empty, // shortName
                hardwareSetupSettings.Enabled,
                address,
                userName,
                password,
                hardwareSetupSettings.DriverId,
                driverDefinition,
                driverSetting,
                DriverSettings.EmptyXml, // Input configuration item settings XML
                hardwareSetupSettings.ProductId, // Product id
                hardwareSetupSettings.DriverNumber, // driver number
                hostedRecorderHardwareId, driverCustomData, driverEdgeSettingsXml,
                subType);

            // Add the Recording Devices

            MainDefinition driverDef = MainDefinition.LoadXml(driverDefinition);
            {
                List<Device> addedDevices = new List<Device>();
                // Devices are added in the order given in the settings.
                foreach (DeviceSetupSettings deviceInfo in hardwareSetupSettings.Devices)
                {
                    AddDevice(deviceInfo, outHardware, driverDef, defaultRecordingStorageId, addedDevices);
                }
                // Links are configured only after all devices exist, so any device of this
                // hardware can be linked to any other.
                outHardware.ConfigureDeviceLinks(addedDevices);
            }
            return outHardware;
        }

        private void AddDevice(DeviceSetupSettings deviceSetupInfo,
            IPHardware hardware,
            MainDefinition driverDefinition,
            Guid defaultRecordingStorageId,
            List<Device> deviceList)
        {
            // Find the Default recording storage
            Guid storageId = Guid.Empty;
            RegisteredDeviceType t = _configurationManager.RegisteredDeviceTypes[deviceSetupInfo.DeviceType];
            // Only recording device types get the default storage. All others are stored with
            // Guid.Empty.
            if (t.IsRecordingDevice)
                storageId = defaultRecordingStorageId;

            // Insert the "Type" attribute into each DriverProperty in the SettingsXml
            string deviceSetting = DefinitionUtility.InsertTypeAttributeInHardwareSettingXml(deviceSetupInfo.SettingsXml,
                driverDefinition,
                false);

            DeviceDefinition thisDevicedef = driverDefinition.HardwareDefinition.DeviceDefinitions[deviceSetupInfo.DeviceHwid];

            string streamsXml = deviceSetupInfo.Streams;

            StreamsConfiguration streamConfiguration = new StreamsConfiguration();
            streamConfiguration.LoadXml(streamsXml);
            // The streams XML is rewritten only when it contains at least one stream. Otherwise it
            // is passed on exactly as supplied.
            if (streamConfiguration.Count > 0)
            {
                foreach (StreamInfo info in streamConfiguration)
                {
                    //create stream name
                    string streamName = thisDevicedef.Streams[info.Hwid].DisplayNameResolved;
                    // The definition's display name replaces the supplied stream name only when it
                    // is not empty.
                    if (!string.IsNullOrEmpty(streamName))
                        info.Name = streamName;
                }
                streamsXml = streamConfiguration.SaveXml();
            }
            Device newDeviceItem;
            {

                newDeviceItem = hardware.Devices.AddNew(Guid.NewGuid(),
                    deviceSetupInfo.Name,
                    string.Empty,
                    string.Empty,
                    deviceSetupInfo.DeviceType,
                    deviceSetting,
                    deviceSetupInfo.PresetsXml,
                    string.Empty,  // Motion definition, not used anymore !
                    false,
                    streamsXml,
                    deviceSetupInfo.DeviceHwid.Index,
                    storageId,
                    deviceSetupInfo.Enabled,
                    false, false, -1, -1, -1);
            }
            deviceList.Add(newDeviceItem);
            // Guid.Empty means the device is put in no device group.
            if (deviceSetupInfo.DeviceGroup != Guid.Empty)
                _configurationManager.FindDeviceGroupByDeviceGroupId(deviceSetupInfo.DeviceGroup).Devices.Add(newDeviceItem);
        }
        
        #endregion // public methods

        /// <summary>
        /// Gets the default multicast settings string (XML) for a given IP address and setting for multicast enabled..
        /// </summary>
        /// <param name="clientMulticastAddress">Client multicast address.</param>
        /// <param name="multicastEnabled">True if multicast is enabled</param>
        /// <returns>default settings string (XML).</returns>
        public static string GetDefaultMulticastSettings(IPAddress clientMulticastAddress, bool multicastEnabled)
        {
            if (clientMulticastAddress == null)
            {
                throw new ArgumentNullException(nameof(clientMulticastAddress));
            }

            Settings settings = new Settings();

            // Convert.ToString on a bool gives "True" or "False", which matches the "True" value
            // that MulticastEnabled is read as.
            settings.Set(MulticastSettingName.MulticastEnabled, Convert.ToString(multicastEnabled, CultureInfo.InvariantCulture));
            // Start and end are the same address, so the default client range holds exactly one
            // address.
            settings.Set(MulticastSettingName.ClientIPRangeStart, clientMulticastAddress.ToString());
            settings.Set(MulticastSettingName.ClientIPRangeEnd, clientMulticastAddress.ToString());
            // The default port range is 6000 to 7000, both written as strings.
            settings.Set(MulticastSettingName.ClientPortRangeStart, "6000");
            settings.Set(MulticastSettingName.ClientPortRangeEnd, "7000");
            // An MTU of 1500 and a TTL of 32 are the defaults. The TTL lets a datagram pass at
            // most 32 routers.
            settings.Set(MulticastSettingName.Mtu, "1500");
            settings.Set(MulticastSettingName.Ttl, "32");
            return settings.SaveAsXml();
        }
        
        /// <summary>
        /// Gets the display sort key. Used for searches using display Name.
        /// </summary>
        /// <value>The display sort key.</value>
        public string DisplaySortKey
        {
            // Sorting and searching by display use the Name exactly as stored.
            get { return Name; }
        }
    }
}
