using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Common.Integration.Internal;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Represents the collection of devices in a Hardware group.
	/// </summary>
	public class HardwareDeviceMembers : MembersBase, IEnumerable<Device>
	{
		// Private variables..
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.DevicesDataTable _table;
		private IPHardware _hardware;

		// ----------------- Constructors ------------------

		/// <summary>
		/// Empty constructor. Use only for calling static functions.
		/// </summary>
		public HardwareDeviceMembers()
		{
		}

		/// <summary>
		/// Create a HardwareDeviceMembers object for the specified Hardware.
		/// </summary>
		/// <param name="manager">Configuration manager instance that contains the Hardware.</param>
		/// <param name="hardware">Hardware to look for devices on.</param>
		public HardwareDeviceMembers(ConfigurationManager manager, IPHardware hardware)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Devices;
			_hardware = hardware;
		}

		/// <summary>
		/// Build dictionary of metadata belonging to this group
		/// </summary>
		/// <returns></returns>
		protected override Hashtable BuildDictionary()
		{
			//Setup a filtered view of the configuration data for the specified device type
			Hashtable d = new Hashtable();

			// The dictionary is rebuilt from the dataset on every call, so members always reflect
			// current rows, but each lookup pays for a full filtered scan.
			System.Data.DataView dv = new System.Data.DataView(_table);
			string filter = "IDHardware='" + _hardware.ID.ToString() + "'";
			dv.RowFilter = filter;
			ConfigurationDataSet.DevicesRow dr;
			Device group;

			foreach (System.Data.DataRowView drv in dv)
			{
				dr = (ConfigurationDataSet.DevicesRow)drv.Row;
				// Returns the shared Device instance from the manager rather than a new one; rows
				// that have no entry there are skipped.
				group = _configurationManager.Devices[new Guid(dr.IDDevice)];
				if (group != null)
					d.Add(group.ID, group);
			}
			return d;
		}

		/// <summary>
		/// Get a collection of all devices, sorted by name.
		/// </summary>
		public ICollection ValuesByName
		{
			get { return this.Sort(this.BuildDictionary().Values); }
		}

        /// <summary>
        /// Get a collection of all devices of a certain type
        /// </summary>
        /// <returns></returns>
        public ICollection GetValuesOfType(string type)
        {
            ArrayList res = new ArrayList();
            foreach (Device dev in BuildDictionary().Values)
                if (type.Trim() == dev.DeviceType.Trim()) res.Add(dev);
            return res;
        }
        

		/// <summary>
		/// Get a collection of all devices sort by device type name and for each type by name. Fall back device types sorted as unknown.
		/// </summary>
		public ICollection ValuesByTypeName
		{
			get
			{
				SortedList nameSortedDevices = new SortedList(new NumericStringSortComparer());
				foreach (Device device in BuildDictionary().Values)
					if (!nameSortedDevices.ContainsKey(device.Name))
						nameSortedDevices.Add(device.Name, device);

				ArrayList list = new ArrayList();

				// Lists devices grouped in registered type order, and sorted by name inside each
				// type.
				foreach (RegisteredDeviceType deviceType in _configurationManager.RegisteredDeviceTypes.ValuesBySortOrder)
					foreach (Device dev in nameSortedDevices.Values)
						if (dev.DeviceType.Trim() == deviceType.DeviceType.Trim()) list.Add(dev);

				// Appends anything left out above, such as devices of unregistered types or
				// duplicate names, so no device is lost.
				foreach (Device device in BuildDictionary().Values)
					if (!list.Contains(device)) list.Add(device);

				return list;
			}
		}

	

		// ------------------ Methods (Add, Contains, Remove, Clear) ---------------------

		/// <summary>
		/// Add a device to a Hardware.
		/// </summary>
		/// <param name="device">Device to add.</param>
		/// <summary>
		/// Adds a new device to the hardware, and links a recording device to its recording storage.
		/// </summary>
		public Device AddNew(Guid id, string name, string description, string location, string deviceType, string settings, string presets,
			string motionDefinition, bool multicastEnabled, string streams, int deviceIndex, Guid recordingStorageId, bool enabled,
			bool failoverLiveOnly, bool disableOnFailover, int ptzManualSessionTimeout, int ptzReservedSessionTimeout, int ptzExtendedManualSessionTimeout)
		{
			Device device = _configurationManager.Devices.Add(id, Guid.Empty, Guid.Empty, false, name, description, location, deviceType,
				_hardware, settings, presets, false, false, string.Empty, string.Empty);
			ConfigurationDataSet.DevicesRow row = _table.FindByIDDevice(id.ToString());
			row.Enabled = enabled;
			row.MulticastEnabled = multicastEnabled;
			row.Streams = streams;
			row.DeviceIndex = deviceIndex;
			row.FailoverLiveOnly = failoverLiveOnly;
			row.DisableOnFailover = disableOnFailover;
			row.PtzManualSessionTimeout = ptzManualSessionTimeout;
			row.PtzReservedSessionTimeout = ptzReservedSessionTimeout;
			row.PtzExtendedManualSessionTimeout = ptzExtendedManualSessionTimeout;
			if (recordingStorageId != Guid.Empty)
			{
				ConfigurationDataSet.RecordingStorageDeviceRow storageRow = _configurationManager.Dataset.RecordingStorageDevice.NewRecordingStorageDeviceRow();
				storageRow.recordingstorage_id = recordingStorageId.ToString();
				storageRow.device_id = id.ToString();
				storageRow.LastModified = DateTime.UtcNow;
				_configurationManager.Dataset.RecordingStorageDevice.AddRecordingStorageDeviceRow(storageRow);
			}
			return device;
		}

		/// <summary>
		/// Adds a new device as above, not disabled on failover; a camera also gets the motion
		/// detection plug-in (the plug-in rows the servers look cameras' motion detection up by)
		/// with its default settings and the given hardware acceleration mode.
		/// </summary>
		public Device AddNew(Guid id, string name, string description, string location, string deviceType, string settings, string presets,
			string motionDefinition, bool multicastEnabled, string streams, int deviceIndex, Guid recordingStorageId, bool enabled,
			bool failoverLiveOnly, int ptzManualSessionTimeout, int ptzReservedSessionTimeout, int ptzExtendedManualSessionTimeout,
			VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType hardwareAccelerationMode)
		{
			Device device = AddNew(id, name, description, location, deviceType, settings, presets, motionDefinition, multicastEnabled, streams, deviceIndex,
				recordingStorageId, enabled, failoverLiveOnly, false, ptzManualSessionTimeout, ptzReservedSessionTimeout, ptzExtendedManualSessionTimeout);
			AddMotionDetection(device, hardwareAccelerationMode);
			return device;
		}

		/// <summary>
		/// A camera's motion detection plug-in row, with MotionDetectionSettings' defaults and the
		/// hardware acceleration mode; other devices get none.
		/// </summary>
		internal void AddMotionDetection(Device device, VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType hardwareAccelerationMode)
		{
			if (device.DeviceType != "Camera")
				return;
			var motionDetectionSettings = new MotionDetectionSettings { HardwareAcceleration = hardwareAccelerationMode };
			_configurationManager.Dataset.RecorderPluginDevice.AddRecorderPluginDeviceRow(DateTime.UtcNow, device.ID.ToString(), 0,
				Plugins.WellKnownPluginIds.MotionPluginId.ToString(), motionDetectionSettings.Config2Xml(), true);
		}

		IEnumerator<Device> IEnumerable<Device>.GetEnumerator()
		{
			foreach (Device device in BuildDictionary().Values)
				yield return device;
		}

		public void Add(Device device)
		{
			ConfigurationDataSet.DevicesRow row = _table.FindByIDDevice(device.ID.ToString());
			// Adding moves the device by changing its hardware reference; a device not in the
			// table is silently ignored.
			if (row != null)
				row.IDHardware = _hardware.ID.ToString();
		}

		/// <summary>
		/// Test if the device belongs to this Hardware.
		/// </summary>
		/// <param name="device">Device to check if belongs to this Hardware</param>
		/// <returns>True if the Device is located in this Hardware.</returns>
		public bool Contains(Device device)
		{
			return this.BuildDictionary().ContainsKey(device.ID);
		}

		/// <summary>
		/// Test if a device object belongs to this Hardware.
		/// </summary>
		/// <param name="ID">ID of device to check if belongs to this Hardware</param>
		/// <returns>True if the Device defined by the ID is located in this Hardware.</returns>
		public bool Contains(Guid ID)
		{
			return this.BuildDictionary().ContainsKey(ID);
		}

		/// <summary>
		/// Gets the device that belongs to this Hardware instance with the specified ID.
		/// </summary>
		public Device this[Guid ID]
		{
			get { return this.BuildDictionary()[ID] as Device; }
		}

		/// <summary>
		/// The device of this hardware with the specified ID; false when it has none.
		/// </summary>
		public bool TryGet(Guid ID, out Device device)
		{
			device = Contains(ID) ? this[ID] : null;
			return device != null;
		}

		/// <summary>
		/// The device of this hardware with the specified hardware id (type and index); false when it has none.
		/// </summary>
		public bool TryGet(Definition.DeviceHwid hwid, out Device device)
		{
			foreach (Device candidate in this)
			{
				if (string.Equals(candidate.Hwid.Text, hwid.Text, StringComparison.Ordinal))
				{
					device = candidate;
					return true;
				}
			}
			device = null;
			return false;
		}

		/// <summary>
		/// Remove a device from the Hardware.
		/// </summary>
		/// <param name="device">Device to remove.</param>
		public void Remove(Device device)
		{
			_configurationManager.Devices.Remove(device.ID);
		}

		/// <summary>
		/// Remove all devices belonging to this Hardware..
		/// </summary>
		public void Clear()
		{
			// Each Remove deletes the device from the manager, so this relies on Values being a
			// snapshot taken before the loop.
			foreach (Device device in this.Values)
				this.Remove(device);
		}
	}
}
