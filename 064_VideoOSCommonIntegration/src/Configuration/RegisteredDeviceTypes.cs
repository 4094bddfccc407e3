using System;
using System.Collections;
using System.Data;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// The RegisteredDeviceType item is only relevant to the client - the recording server does not need this information.
    /// </summary>
    public class RegisteredDeviceType
    {
        /// <summary>
        /// Defines the built-in types and only these should be handled by the client.
        /// New device types are defined in the server.
        /// </summary>
        public class BuiltInTypes
        {
            public const string Unknown = "Unknown";
            public const string Camera = "Camera";
            public const string AudioInput = "AudioInput";
            public const string Input = "Input";
            public const string Output = "Output";
            public const string AudioOutput = "AudioOutput";
            public const string Metadata = "Metadata";

            public static string[] GetAllKnownTypes()
            {
                // Unknown is deliberately left out of the known types.
                return new string[] {Camera, AudioInput, AudioOutput, Metadata, Input, Output};
            }

            private BuiltInTypes()
            {
            }
        }

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RegisteredDeviceTypesRow _datarow;

        /// <summary>
        /// Initializes a new instance of the RegisteredDeviceType class.
        /// </summary>
        public RegisteredDeviceType(ConfigurationManager configurationManager, ConfigurationDataSet.RegisteredDeviceTypesRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Row data belonging to this configuration item.
        /// </summary>
        public ConfigurationDataSet.RegisteredDeviceTypesRow DataRow { [System.Diagnostics.DebuggerStepThrough] get { return _datarow; } }

        /// <summary>
        /// Device Type.
        /// </summary>
        public string DeviceType
        {
            get
            {
                // Trimmed because the stored value may be padded; dictionary keys use this trimmed
                // form.
                return _datarow.DeviceType.Trim();
            }
            set
            {
                _datarow.DeviceType = value;
            }
        }


        /// <summary>
        /// Description.
        /// </summary>
        public String Description
        {
            get
            {
                return _datarow.Description;
            }
            set
            {
                _datarow.Description = value;
            }
        }

        /// <summary>
        /// Sort order.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return _datarow.SortOrder;
            }
            set
            {
                _datarow.SortOrder = value;
            }
        }

        /// <summary>
        /// PrimaryIconNumber.
        /// </summary>
        public int PrimaryIconNumber
        {
            get
            {
                return _datarow.PrimaryIconNumber;
            }
            set
            {
                _datarow.PrimaryIconNumber = value;
            }
        }

        /// <summary>
        /// Is recording device?
        /// </summary>
        public bool IsRecordingDevice
        {
            get
            {
                return _datarow.IsRecordingDevice;
            }
            set
            {
                _datarow.IsRecordingDevice = value;
            }
        }

        #region Device type helper methods

        /// <summary>
        /// Can a device of this type be positioned geographically?
        /// </summary>
        public static bool IsGeographicalPositionedType(string deviceType)
        {
            // Only cameras, inputs and microphones may be placed on a map; comparison ignores
            // case.
            return IsCamera(deviceType) || IsInput(deviceType) || IsMicrophone(deviceType);
        }

        /// <summary>
        /// Returns device type of device depending on devicetype enum.
        /// </summary>
        public static string GetDeviceTypeString(DeviceTypeEnum deviceType)
        {
            // Any enum value without a built-in name maps to "Unknown".
            switch (deviceType)
            {
                case DeviceTypeEnum.Camera:
                    return RegisteredDeviceType.BuiltInTypes.Camera;
                case DeviceTypeEnum.AudioInput:
                    return RegisteredDeviceType.BuiltInTypes.AudioInput;
                case DeviceTypeEnum.Input:
                    return RegisteredDeviceType.BuiltInTypes.Input;
                case DeviceTypeEnum.Output:
                    return RegisteredDeviceType.BuiltInTypes.Output;
                case DeviceTypeEnum.AudioOutput:
                    return RegisteredDeviceType.BuiltInTypes.AudioOutput;
                case DeviceTypeEnum.Metadata:
                    return RegisteredDeviceType.BuiltInTypes.Metadata;
                default:
                    return RegisteredDeviceType.BuiltInTypes.Unknown;
            }
        }

        /// <summary>
        /// Returns deviceenum of device depending on devicetype.
        /// </summary>
        public static DeviceTypeEnum GetDeviceTypeEnum(string deviceType)
        {
            // Matching here is exact and case sensitive, unlike the Is... helpers; other strings
            // map to Unknown.
            switch (deviceType)
            {
                case RegisteredDeviceType.BuiltInTypes.Camera:
                    return DeviceTypeEnum.Camera;
                case RegisteredDeviceType.BuiltInTypes.AudioInput:
                    return DeviceTypeEnum.AudioInput;
                case RegisteredDeviceType.BuiltInTypes.Input:
                    return DeviceTypeEnum.Input;
                case RegisteredDeviceType.BuiltInTypes.Output:
                    return DeviceTypeEnum.Output;
                case RegisteredDeviceType.BuiltInTypes.AudioOutput:
                    return DeviceTypeEnum.AudioOutput;
                case RegisteredDeviceType.BuiltInTypes.Metadata:
                    return DeviceTypeEnum.Metadata;
                default:
                    return DeviceTypeEnum.Unknown;
            }
        }

        /// <summary>
        /// Is device type camera?
        /// </summary>
        public static bool IsCamera(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.Camera, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type output?
        /// </summary>
        public static bool IsOutput(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.Output, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type input?
        /// </summary>
        public static bool IsInput(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.Input, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type microphone?
        /// </summary>
        public static bool IsMicrophone(string deviceType)
        {
            return IsAudioInput(deviceType);
        }

        /// <summary>
        /// Is device type audioInput?
        /// </summary>
        public static bool IsAudioInput(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.AudioInput, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type Speaker?
        /// </summary>
        public static bool IsSpeaker(string deviceType)
        {
            return IsAudioOutput(deviceType);
        }

        /// <summary>
        /// Is device type AudioOutput?
        /// </summary>
        public static bool IsAudioOutput(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.AudioOutput, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type microphone or speaker?
        /// </summary>
        public static bool IsAudioDevice(string deviceType)
        {
            return IsAudioInput(deviceType) || IsAudioOutput(deviceType);
        }

        /// <summary>
        /// Is device type metadata?
        /// </summary>
        public static bool IsMetadata(string deviceType)
        {
            return string.Equals(deviceType, RegisteredDeviceType.BuiltInTypes.Metadata, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Is device type recording device?
        /// </summary>
        public static bool IsRecordingDeviceType(string deviceType)
        {
            // Inputs and outputs are not recording types under this fixed rule, which ignores the
            // stored IsRecordingDevice flag.
            return IsAudioInput(deviceType) || IsAudioOutput(deviceType) || IsCamera(deviceType) || IsMetadata(deviceType);
        }
        #endregion
    }

    /// <summary>
    /// Contains information about registered device types.
    /// </summary>
    public class RegisteredDeviceTypes : DictionaryBase
    {
        private ConfigurationDataSet.RegisteredDeviceTypesDataTable _table;
        private ConfigurationManager _manager;

        public RegisteredDeviceTypes(ConfigurationManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException("manager");

            _manager = manager;
            _table = _manager.Dataset.RegisteredDeviceTypes;
            _manager.EnsureTableDataLoaded(_table);
            // build table for things to begin with
            foreach (ConfigurationDataSet.RegisteredDeviceTypesRow row in _table.Rows)
                Add(row);
        }

        /// <summary>
        /// Returns the Device Type associated with the &quot;deviceType&quot;.
        /// </summary>
        public RegisteredDeviceType this[String deviceType]
        {
            get
            {
                // Null is rejected because Trim would otherwise throw NullReferenceException; an
                // unknown type returns null.
                if (deviceType == null)
                    throw new ArgumentNullException("deviceType");
                return (RegisteredDeviceType)Dictionary[deviceType.Trim()];
            }
        }


        /// <summary>
        /// Returns a collection containing all the RegisteredDeviceType IDs.
        /// </summary>
        public ICollection Keys
        {
            get
            {
                return Dictionary.Keys;
            }
        }

        /// <summary>
        /// Returns a collection containing all RegisteredDeviceType items.
        /// </summary>
        public ICollection Values
        {
            get
            {
                return Dictionary.Values;
            }
        }

        /// <summary>
        /// Returns a sorted collection of RegisteredDeviceType items, sorted by SortOrder.
        /// </summary>
        public ICollection ValuesBySortOrder
        {
            get
            {
                // SortedList throws ArgumentException when two items share a SortOrder, so sort
                // orders must be unique.
                SortedList sl = new SortedList();
                foreach (RegisteredDeviceType item in Dictionary.Values)
                    sl.Add(item.SortOrder, item);
                return sl.Values;
            }
        }

        public RegisteredDeviceType Add(ConfigurationDataSet.RegisteredDeviceTypesRow row)
        {
            RegisteredDeviceType registeredDeviceType = new RegisteredDeviceType(_manager, row);
            // Keyed by the trimmed type, so " Camera" and "Camera" collide as duplicates.
            Dictionary.Add(registeredDeviceType.DeviceType, registeredDeviceType);
            return registeredDeviceType;
        }

        public RegisteredDeviceType Add(
          String deviceType, String description, int sortOrder, int primaryIconID, bool recordingDevice)
        {
            RegisteredDeviceType registeredDeviceType = new RegisteredDeviceType(_manager,
                _table.AddRegisteredDeviceTypesRow(DateTime.UtcNow, deviceType, description, sortOrder, primaryIconID, recordingDevice));
            Dictionary.Add(registeredDeviceType.DeviceType, registeredDeviceType);
            return registeredDeviceType;
        }

        /// <summary>
        /// Checks, if the deviceType-param is in the collection.
        /// </summary> 
        public bool Contains(String deviceType)
        {
            if (deviceType == null)
                throw new ArgumentNullException("deviceType");
            return Dictionary.Contains(deviceType.Trim());
        }

        /// <summary>
        /// Removes the elements with the specified deviceType
        /// </summary>
        public void Remove(String deviceType)
        {
            if (deviceType == null)
                throw new ArgumentNullException("deviceType");

            // A missing type is treated as already removed by a cascade.
            if (this[deviceType.Trim()] == null)
                return; // already deleted - cascaded delete

            ConfigurationDataSet.RegisteredDeviceTypesRow dataRow = this[deviceType].DataRow;

            Dictionary.Remove(deviceType.Trim());
            dataRow.Delete();
        }

        /// <summary>
        /// Clear all elements
        /// </summary> 
        public void Clear()
        {
            // Remove all is fast about deleting feature, but requires other pass to physically remove elements
            ArrayList removes = new ArrayList();
            foreach (RegisteredDeviceType registeredDeviceType in Values)
                removes.Add(registeredDeviceType.DeviceType);

            foreach (String deleteID in removes)
                Remove(deleteID);
        }

        /// <summary>
        /// Returns true, if the given Device[] contains a recording device
        /// </summary>
        public bool ContainsRecordingDevice(Device[] devices)
        {
            if (devices == null)
                throw new ArgumentNullException("devices");
            bool result = false;
            foreach (Device d in devices)
            {
                // An unregistered device type makes the indexer return null and this line throw;
                // the loop does not stop at the first match.
                if (this[d.DeviceType].IsRecordingDevice)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns an array of all recording devices in the given Device[]
        /// </summary>
        public Device[] GetRecordingDevicesFromArray(Device[] devices)
        {
            if (devices == null)
                throw new ArgumentNullException("devices");
            ArrayList al = new ArrayList();
            foreach (Device d in devices)
            {
                // Uses the device's own flag, not the registered type, unlike
                // ContainsRecordingDevice.
                if (d.IsRecordingDevice)
                    al.Add(d);
            }
            return (Device[])al.ToArray(typeof(Device));
        }

        /// <summary>
        /// Returns an array of all recording device types in the device types list
        /// </summary>
        public string[] GetRecordingDeviceTypes()
        {
            ArrayList al = new ArrayList();
            foreach (RegisteredDeviceType registeredDeviceType in Values)
            {
                if (registeredDeviceType.IsRecordingDevice)
                    al.Add(registeredDeviceType.DeviceType);
            }
            return (String[])al.ToArray(typeof(String));
        }
    }
}
