using System;
using VideoOS.Shared.Configuration.DataSet;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Represents a collection of Device configuration objects.
	/// </summary>
	public class Devices : CollectionBase
	{
		/// <summary>
		/// Create an Devices collection containing all IP devices defined on the system represented by the manager argument.
		/// </summary>
		/// <param name="manager">The ConfigurationManager instance to search for devices.</param>
		public Devices(ConfigurationManager manager) : base(manager, (DataTable)manager.Dataset.Devices, (GroupsBase)manager.DeviceGroups)
		{
		}

		/// <summary>
		/// Set only by the filtered constructor; null in the full collection.
		/// </summary>
		string _deviceType;

		/// <summary>
		/// Create a devices collection containing all devices with a specific type defined on the system represented by the manager argument.
		/// </summary>
		/// <param name="manager">The ConfigurationManager instance to search for devices.</param>
		/// <param name="deviceType">Device type to search for. Must match a value in DeviceType.TypeID.</param>
		public Devices(ConfigurationManager manager, string deviceType)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Devices;
			_groups = manager.DeviceGroups;
			_deviceType = deviceType;

			DataView _dataView = new DataView(_table);
			// Single quotes are doubled so a type name cannot break the filter expression; a null
			// type means no filter.
			_dataView.RowFilter = deviceType == null ? "" : "DeviceType='" + deviceType.Replace("'", "''") + "'";
			foreach (DataRowView row in _dataView)
			{
				ConfigurationDataSet.DevicesRow dr = (ConfigurationDataSet.DevicesRow)row.Row;
				// Filtered collections hold the manager's own Device instances, so changes show up
				// in both.
				Device device = _configurationManager.Devices[new Guid(dr.IDDevice)];
				if (device != null)
					Dictionary.Add(device.ID, device);
			}
		}

		/// <summary>
		/// Create a devices collection containing devices with a specific type.
		/// </summary>
		/// <param name="deviceType">Device type to check for.</param>
		/// <returns></returns>
		public Devices Filter(string deviceType)
		{
			return new Devices(_configurationManager, deviceType);
		}

		/// <summary>
		/// The device with a given GUID.
		/// </summary>
		public Device this[Guid ID]
		{
			get { return base[ID] as Device; }
		}

		/// <summary>
		/// Return an IP device configuration object for a given data row.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public override IConfigurationItem GetInstance(DataRow row)
		{
			return new Device(_configurationManager, row as VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.DevicesRow);
		}

		/// <summary>
		/// Check if the item belongs in any auto-insert-new groups.
		/// </summary>
		/// <param name="item"></param>
		protected override void CheckAutoGroupAdd(IConfigurationItem item)
		{
			foreach (DeviceGroup deviceGroup in _groups.Values)
				if (deviceGroup.AutoInsertNew && deviceGroup.DeviceType == ((Device)item).DeviceType && !deviceGroup.Members.Contains((Device)item))
					deviceGroup.Members.Add(item);
		}

		/// <summary>
		/// Add a new device configuration object with the provided properties.
		/// </summary>
		/// <param name="ID">GUID identifying the new device.</param>
		/// <param name="IDMediaDatabase">The media database identifier (not used on new systems)</param>
		/// <param name="IDArchiveDatabase">The old video archive database identifier (not used on new systems)</param>
		/// <param name="name">Name of the new device.</param>
		/// <param name="description">Description of the new device</param>
		/// <param name="location">Description</param>
		/// <param name="archiveEnabled">Is archiving enabled.</param>
		/// <param name="deviceType">Device type (GUID)</param>
		/// <param name="hardware">Hardware instance this device belongs to.</param>
		/// <param name="settings">Settings (defined by the recorder implementation).</param>
		/// <param name="presets">Current stored video stream parameters.</param>
		/// <param name="locked">Device is locked.</param>
		/// <param name="dbEnabled">Not used.</param>
		/// <param name="dbSettings">Not used.</param>
		/// <param name="shortcut">Shortcut for device.</param>
		/// <returns></returns>
		public Device Add(Guid ID, 
						Guid IDMediaDatabase,
						Guid IDArchiveDatabase,
						bool archiveEnabled,
						
						string name, 
						string description,
						string location,
						string deviceType,
						IPHardware hardware,
						string settings,
						string presets,
						bool locked,
						bool dbEnabled,
						string dbSettings,
						string shortcut)
		{
			// Only the manager's master collection creates dataset rows; any other instance
			// delegates to it and then also keeps the device locally.
			if (this.Equals (_configurationManager.Devices))
				return Add(_configurationManager.Dataset.Devices.AddDevicesRow(DateTime.UtcNow,
					ID.ToString(), hardware.ID.ToString(),
					IDMediaDatabase.ToString(), IDArchiveDatabase.ToString(), archiveEnabled,
					name, description, location, deviceType, locked, true,
					settings, presets, dbEnabled, dbSettings, shortcut))
					as Device;

			/*
			 * When used together with the RelatedObjects dataset, we need to cache the 
			 * data entries locally, so they exists in both datasets
			 */
			Device newDev = _configurationManager.Devices.Add(ID, 
				IDMediaDatabase, IDArchiveDatabase,
				archiveEnabled,
				name, description,
				location,
				deviceType, hardware,
				settings, presets, locked,
				dbEnabled, dbSettings,
				shortcut);
			this.Dictionary.Add(newDev.ID, newDev);
			return newDev;
		}

		/// <summary>
		/// Remove the device object identified by the GUID.
		/// </summary>
		/// <param name="ID">GUID to remove.</param>
		public override void Remove(Guid ID)
		{
			if (this[ID] == null)
				return;

			// A filtered collection removes through the master collection so group, profile and
			// plugin cleanup always run.
			if (!this.Equals (_configurationManager.Devices))
			{
				_configurationManager.Devices.Remove(ID);
				this.Dictionary.Remove(ID);
				return;
			}
			// Remove device from all groups..
			foreach (DeviceGroup deviceGroup in _configurationManager.DeviceGroups.Values)
				if (deviceGroup.Members.Contains(this[ID]))
					deviceGroup.Members.Remove(this[ID]);

			_configurationManager.PatrollingProfiles.RemoveProfilesForDevice(ID);

			this[ID].DeviceRecorderPlugins.Clear();
			base.Remove(ID);
		}
	}
}
