using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;

using VideoOS.Utilities;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// An 'Hardware item' in the Configuration.
    /// </summary>
    public class IPHardware: IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.HardwareRow _datarow;
        private HardwareDeviceMembers _hardwareDeviceMember;
        private MainDefinition _mainDefinition;
        private bool _reloadingSettings;
        private object _datarowLock;
        private HardwareSettingUtilities _settingUtilities;

        /// <summary>
        /// This class encapsulates a configuration item for the Hardware.
        /// </summary>
        /// <param name="configurationManager">the manager necessary to retrieved configuration values</param>
        /// <param name="row">the row data from 'System.Data.DataSet'</param>
        public IPHardware(ConfigurationManager configurationManager, ConfigurationDataSet.HardwareRow row)
        {
            // The row is held by reference, and every property reads and writes it directly, so
            // edits show in the owning DataSet.
            _configurationManager = configurationManager;
            _datarow = row;
            // Serializes access to row fields. The cached main definition uses lock(this) instead.
            _datarowLock = new object();
        }

		/// <summary>
		/// Forces the settings on this item to be refetched.
		/// Note: Use this with care, since it may possibly loose unsaved data on this item.
		/// </summary>
		public void ReloadSettings()
		{
		    // While set, the change handlers skip writing settings back to the row, so loading
		    // from the row cannot rewrite the row being read. Each change still resets the main
		    // definition.
		    _reloadingSettings = true;

			// Settings
			if(_datarow.IsSettingsNull())
			{
				// A null Settings column empties the cached settings rather than keeping stale
				// values.
				Settings.Clear();
			}
			else
			{
				Settings.LoadXml(_datarow.Settings, SettingsLoadMethod.Update);
			}
			// Event and edge settings are cleared first, then reloaded only if the row holds XML.
			// Edge settings treat an empty string like null.
			EventSettings.Clear();
			if(!_datarow.IsEventSettingsNull())
			{
				EventSettings.LoadXml(_datarow.EventSettings, SettingsLoadMethod.Update);
			}

		    EdgeSettings.Clear();
		    if (!string.IsNullOrEmpty(_datarow.EdgeSettings))
		    {
		        EdgeSettings.LoadXml(_datarow.EdgeSettings, SettingsLoadMethod.Update);
            }

		    _reloadingSettings = false;
		}

		/// <summary>
		/// Forces the whole object to be refetched from the configuration database
		/// Note: Use this with care since it will loose some unsaved data.
		/// Data Devices have to be refetched explicitly afterwards.
		/// </summary>
		public void Refresh()
		{
			// The row id is stored as a string. new Guid throws FormatException if it is not a
			// valid GUID.
			using (ConfigurationDataSet ds = _configurationManager.dataLoader.GetHardwareByHardwareId(new Guid(_datarow.IDHardware)))
			{
				// Manager event handling is switched off while the row is overwritten, so the
				// manager does not react to the copy.
				_configurationManager.DisableEventHandling = true;
				// Anything other than exactly one returned row leaves the current row untouched.
				if (ds.Hardware.Rows.Count == 1)
				{
					ConfigurationDataSet.HardwareRow row = ds.Hardware.Rows[0] as ConfigurationDataSet.HardwareRow;
					if (row != null)
					{
						// BeginLoadData suspends notifications, index maintenance and constraints
						// while the whole ItemArray is replaced. AcceptChanges then marks the row
						// Unchanged, so the fetched values do not show as pending edits.
						_datarow.Table.BeginLoadData();
						// Cached Settings, EventSettings, EdgeSettings and the main definition are
						// not touched here; ReloadSettings and ResetMainDefinition must be called
						// for that.
						_datarow.ItemArray = row.ItemArray;
						_datarow.AcceptChanges();
						_datarow.Table.EndLoadData();
					}
				}
				_configurationManager.DisableEventHandling = false;
			}
		}

		/// <summary>
		/// The datarow for direct access
		/// </summary>
		public DataRow DataRow
        {
            [DebuggerStepThrough]
            get
            {
                return _datarow;
            }
        }

		/// <summary>
		/// The unique ID of the device. It can be used in future connections to identify the device.
		/// </summary>
		public Guid ID
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return new Guid(_datarow.IDHardware);
                }
            }
        }

        /// <summary>
        /// Get or set the diplay name - the name of this Hardware as displayed in management and clients.
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.Name;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    // Characters invalid in XML are stripped before storing, so a later read can
                    // differ from the value assigned.
                    _datarow.Name = value.RemoveInvalidXmlChars();
                }
            }
        }

        /// <summary>
        /// Get or set the description of the Hardware.
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.Description;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.Description = value.RemoveInvalidXmlChars();
                }
            }
        }

        /// <summary>
        /// Returns the Settings as an xml representation.
        /// </summary>
        public string SettingsAsXml
        {
            get
            {
                lock (_datarowLock)
                {
                    // A null column reads as DriverSettings.EmptyXml, never as null.
                    return _datarow.IsSettingsNull() ? DriverSettings.EmptyXml : _datarow.Settings;
                }
            }
        }

        /// <summary>
        /// Returns the EventSettings as an xml representation.
        /// </summary>
        public string EventSettingsAsXml
        {
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.IsEventSettingsNull() ? DriverSettings.EmptyXml : _datarow.EventSettings;
                }
            }
        }

        /// <summary>
        /// Returns the combined definition that is Hardware + Device specific. 
        /// Use this definition to interpret setting information.
        /// </summary>
        private MainDefinition GetMainDefinitionWithUpdatedSettings()
        {
            // Hardware settings come first, followed by each device's settings in Devices order.
            // MainDefinition.LoadXml receives them in that order.
            List<string> settingsAsXmlList = new List<string>() { SettingsAsXml };
            foreach (Device device in Devices)
            {
                settingsAsXmlList.Add(device.SettingsAsXml);
            }

            string hardwareDefinitionXml;
            lock (_datarowLock)
            {
                // The definition text is shared and looked up by the digest stored on this row,
                // not held per hardware.
                hardwareDefinitionXml = _configurationManager.HardwareDefinitionItems.GetHardwareDefinitionByDigest(_datarow.C18NDigest).Definition;
            }
            return MainDefinition.LoadXml(hardwareDefinitionXml, settingsAsXmlList);
        }

        /// <summary>
        /// Resets main definition. That is, the main definition is discarded, and the generated main definition is retrieved.
        /// </summary>
        internal void ResetMainDefinition()
        {
            // lock(this) guards only the cached main definition; row fields are guarded by
            // _datarowLock.
            lock (this)
            {
                _mainDefinition = null;
            }
        }

        /// <summary>
        /// Returns the combined definition that is Hardware + Device specific. 
        /// Use this definition to interpret setting information.
        /// </summary>
        public MainDefinition MainDefinition
        {
            get
            {
                // Built at most once until ResetMainDefinition clears it.
                // GetMainDefinitionWithUpdatedSettings takes _datarowLock inside this lock, so the
                // order is this, then _datarowLock. Taking them in the other order elsewhere could
                // deadlock.
                lock (this)
                {
                    if (_mainDefinition != null)
                    {
                        return _mainDefinition;
                    }
                    _mainDefinition = GetMainDefinitionWithUpdatedSettings();
                }
                return _mainDefinition;
            }
        }

        /// <summary>
        /// Returns the Hardware definition for the Driver as an object representation. 
        /// See also 'MainDefinition' for added information about settings
        /// </summary>
        public HardwareDefinition Definition => MainDefinition.HardwareDefinition;

        /// <summary>
        /// Returns true if this item's definition is already loaded, false otherwise.
        /// </summary>
        public bool IsDefinitionLoaded
        {
            get
            {
                lock (this)
                {
                    return _mainDefinition != null;
                }
            }
        }

        #region HardwareSettings wrapper

        /// <summary>
        /// Called when settings changed
        /// </summary>
        private void SettingsChanged(object sender, SettingsEventArgs eventarg)
        {
            // Writes the whole serialized settings back to the row unless a reload is filling them
            // from the row.
            if(!_reloadingSettings)
            {
                lock (_datarowLock)
                {
                    _datarow.Settings = _settings.SaveAsXml();
                }
            }
		    // Always reset, because the main definition is built from the hardware and device
		    // settings XML.
		    ResetMainDefinition();
        }

		/// <summary>
		/// Called when event settings changed
		/// </summary>
		private void EventSettingsChanged(object sender, SettingsEventArgs eventarg)
		{
			if(!_reloadingSettings)
			{
				lock (_datarowLock)
				{
				    _datarow.EventSettings = _eventSettings.SaveAsXml();
				}
			}
            ResetMainDefinition();
        }

        public HardwareSettingUtilities SettingUtilities
        {
            get
            {
                if(_settingUtilities == null)
                {
                    // Created once around whatever instance Settings returns on first access.
                    _settingUtilities = new HardwareSettingUtilities(Settings);
                }
                return _settingUtilities;
            }
        }

        /// <summary>
        /// The Settings (normally from Hardware Settings view).
        /// The 'Recorder' determines whether the editing of these settings for the 'Hardware' are allowed or not.
        /// Typically only local recorders allows the editing.
        /// </summary>
        public DriverSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    // Loaded with Reload before the change handler is attached, so the initial
                    // load does not write back to the row.
                    _settings = new DriverSettings();

                    lock (_datarowLock)
                    {
                        if (!_datarow.IsSettingsNull())
                        {
                            _settings.LoadXml(_datarow.Settings, SettingsLoadMethod.Reload);
                        }
                        _settings.SettingsChanged += SettingsChanged;
                    }
                }
                return _settings;
            }
        }
        private DriverSettings _settings;

        /// <summary>
        /// The Event Settings (normally from Events view).
        /// The 'Recorder' determines whether the editing of these settings for the 'Hardware' are allowed or not.
        /// Typically only local recorders allows the editing.
        /// </summary>
        public DriverSettings EventSettings
        {
            get
            {
                if (_eventSettings == null)
                {
                    _eventSettings = new DriverSettings();

                    lock (_datarowLock)
                    {
						if (!_datarow.IsEventSettingsNull())
						{
							_eventSettings.LoadXml(_datarow.EventSettings, SettingsLoadMethod.Reload);
						}
						_eventSettings.SettingsChanged += EventSettingsChanged;
					}
                }
                return _eventSettings;
            }
        }
        private DriverSettings _eventSettings;

		#endregion

		/// <summary>
		/// Get or set the id of the Hardware driver (driver).
		/// </summary>
		public Guid IDHardwareDriver
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return new Guid(_datarow.IDHardwareDriver);
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    // Stored as the GUID's default string form, which the getter parses back.
                    _datarow.IDHardwareDriver = value.ToString();
                }
            }
        }

        /// <summary>
        /// Get the id of the Recording Server that is used for the hardware.
        /// </summary>
        public Guid IDRecorder
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return new Guid(_datarow.IDRecorder);
                }
            }
        }

        /// <summary>
        /// Get or set the hardware vendor.
        /// </summary>
        public string ProductId
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.VendorProductID;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.VendorProductID = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the driver number.
        /// </summary>
        /// <value>The driver number.</value>
        public int DriverNumber
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.DriverNumber;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.DriverNumber = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the driver proxy name.
        /// </summary>
        /// <value>The driver proxy name.</value>
        public string DriverProxyName
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.DriverProxyName;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.DriverProxyName = value;
                }
            }
        }

        /// <summary>
        /// Get or set the uri address of the Hardware. This normally follows the uri scheme sw://transport/proxy-name/endpoint-id
        /// See also 'IDRecorder' for more information about settings.
        /// </summary>
        public Uri Uri
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    // Throws UriFormatException if the stored text is not an absolute URI.
                    return new Uri(_datarow.URI);
                }
            }
            [DebuggerStepThrough]
            set
            {
                // Null is rejected here, so the row always receives value.ToString().
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                lock (_datarowLock)
                {
                    _datarow.URI = value.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the Hardware definition for the Driver as an xml representation. 
        /// This can be use to populate or save in a file etc.
        /// </summary>
        public string DefinitionAsXml
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _configurationManager.HardwareDefinitionItems.GetHardwareDefinitionByDigest(_datarow.C18NDigest).Definition;
                }
            }
        }

        /// <summary>
        /// Set the definition for the hardware - typically done by the discovery during initial configuration, but could also be
        /// done as an manual step.
        /// </summary>
        /// <param name="definitionXml">the Hardware definition for the Driver as an xml representation.</param>
        /// <returns>true if hardware settings are modified</returns>
        public bool SetHardwareDefinition(string definitionXml)
        {
            // Hardware-specific parts are stripped before the digest is computed. Units with the
            // same definition therefore share one digest and one stored definition.
            definitionXml = DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(definitionXml);
            string hardwareDefinitionDigest = DefinitionUtility.CreateUniqueHardwareDefinitionKey(definitionXml);

            lock (_datarowLock)
            {
                // With the same digest nothing is touched and false is returned, which tells
                // callers that no hardware settings were modified.
                if (hardwareDefinitionDigest == _datarow.C18NDigest)
                {
                    return false;
                }

                _datarow.C18NDigest = hardwareDefinitionDigest;

                IPHardwareDefinition existingHardwareDefinitionRow;
                // A new digest gets its definition added. An existing one that is Unchanged is
                // switched to Added with SetAdded, so it appears among the DataSet's pending
                // changes again alongside this row. Definition rows already Added or Modified are
                // left as they are.
                if (!_configurationManager.HardwareDefinitionItems.TryGetHardwareDefinitionByDigest(hardwareDefinitionDigest, out existingHardwareDefinitionRow))
                {
                    _configurationManager.HardwareDefinitionItems.AddNew(hardwareDefinitionDigest, definitionXml);
                }
                else if (existingHardwareDefinitionRow.DataRow.RowState == DataRowState.Unchanged)
                {
                    existingHardwareDefinitionRow.DataRow.SetAdded();
                }

                return true;
            }
        }

        /// <summary>
        /// Get or set the lodind id used, for example, to authenticate to the operating system of the hardware
        /// </summary>
        public string LoginID
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.LoginID;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    // CredentialsLastModified is stamped in UTC only when the login actually
                    // changes. Assigning the same value keeps the old stamp.
                    if(_datarow.LoginID != value)
                    {
                        _datarow.LoginID = value;
                        _datarow.CredentialsLastModified = DateTime.UtcNow;
                    }
                }
            }
        }

        /// <summary>
        /// Get or set the password used, for example, to authenticate to the operating system of the hardware
        /// The password is encryptedon save and returned as-is - i.e. encrypted on read
        /// </summary>
		public string Password
        {
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.EncryptedPassword;
                }
            }
            set
            {
                lock (_datarowLock)
                {
                    // The value is always stored as given, and the getter returns whatever is
                    // stored. The stamp moves only when the new value differs from the previous
                    // one.
                    string currentValue = _datarow.EncryptedPassword;
                    _datarow.EncryptedPassword = value;
                    if (value != currentValue)
                    {
                        _datarow.CredentialsLastModified = DateTime.UtcNow;
                    }
                }
            }
        }

        /// <summary>
        /// Get or set whether this hardware is enabled or disabled.
        /// </summary>
        public bool Enabled
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.Enabled;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.Enabled = value;
                }
            }
        }

        /// <summary>
        /// The date and time when anything on the hardware item was modified the last time for routine sync purpose.
        /// </summary>
        public DateTime LastModified
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.LastModified;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.LastModified = value;
                }
            }
        }

        /// <summary>
        /// The date and time for last "credentialsLastModified" updatet.
        /// </summary>
        public DateTime? CredentialsLastModified
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    // A null column maps to null instead of the typed row's exception on reading
                    // DBNull.
                    return _datarow.IsCredentialsLastModifiedNull() ? (DateTime?)null : _datarow.CredentialsLastModified;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    if (value.HasValue)
                    {
                        _datarow.CredentialsLastModified = value.Value;
                    }
                    else
                    {
                        // Null clears the column to DBNull rather than storing a default date.
                        _datarow.SetCredentialsLastModifiedNull();
                    }
                }
            }
        }

        /// <summary>
        /// The date and time for last "hardwareDataLastModified" updatet.
        /// </summary>
        public DateTime? HardwareDataLastUpdated
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return _datarow.IsHardwareDataLastUpdatedNull() ? (DateTime?)null : _datarow.HardwareDataLastUpdated;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    if (value.HasValue)
                    {
                        _datarow.HardwareDataLastUpdated = value.Value;
                    }
                    else
                    {
                        _datarow.SetHardwareDataLastUpdatedNull();
                    }
                }
            }
        }

        /// <summary>
        /// Get the 'recorder' used by this Hardware item. 
        /// </summary>
        public Recorder Recorder
        {
            get
            {
                Guid recorderId;
                lock (_datarowLock)
                {
                    // The id is read under the row lock, but the recorder lookup runs after the
                    // lock is released.
                    recorderId = new Guid(_datarow.IDRecorder);
                }
                return _configurationManager.Recorders[recorderId];
            }
        }

        /// <summary>
        /// The collection of devices
        /// </summary>
        public HardwareDeviceMembers Devices
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                if (_hardwareDeviceMember == null)
                {
                    _hardwareDeviceMember = new HardwareDeviceMembers(_configurationManager, this);
                }
                return _hardwareDeviceMember;
            }
        }

        /// <summary>
        /// Locates the id of the hosted hardware item from the hardwares database record.
        /// Note, that this is normally fetched initially by default
        /// </summary>
        public int HostedHardwareId
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    // A typed DataSet row throws when this column is null, so check
                    // HasHostedHardware first.
                    return _datarow.HostedHardware_id;
                }
            }
        }

        /// <summary>
        /// Dertermines whether the current hardware is running under another hardware.
	    /// I.e. Should the hardware be displayed or not
        /// </summary>
        public bool HasHostedHardware
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return !_datarow.IsHostedHardware_idNull();
                }
            }
        }

        /// <summary>
        /// Locates the hosted hardware item from the hardwares database record .
	    /// Null if none exists.
        /// Note, that this is normally already fetched initially by default
        /// </summary>
        public HostedHardware HostedHardware
        {
            get
            {
                lock (_datarowLock)
                {
                    // The nested property reads take _datarowLock again. Monitor locks are
                    // re-entrant, so this does not block.
                    return HasHostedHardware ? _configurationManager.HostedHardwareItems.GetHostedHardwareById(HostedHardwareId) : null;
                }
            }
        }
        
        /// <summary>
        /// Returns the serialized camera data within the password fields
        /// </summary>
        public string CameraData
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    return ((ConfigurationDataSet.HardwareRow)DataRow).CameraData;
                }
            }
        }

        /// <summary>
        /// True when the hardware has no camera data.
        /// </summary>
        public bool IsCameraDataNull()
        {
            return ((ConfigurationDataSet.HardwareRow)DataRow).IsCameraDataNull();
        }

        /// <summary>
        /// Resolves login and password with user and password from the camera list
        /// </summary>
        public string ResolveCameraData(string userName, string password)
        {
            return ((ConfigurationDataSet.HardwareRow)DataRow).ResolveCameraData(userName, password);
        }

        #region EdgeSettings

        private Settings _edgeSettings;

        /// <summary>
        /// Called when edgeSettings changes
        /// </summary>
        private void EdgeSettingsChanged(object sender, SettingsEventArgs eventarg)
        {
            if (!_reloadingSettings)
            {
                lock (_datarowLock)
                {
                    // Edge settings are not part of the main definition, so unlike the other
                    // handlers this one does not reset it.
                    _datarow.EdgeSettings = _edgeSettings.SaveAsXml();
                }
            }
        }

        /// <summary>
        /// Gets the EdgeSettings (normally from Added recording server).
        /// The 'recorder' determines whether the editing of these settings for the 'hardware' are allowed or not.
        /// Typically only local recorders allows the editing.
        /// </summary>
        /// <value>The edge settings.</value>
        public Settings EdgeSettings
        {
            get
            {
                if (_edgeSettings == null)
                {
                    _edgeSettings = new Settings();
                    lock (_datarowLock)
                    {
                        // A null or empty column starts from empty Settings.
                        if (!string.IsNullOrEmpty(_datarow.EdgeSettings))
                        {
                            _edgeSettings.LoadXml(_datarow.EdgeSettings, SettingsLoadMethod.Reload);
                        }
                        _edgeSettings.SettingsChanged += EdgeSettingsChanged;
                    }
                }
                return _edgeSettings;
            }
        }

        #endregion

        /// <summary>
        /// The subtype of this hardware
        /// </summary>
        /// <value>The subtype.</value>
        public Subtypes Subtype
        {
            [DebuggerStepThrough]
            get
            {
                lock (_datarowLock)
                {
                    // Stored as an int and cast back without checking that it is a defined
                    // Subtypes value.
                    return (Subtypes)_datarow.SubType;
                }
            }
            [DebuggerStepThrough]
            set
            {
                lock (_datarowLock)
                {
                    _datarow.SubType = (int) value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is interconnected product.
        /// </summary>
        public bool IsInterconnectedProduct => Subtype.HasFlag(Subtypes.InterconnectedProduct);

        /// <summary>
        /// Gets a value indicating whether this instance is DRARIVEL driver.
        /// </summary>
        public bool IsDrarivelDriver => DriverNumbering.IsDrarivelDriverSubtype(Subtype);

        /// <summary>
        /// Gets a value indicating whether this instance is ICP or DRARIVEL driver.
        /// </summary>
        public bool IsIcpOrDrarivelDriver => IsInterconnectedProduct || IsDrarivelDriver;

        /// <summary>
        /// Determines whether hardware has at least one device supporting edge retrieval profiles
        /// </summary>
        public bool IsEdgeSupported => Devices.Any(x => x.SettingUtilities.IsEdgeStorageSupported);

        /// <summary>
        /// Does the hardware have a management url command implemented
        /// </summary>
        public bool HasConfigurationUrl => Definition.GetCapabilityDisplayValue(Settings, VideoOS.Common.Integration.Definition.TypeReferenceIds.RemoteLogOnAddress) != null;

        /// <summary>
        /// Determines whether driver number is a VPS driver
        /// </summary>
        /// <returns></returns>
        public bool IsVpsProduct => DriverNumbering.IsVpsDriver(DriverNumber);

        /// <summary>
        /// Determines whether this is a Digital Device driver
        /// </summary>
        /// <returns></returns>
        public bool IsDigitalDeviceDriver => DriverNumbering.IsDigitalDeviceDriver(DriverNumber);

        /// <summary>
        /// Configures the device links.
        /// </summary>
        /// <param name="deviceList">The device list.</param>
        public void ConfigureDeviceLinks(IList<Device> deviceList)
        {
            if (deviceList == null)
            {
                throw new ArgumentNullException(nameof(deviceList), "deviceList can not be null");
            }

            // Only cameras are link sources; audio and metadata devices are only link targets.
            // Device type names are compared case-sensitively.
            foreach (Device device in deviceList.Where(d => RegisteredDeviceType.IsCamera(d.DeviceType)))
            {
                // ICP hardware links by configured device ids; other hardware links by channel
                // index.
                if (IsInterconnectedProduct)
                {
                    // relatedMetadata is the same list as linkedDeviceIds, not a copy. It ends up
                    // holding the microphone id, the speaker id, then each metadata id.
                    List<string> linkedDeviceIds = new List<string>();
                    linkedDeviceIds.Add(device.Settings.GetValueByTypeId(device.Hwid.Text, VideoOS.Common.Integration.Definition.TypeReferenceIds.ICPRelatedMicrophone.ToString()));
                    linkedDeviceIds.Add(device.Settings.GetValueByTypeId(device.Hwid.Text, VideoOS.Common.Integration.Definition.TypeReferenceIds.ICPRelatedSpeaker.ToString()));
                    List<string> relatedMetadata = linkedDeviceIds;
                    string icpRelatedMetadata = device.Settings.GetValueByTypeId(device.Hwid.Text, VideoOS.Common.Integration.Definition.TypeReferenceIds.ICPRelatedMetadataIds.ToString());
                    if (!string.IsNullOrEmpty(icpRelatedMetadata))
                    {
                        // For example, "m1;m2" adds "m1" and "m2"; an empty or null value adds
                        // nothing.
                        relatedMetadata.AddRange(icpRelatedMetadata.Split(';'));
                    }

                    // In the ICP case the candidates come from this hardware's Devices, not from
                    // deviceList.
                    foreach (Device linkedDevice in Devices)
                    {
                        if (linkedDevice.DeviceType == "AudioInput" || linkedDevice.DeviceType == "AudioOutput" 
                            || linkedDevice.DeviceType == "Metadata")
                        {
                            string icpDeviceId = linkedDevice.Settings.GetValueByTypeId(linkedDevice.Hwid.Text, VideoOS.Common.Integration.Definition.TypeReferenceIds.DeviceId.ToString());
                            // A target is linked when its DeviceId matches any related id,
                            // ignoring case. Targets without a DeviceId are never linked.
                            if (!string.IsNullOrEmpty(icpDeviceId) && relatedMetadata.Any(x => string.Equals(x, icpDeviceId, StringComparison.OrdinalIgnoreCase)))
                            {
                                _configurationManager.DeviceLinks.Add(device.ID, linkedDevice.ID);
                            }
                        }
                    }
                }
                else
                {
                    // Candidates come from deviceList. A camera at Hwid index 1 links to every
                    // AudioInput, AudioOutput and Metadata device at index 1.
                    foreach (Device linkedDevice in deviceList)
                    {
                        if (linkedDevice.DeviceType == "AudioInput" || linkedDevice.DeviceType == "AudioOutput"
                            || linkedDevice.DeviceType == "Metadata")
                        {
                            // These are all linked to the same audio / metadata channel - a bit clumsy with this check.
                            if (device.Definition.Hwid.Index == linkedDevice.Definition.Hwid.Index)
                            {
                                _configurationManager.DeviceLinks.Add(device.ID, linkedDevice.ID);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the display sort key.
        /// This is used to have a (normally locale) culture sensitive but easy readable way to sort items that
        /// are intended for users to select from in a list.
        /// </summary>
        /// <value>The display sort key.</value>
        public string DisplaySortKey => Name;

        /// <summary>
        /// Builds a default hardware edge settings xml string.
        /// </summary>
        public static string DefaultEdgeSettings(int defaultParallelDevices)
        {
            Settings settings = new Settings();
            // Values are written with the invariant culture, so the boolean becomes "False" and
            // numbers carry no group separators, e.g. "2048".
            settings.Set("MaxTransferBitrateEnabled", Convert.ToString(false, CultureInfo.InvariantCulture));
            settings.Set("MaxTransferBitrate", Convert.ToString(2048, CultureInfo.InvariantCulture));
            settings.Set("RetrievalTimeSpanEnabled", Convert.ToString(false, CultureInfo.InvariantCulture));
            // Parsing and reformatting yields "18:00" and "06:00", so the default window runs from
            // evening past midnight into the morning.
            settings.Set("RetrievalTimeSpanStart",DateTime.Parse("18:00:00", CultureInfo.InvariantCulture).ToString("HH:mm", CultureInfo.InvariantCulture));
            settings.Set("RetrievalTimeSpanEnd",DateTime.Parse("06:00:00", CultureInfo.InvariantCulture).ToString("HH:mm", CultureInfo.InvariantCulture));
            // Only the parallel device count comes from the caller; every other default is fixed.
            settings.Set("MaxParallelDevices", Convert.ToString(defaultParallelDevices, CultureInfo.InvariantCulture));
            return settings.SaveAsXml();
        }
    }
}
