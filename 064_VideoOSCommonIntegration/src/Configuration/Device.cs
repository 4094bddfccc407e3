using System;
using System.Data;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Wraps one DevicesRow from the configuration data set. Every simple property reads and writes
    /// that row directly, so changes land in the data set at once; Settings, Presets, Definition
    /// and DeviceRecorderPlugins are built on first use and then kept.
    /// </summary>
    public class Device : ICollectionSort, IConfigurationItemRow, IConfigurationItem
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.DevicesRow _datarow;

        private DeviceRecorderPluginMembers _deviceRecorderPlugins;
        private DriverSettings _settings;
        private PtzPresetCollection _presets;
        private DeviceDefinition _definition;

        public Device(ConfigurationManager configurationManager, ConfigurationDataSet.DevicesRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public DataRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            // The row holds the id as a string; a value that is not a valid Guid makes this getter
            // throw a FormatException.
            get { return new Guid(_datarow.IDDevice); }
            set { _datarow.IDDevice = value.ToString(); }
        }

		public Guid IPHardwareID
        {
            get { return new Guid(_datarow.IDHardware); }
            set { _datarow.IDHardware = value.ToString(); }
        }

        /// <summary>
        /// Id of the database that this Device will write to.
        /// </summary>
        public Guid IDMediaDatabase
        {
            get { return new Guid(_datarow.IDMediaDatabase); }
            set { _datarow.IDMediaDatabase = value.ToString(); }
        }

        /// <summary>
        /// Id of the database that this Device will archive to.
        /// </summary>
        public Guid IDArchiveDatabase
        {
            get { return new Guid(_datarow.IDArchiveDatabase); }
            set { _datarow.IDArchiveDatabase = value.ToString(); }
        }

        /// <summary>
        /// Gets a value indicating whether database archive is enabled for this Device
        /// </summary>
        public bool ArchiveEnabled
        {
            get { return _datarow.ArchiveEnabled; }
            set { _datarow.ArchiveEnabled = value; }
        }


        /// <summary>
        /// Camera name, input1, ... ,Microphone, ....
        /// </summary>
        public String Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name = value; }
        }

		public String Description
        {
            get { return _datarow.Description; }
            set { _datarow.Description = value; }
        }

		public String Location
        {
            get { return _datarow.Location; }
            set { _datarow.Location = value; }
        }		

        /// <summary>
        /// The device's index on its hardware (camera 1, 2, ... of an encoder).
        /// </summary>
        public int Index
        {
            get { return _datarow.DeviceIndex; }
            set { _datarow.DeviceIndex = value; }
        }

        public DateTime LastModified
        {
            get { return _datarow.LastModified; }
        }

        /// <summary>
        /// The device's position as Well Known Text ("POINT (x y)"), or null.
        /// </summary>
        public string GisPoint
        {
            get { return _datarow.GisPointString; }
            set { _datarow.GisPointString = value; }
        }

        public double CoverageDirection
        {
            get { return _datarow.CoverageDirection; }
            set { _datarow.CoverageDirection = value; }
        }

        public double CoverageDepth
        {
            get { return _datarow.CoverageDepth; }
            set { _datarow.CoverageDepth = value; }
        }

        public double CoverageFieldOfView
        {
            get { return _datarow.CoverageFieldOfView; }
            set { _datarow.CoverageFieldOfView = value; }
        }

        /// <summary>
        /// The number of the device's icon (its row keeps it as text; 0 when none is set).
        /// </summary>
        public int Icon
        {
            get { return string.IsNullOrEmpty(_datarow.Icon) ? 0 : int.Parse(_datarow.Icon, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The device's stream configuration as XML, or null.
        /// </summary>
        public string Streams
        {
            get { return _datarow.Streams; }
            set { _datarow.Streams = value; }
        }

        /// <summary>
        /// The device's recorded tracks, as the configuration's DeviceTrack rows hold them.
        /// </summary>
        public DeviceTracks Tracks
        {
            get
            {
                var tracks = new DeviceTracks(_configurationManager, ID);
                foreach (ConfigurationDataSet.DeviceTrackRow row in _configurationManager.Dataset.DeviceTrack)
                {
                    if (row.RowState != DataRowState.Deleted && string.Equals(row.IDDevice, ID.ToString(), StringComparison.OrdinalIgnoreCase))
                        tracks.Add(new DeviceTrack(row));
                }
                return tracks;
            }
        }

        /// <summary>
        /// The streams XML of a new device: the first stream of its definition, shown live by
        /// default and recorded to the primary track; empty when the definition has no streams.
        /// </summary>
        public static string GetDefaultStreamXml4NewDevice(DeviceDefinition deviceDefinition, string settingsXml)
        {
            StreamDefinition first = null;
            foreach (StreamDefinition streamDefinition in deviceDefinition.Streams)
            {
                first = streamDefinition;
                break;
            }
            if (first == null)
                return string.Empty;
            var streams = new StreamsConfiguration();
            streams.Add(new StreamInfo(first.ReferenceId, first.Hwid, first.Name, true, true, false, WellKnownDeviceTrackDefinition.Primary));
            return streams.SaveXml();
        }

        /// <summary>
        /// Gets a value indicating whether database support is enabled for this Device
        /// </summary>
        public bool DbEnabled
        {
            get { return _datarow.DbEnabled; }
            set { _datarow.DbEnabled = value; }
        }

        /// <summary>
        /// Gets database settings that is used to initialize database for a Device.
        /// </summary>
        public string DbSettings
        {
            get { return _datarow.DbSettings; }
            set { _datarow.DbSettings = value; }
        }
		
        /// <summary>
        /// Keeps the row's XML in step with the live settings object after each change, so whatever
        /// is saved from the row matches what callers edited.
        /// </summary>
        private void SettingsChanged(object sender, SettingsEventArgs eventarg)
        {
            _datarow.Settings = Settings.SaveAsXml();
        }

        /// <summary>
        /// Same role as SettingsChanged for presets: each change is written back to the row as XML.
        /// </summary>
        public void Presets_Changed(object sender, EventArgs e)
        {
            _datarow.Presets = _presets.SaveAsXml();
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public PtzPresetCollection Presets
        {
            get
            {
                // Built once from the row. A null Presets column gives an empty object. The
                // Changed handler is hooked only here, so edits made through this instance are the
                // only ones copied back to the row.
                if (_presets == null)
                {
                    _presets = new PtzPresetCollection();
                    if (!_datarow.IsPresetsNull())
                    {
                        _presets.LoadXml(_datarow.Presets);
                    }
                    _presets.Changed += new EventHandler(Presets_Changed);
                }
                return _presets;
            }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public string PresetsAsXml
        {
            get
            {
                return Presets.SaveAsXml();
            }
            set
            {
                // The row is set to the given XML first, then the cached object reloads it. If the
                // object is created here for the first time, it loads the new row value before the
                // reload.
                _datarow.Presets = value;
                Presets.LoadXml(value);
            }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public DriverSettings Settings
        {
            get
            {
                // Same lazy pattern as Presets. A null Settings column gives default settings, and
                // the SettingsChanged hook keeps the row up to date afterwards.
                if (_settings == null)
                {
                    _settings = new DriverSettings();
                    if (!_datarow.IsSettingsNull())
                    {
                        _settings.LoadXml(_datarow.Settings);
                    }
                    _settings.SettingsChanged += SettingsChanged;
                }
                return _settings;
            }
        }

        /// <summary>
        /// The utilities over this device's section of its settings.
        /// </summary>
        public DeviceSettingUtilities SettingUtilities
        {
            get { return new DeviceSettingUtilities(Settings, Hwid.Type, Hwid.Index); }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public string SettingsAsXml
        {
            get
            {
                return Settings.SaveAsXml();
            }
            set
            {
                _datarow.Settings = value;
                Settings.LoadXml(value);
            }
        }

        /// <summary>
        /// The device's hardware id: its type and its index on the hardware.
        /// </summary>
        public DeviceHwid Hwid
        {
            get { return new DeviceHwid(DeviceType, _datarow.DeviceIndex); }
        }

        /// <summary>
        /// The device type, one of Camera, Microphone, InputEvent, Output, Metadata
        /// </summary>
        public string DeviceType
        {
            // Trimmed because the stored value may carry padding; callers such as
            // IsRecordingDevice use it as a lookup key.
            get { return _datarow.DeviceType.Trim(); }
            set { _datarow.DeviceType = value; }
        }

        /// <summary>
        /// The IP Hardware containing this device
        /// </summary>
        public IPHardware IPHardware
        {
            // Looked up on each read through the manager's hardware collection, so a changed
            // IDHardware takes effect at once.
            get { return _configurationManager.IPHardwareCollection[new Guid(_datarow.IDHardware)]; }
            set { _datarow.IDHardware = value.ID.ToString(); }
        }

		/// <summary>
		/// Determines whether the device is locked. Locked devices will not be changed by the system.
		/// </summary>
		public bool Locked
        {
            get { return _datarow.Locked; }
            set { _datarow.Locked = value; }
        }

        /// <summary>
        /// Determines whether the device is enabled
        /// </summary>
        public bool Enabled
        {
            get { return _datarow.Enabled; }
            set { _datarow.Enabled = value; }
        }

        /// <summary>
        /// The device's short name (shown where the name does not fit).
        /// </summary>
        public string ShortName
        {
            get { return _datarow.ShortName; }
            set { _datarow.ShortName = value; }
        }

        public bool MulticastEnabled
        {
            get { return _datarow.MulticastEnabled; }
            set { _datarow.MulticastEnabled = value; }
        }

        public bool DisableOnFailover
        {
            get { return _datarow.DisableOnFailover; }
            set { _datarow.DisableOnFailover = value; }
        }

        public bool FailoverLiveOnly
        {
            get { return _datarow.FailoverLiveOnly; }
            set { _datarow.FailoverLiveOnly = value; }
        }

        /// <summary>
        /// The PTZ session timeouts of the device in seconds; -1 when the system's setting applies.
        /// </summary>
        public int PtzManualSessionTimeout
        {
            get { return _datarow.PtzManualSessionTimeout; }
            set { _datarow.PtzManualSessionTimeout = value; }
        }

        public int PtzReservedSessionTimeout
        {
            get { return _datarow.PtzReservedSessionTimeout; }
            set { _datarow.PtzReservedSessionTimeout = value; }
        }

        public int PtzExtendedManualSessionTimeout
        {
            get { return _datarow.PtzExtendedManualSessionTimeout; }
            set { _datarow.PtzExtendedManualSessionTimeout = value; }
        }

        public bool IsInterconnectedProduct => IPHardware.IsInterconnectedProduct;

        public bool IsIcpOrDrarivelDriver => IPHardware.IsIcpOrDrarivelDriver;

        /// <summary>
        /// Drops the settings read so far: the next read of Settings parses the row again.
        /// </summary>
        public void ClearSettings()
        {
            if (_settings != null)
                _settings.SettingsChanged -= SettingsChanged;
            _settings = null;
        }

        /// <summary>
        /// Shortcut of the device
        /// </summary>
        public string Shortcut
        {
            get { return _datarow.Shortcut; }
            set { _datarow.Shortcut = value; }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public DeviceDefinition Definition
        {
            get
            {
                // Parsed once from the owning hardware's definition XML and then cached. A later
                // change to the hardware definition or to this device's ID is not picked up by
                // this instance.
                if (_definition == null)
                {
                    MainDefinition mainDefinition = MainDefinition.LoadXml(IPHardware.DefinitionAsXml);
                    _definition = mainDefinition.HardwareDefinition.GetDeviceDefinition(this.Hwid);
                }
                return _definition;
            }
        }

        /// <summary>
        /// Settings for plugins working as recorders (recording, playback, motion etc)
        /// </summary>
        public DeviceRecorderPluginMembers DeviceRecorderPlugins
        {
            get
            {
                if (_deviceRecorderPlugins == null)
                {
                    _deviceRecorderPlugins = new DeviceRecorderPluginMembers(_configurationManager, this);
                }
                return _deviceRecorderPlugins;
            }
        }

        public bool IsRecordingDevice
        {
            get
            {
                // DeviceType must be a key in RegisteredDeviceTypes, or the lookup fails before
                // IsRecordingDevice is read.
                return _configurationManager.RegisteredDeviceTypes[DeviceType].IsRecordingDevice;
            }
        }

        /// <summary>
        /// Sorting and display ordering use the device name.
        /// </summary>
        public string DisplaySortKey { get { return Name; } }
    }
}
