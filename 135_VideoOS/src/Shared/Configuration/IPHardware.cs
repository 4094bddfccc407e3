using System;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Represent an IP hardware.
	/// </summary>
	public class IPHardware : ICollectionSort, IConfigurationItemRow, IConfigurationItem
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.HardwareRow _datarow;
		private HardwareDeviceMembers _hardwareDeviceMember;
		private VideoOS.Common.DriverSettings _settings;

		/// <summary>
		/// Constructor for an iP hardware.
		/// </summary>
		/// <param name="configurationManager"></param>
		/// <param name="row"></param>
		public IPHardware(ConfigurationManager configurationManager, ConfigurationDataSet.HardwareRow row)
		{
			_configurationManager = configurationManager;
			_datarow = row;
		}

		/// <summary>
		/// The DataRow behind this device.
		/// </summary>
		public DataRow DataRow
		{
			get { return _datarow; }
		}

		/// <summary>
		/// XML containing settings for current hardware.
		/// </summary>
		public string SettingsAsXml
		{
			get
			{
				return this.Settings.SaveAsXml();
			}
			set
			{
				// The row keeps the XML exactly as given, while the getter returns XML saved from
				// the settings object, so the two can differ after the merge.
				_datarow.Settings = value;
				this.Settings.LoadXml(value, VideoOS.Common.SettingsLoadMethod.Merge);
			}
		}

		private void SettingsChanged(object sender, VideoOS.Common.SettingsEventArgs eventarg)
		{
			// Keeps the row's Settings column in step with every change made through the settings
			// object.
			_datarow.Settings = this.Settings.SaveAsXml();
		}

		/// <summary>
		/// Gets the settings of the hardware.
		/// </summary>
		public VideoOS.Common.DriverSettings Settings
		{
			get
			{
				// Built on first access; a null Settings column yields an empty settings object.
				if (_settings == null)
				{
					_settings = new VideoOS.Common.DriverSettings();

					if (!_datarow.IsSettingsNull())
					{
						_settings.LoadXml(_datarow.Settings);
					}

					// Subscribing only after the initial load means that load cannot trigger a
					// write-back to the row. The handler is attached once, when the settings
					// object is first created.
					_settings.SettingsChanged += SettingsChanged;
				}
				return _settings;
			}
		}

        #region IConfigurationItem members

		/// <summary>
		/// The unique ID of the device.
		/// </summary>
		public Guid ID
		{
			// A null or non-GUID IDHardware string throws here.
			get { return new Guid(_datarow.IDHardware); }
			set { _datarow.IDHardware = value.ToString(); }
		}

		/// <summary>
		/// The unique ID of the device driver associated with the device.
		/// </summary>
		public Guid IDHardwareDriver
		{
			get { return new Guid(_datarow.IDHardwareDriver); }
			set { _datarow.IDHardwareDriver = value.ToString(); }
		}

		/// <summary>
		/// Description of the hardware.
		/// </summary>
		public string Description
		{
			get { return _datarow.Description; }
			set { _datarow.Description = value; }
		}

		/// <summary>
		/// Name of the device.
		/// </summary>
		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// Vendor product ID of the hardware.
		/// </summary>
		public string VendorProductID
		{
			get { return _datarow.VendorProductID; }
			set { _datarow.VendorProductID = value; }
		}

		/// <summary>
		/// Get the URI of the device.
		/// </summary>
		public Uri Uri
		{
			// Throws UriFormatException if the stored string is not an absolute URI.
			get { return new Uri(_datarow.URI); }
			set { _datarow.URI = value.ToString(); }
		}

	    public string DefinitionAsXml
	    {
	        get { return _datarow.Definition; }
	        set { _datarow.Definition = value; }
	    }

		/// <summary>
		/// Name of the driver type.
		/// </summary>
		public string Type
		{
			get { return _datarow.Type; }
			set { _datarow.Type = value; }
		}

	    public string LoginID
	    {
	        get { return _datarow.LoginID; }
            set { _datarow.LoginID = value; }
	    }

        public string Password
        {
            // Maps to the EncryptedPassword column; the string passes through unchanged.
            get { return _datarow.EncryptedPassword; }
            set { _datarow.EncryptedPassword = value; }
        }

	    public bool Locked
	    {
	        get { return _datarow.Locked; }
            set { _datarow.Locked = value; }
	    }

		public bool Enabled
		{
			get { return _datarow.Enabled; }
			set { _datarow.Enabled = value; }
		}

		/// <summary>
		/// Gets the Recorder corresponding to IDRecorder
		/// </summary>
		public Recorder Recorder
		{
			// The recorder is looked up through the manager on every get. The setter stores only
			// its ID and throws on null.
			get { return _configurationManager.Recorders[new Guid(_datarow.IDRecorder)]; }
			set { _datarow.IDRecorder = value.ID.ToString(); }
		}

        /// <summary>
        /// Enables specific work with the devices of this hardware item.
        /// </summary>
        public HardwareDeviceMembers Devices
		{
			get
			{
				// Created once per hardware object and reused afterwards.
				if (_hardwareDeviceMember == null)
				{
					_hardwareDeviceMember = new HardwareDeviceMembers(_configurationManager, this);
				}
				return _hardwareDeviceMember;
			}
		}

		#endregion

        public string DisplaySortKey
		{
			get { return this.Name; }
		}
	} // IPHardware
}
