using System;
using System.Collections;
using System.Data;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// A collection of <see cref="RegisteredDeviceType"/>
	/// </summary>
	public class RegisteredDeviceTypes : DictionaryBase
	{
		#region Built in device types
		/// <summary>
		/// Define the well known types and sub types
		/// (GUIDs are well known)
		/// </summary>
        #region Nested type: BuiltInTypes

        public class BuiltInTypes
		{
			/// <summary>
			/// NetworkCamera
			/// </summary>
			public const string NetworkCamera = "NetworkCamera";
			/// <summary>
			/// NetworkMicrophone
			/// </summary>
			public const string NetworkMicrophone = "NetworkMicrophone";
			/// <summary>
			/// NetworkInput
			/// </summary>
			public const string NetworkInput = "NetworkInput";
			/// <summary>
			/// NetworkOutput
			/// </summary>
			public const string NetworkOutput = "NetworkOutput";
            /// <summary>
            /// NetworkSpeaker
            /// </summary>
            public const string NetworkSpeaker = "NetworkSpeaker";

			private BuiltInTypes()
			{}
		}

        #endregion

		#endregion

		#region Private variables

		private ConfigurationDataSet.RegisteredDeviceTypesDataTable _table;
		private ConfigurationManager _manager;

		#endregion

		/// <summary>
		/// Creates RegisteredDeviceTypes based on the passed in configuration manager
		/// </summary>
		/// <param name="manager">Configuration Manager</param>
		public RegisteredDeviceTypes(ConfigurationManager manager)
		{
			_manager = manager;
			_table = _manager.Dataset.RegisteredDeviceTypes;
			// The default DataView shows only current rows, so rows already marked deleted are not
			// loaded into the dictionary.
			DataView v = new DataView(_table);
			foreach (DataRowView row in v)
			{
				Add((ConfigurationDataSet.RegisteredDeviceTypesRow)row.Row);
			}
		}

		/// <summary>
		/// Property to return a specific <see cref="RegisteredDeviceType"/> based on a deviceType
		/// </summary>
		public RegisteredDeviceType this[string deviceType] =>
            (RegisteredDeviceType)Dictionary[deviceType.Trim()];

        /// <summary>
        /// List of device types in the hashtable
        /// </summary>
        /// <value>List of device types in the hashtable</value>
        public ICollection Keys =>
            Dictionary.Keys;

        /// <summary>
        /// Returns a collection of the registered device types with available actions and resources.
        /// </summary>
        /// <value>A list of registered device types with available actions and resources.
        /// <seealso cref="RegisteredDeviceType"/></value>
        public ICollection Values =>
            Dictionary.Values;

        /// <summary>
        /// List of device types values sorted by sort order (a copy of the internal structures)
        /// </summary>
        /// <value>List of device types values sorted by sort order</value>
        public ICollection ValuesBySortOrder
		{
			get
			{
				// Keyed by SortOrder, so values come out in ascending sort order, and the list is
				// rebuilt on every read. Two types with the same SortOrder make SortedList.Add
				// throw ArgumentException.
				SortedList sorted = new SortedList();
				foreach (RegisteredDeviceType i in Dictionary.Values)
				{
					sorted.Add(i.SortOrder, i);
				}
				return sorted.Values;
			}
		}


		/// <summary>
		/// Method to add a new <see cref="RegisteredDeviceTypesRow"/> to the collection
		/// </summary>
		/// <param name="row">The row to add</param>
		/// <returns>The newly created <see cref="RegisteredDeviceType"/></returns>
		public RegisteredDeviceType Add(ConfigurationDataSet.RegisteredDeviceTypesRow row)
		{
			RegisteredDeviceType t = new RegisteredDeviceType(_manager, row);
			// A device type already in the collection makes Dictionary.Add throw
			// ArgumentException.
			Dictionary.Add(t.DeviceType, t);
			return t;
		}

		/// <summary>
		/// Method to add a new <see cref="RegisteredDeviceTypesRow"/> to the collection
		/// </summary>
		/// <param name="deviceType">DeviceType - see also <see cref="BuiltInTypes"/></param>
		/// <param name="description">Description</param>
		/// <param name="sortOrder">Sort order</param>
		/// <param name="primaryIconID">Icon ID</param>
		/// <param name="recordingDevice">True if device type is a recording device like camera or microphone</param>
		/// <returns>The newly created <see cref="RegisteredDeviceType"/></returns>
		public RegisteredDeviceType Add(string deviceType, string description, int sortOrder, int primaryIconID, bool recordingDevice)
		{
			// The row is created in the dataset table first, stamped with the current UTC time,
			// and then wrapped.
			RegisteredDeviceType t = new RegisteredDeviceType(_manager,
				_table.AddRegisteredDeviceTypesRow(DateTime.UtcNow, deviceType, description, sortOrder, primaryIconID, recordingDevice));
			Dictionary.Add(t.DeviceType, t);
			return t;
		}

		/// <summary>
		/// Method to see if the collection contains the specified <paramref name="deviceType"/>
		/// </summary>
		/// <param name="deviceType">Device type</param>
		/// <returns>True if collection contains the device type</returns>
		public bool Contains(string deviceType)
		{
			// The key is trimmed, so Contains(" NetworkCamera ") looks up "NetworkCamera".
			return Dictionary.Contains(deviceType.Trim());
		}

        /// <summary>
        /// Removes the registered device type from the collection.
        /// </summary>
        /// <param name="deviceType">The deviceType.</param>
        public void Remove(string deviceType)
		{
			// An unknown type returns here, because the Hashtable indexer gives null for a missing
			// key.
			if (this[deviceType.Trim()] == null)
				return;

			// The row is taken before the entry leaves the dictionary. Delete marks it for removal
			// on save, but a row that was never saved is dropped at once.
			ConfigurationDataSet.RegisteredDeviceTypesRow row = this[deviceType].DataRow;
			Dictionary.Remove(deviceType);
			// Mark to remove on save
			row.Delete();
		}

        /// <summary>
        /// Clears the registered device type from the collection.
        /// </summary>
        public void Clear()
        {
	        // Keys are copied first because Remove changes the dictionary, and removing while
	        // enumerating Values would throw InvalidOperationException.
	        ArrayList toRemove = new ArrayList();
	        foreach (RegisteredDeviceType s in Values)
	        {
		        toRemove.Add(s.DeviceType);
	        }
	        foreach (string s in toRemove)
	        {
		        Remove(s);
	        }
        }

        /// <summary>
        /// Checks if an array contains recording devices (cameras, microphones etc).
        /// </summary>
        /// <param name="devices">Devices</param>
        /// <returns>True if contains recording devices</returns>
		public bool ContainsRecordingDevice(Device[] devices)
		{
			// Every device's type must be registered here. An unknown type gives null from the
			// indexer and then a NullReferenceException. The loop does not stop at the first
			// match, and an empty array gives false.
			bool ret = false;
			foreach (Device device in devices)
			{
				if (this[device.DeviceType].IsRecordingDevice)
				{
					ret = true;
				}
			}
			return ret;
		}

        /// <summary>
        /// Create an array with recording devices
        /// </summary>
        /// <param name="devices">Array with Devices</param>
        /// <returns>Array with recording devices</returns>
		public Device[] GetRecordingDevicesFromArray(Device[] devices)
		{
			// This uses each device's own IsRecordingDevice, not the registered type. Empty input
			// gives an empty array.
			ArrayList rec = new ArrayList();
			foreach (Device device in devices)
			{
				if (device.IsRecordingDevice)
				{
					rec.Add(device);
				}
			}
			return (Device[])rec.ToArray(typeof(Device));
		}

        /// <summary>
        /// Create an array with recording devices. A recording device is capable to recording media.
        /// </summary>
        /// <returns>Array with recording types</returns>
        public string[] GetRecordingDeviceTypes()
		{
			ArrayList recordingDevices = new ArrayList();
			// Iterating ValuesBySortOrder returns the types in ascending sort order.
			foreach (RegisteredDeviceType rdt in ValuesBySortOrder)
			{
				if (rdt.IsRecordingDevice)
				{
					recordingDevices.Add(rdt.DeviceType);
				}
			}
			return (string[])recordingDevices.ToArray(typeof(string));
		}
	}
}
