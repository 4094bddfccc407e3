using System;

using VideoOS.Common.Definition.Schema;
using VideoOS.Common.Definition.Schema.Plugin;

using SchemaType = VideoOS.Common.Definition.Schema.hardwareType;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Represents a hardware information in a definition.
    /// </summary>
    public class HardwareDefinition
    {
        private MainDefinition _mainDefinition;
        private SchemaType _hardware;

        // lazy initializable members
        private HardwarePtzSettings _ptzSettings;
        private DeviceDefinitionCollection _deviceDefinitions;
        private CapabilitiesCollection _capabilities;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareDefinition"/> class.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        public HardwareDefinition(MainDefinition mainDefinition)
        {
            _mainDefinition = mainDefinition;
            // Base.hardware is read at once, so mainDefinition and its Base must already be
            // loaded. Replacing Base.hardware later is not seen here.
            _hardware = _mainDefinition.Base.hardware;
        }

        /// <summary>
        /// Gets the main definition.
        /// </summary>
        /// <value>The main definition.</value>
        public MainDefinition MainDefinition
        {
            get { return _mainDefinition; }
        }

        /// <summary>
        /// Gets the generated definition schema type.
        /// </summary>
        /// <value>The generated definition schema type.</value>
        public SchemaType Base
        {
            get { return _hardware; }
        }

        /// <summary>
        /// Gets the id of this hardware definition.
        /// </summary>
        /// <value>The id of this hardware definition.</value>
        public Guid Id
        {
            get
            {
                // Parsed on every call. An ID that is not in Guid format throws FormatException.
                return new Guid(_hardware.ID);
            }
        }

        /// <summary>
        /// Gets the hwid (human- hardware- wire- identity) of this definition that 
        /// contains informations about vendor and vendor specific product number.
        /// </summary>
        /// <value>The hwid.</value>
        public HardwareHwid Hwid
        {
            get
            {
                // A new wrapper is created on every call.
                return new HardwareHwid(_hardware.capabilities.hwid);
            }
        }

        /// <summary>
        /// Gets the PTZ settings of this hardware definition.
        /// </summary>
        /// <value>The PTZ settings of this hardware definition.</value>
        public HardwarePtzSettings PtzSettings
        {
            get
            {
                // Checked before the cache, so a definition without PTZ settings returns null on
                // every call and nothing is cached.
                if (_hardware.ptzsettings == null) return null;
                if (_ptzSettings != null) return _ptzSettings;
                // Double-checked: the unlocked test keeps repeat reads cheap, and the second test
                // inside the lock ensures only one instance is created when threads race.
                lock (this)
                {
                    if (_ptzSettings != null) return _ptzSettings;
                    _ptzSettings = new HardwarePtzSettings(_mainDefinition, _hardware.ptzsettings);
                    return _ptzSettings;
                }
            }
        }

        /// <summary>
        /// Gets the dynamic capabilities collection.
        /// </summary>
        /// <value>The dynamic capabilities collection.</value>
        public CapabilitiesCollection Capabilities
        {
            get
            {
                if (_capabilities != null) return _capabilities;
                lock (this)
                {
                    if (_capabilities != null) return _capabilities;
                    _capabilities = new CapabilitiesCollection(_mainDefinition, _hardware.capabilities);
                    return _capabilities;
                }
            }
        }

        /// <summary>
        /// Gets the device definitions collection.
        /// </summary>
        /// <value>The device definition collection.</value>
        public DeviceDefinitionCollection DeviceDefinitions
        {
            get
            {
                if (_deviceDefinitions != null) return _deviceDefinitions;
                lock (this)
                {
                    if (_deviceDefinitions != null) return _deviceDefinitions;
                    DeviceDefinitionCollection deviceDefinitions = new DeviceDefinitionCollection();
                    // Missing devices give an empty collection rather than null.
                    if (Base.devices != null)
                        foreach (deviceType device in Base.devices)
                        {
                            // Device definitions are built from the device list as it is on first
                            // access.
                            deviceDefinitions.Add(new DeviceDefinition(_mainDefinition, device));
                        }
                    _deviceDefinitions = deviceDefinitions;
                    return _deviceDefinitions;
                }
            }
        }

        /// <summary>
        /// Gets the device definition by its id.
        /// </summary>
        /// <param name="deviceId">The id of the device.</param>
        /// <returns>Device definition instance, or <c>null</c> if the device could not be found.</returns>
        public DeviceDefinition GetDeviceDefinition(Guid deviceId)
        {
            // Returns null instead of throwing for an unknown id.
            if (DeviceDefinitions.Contains(deviceId))
                return DeviceDefinitions[deviceId];
            return null;
        }

        /// <summary>
        /// Gets the name of the driver of this definition.
        /// </summary>
        /// <value>The name of the driver of this definition.</value>
        public string Name
        {
            get
            {
                // Name and Version come from the driver node, not the hardware node.
                return _mainDefinition.Base.driver.name;
            }
        }

        /// <summary>
        /// Gets the version number of the driver of this definition.
        /// </summary>
        /// <value>The version number of the driver of this definition.</value>
        public string Version
        {
            get
            {
                return _mainDefinition.Base.driver.version;
            }
        }

        /// <summary>
        /// Gets or sets the mac address - if any - of this hardware.
        /// </summary>
        /// <value>The mac address of this hardware.</value>
        public string MACAddress
        {
            get
            {
                // The getter returns null when the node is absent, but the setter throws
                // NotSupportedException rather than creating one. The same holds for SerialNumber
                // and FirmwareVersion.
                settingType mac = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.MacAddress.ToString());
                if (mac == null) return null;
                return mac.value;
            }
            set
            {
                settingType mac = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.MacAddress.ToString());
                if (mac == null) throw new NotSupportedException("The definition does not contain a mac address node");
                mac.value = value;
            }
        }

        /// <summary>
        /// Gets or sets the serial number - if any - of this hardware.
        /// </summary>
        /// <value>The serial number of this hardware.</value>
        public string SerialNumber
        {
            get
            {
                settingType sn = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.SerialNumber.ToString());
                if (sn == null) return null;
                return sn.value;
            }
            set
            {
                settingType sn = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.SerialNumber.ToString());
                if (sn == null) throw new NotSupportedException("The definition does not contain a serial number node");
                sn.value = value;
            }
        }

        /// <summary>
        /// Gets or sets the firmware version - if any - of this hardware.
        /// </summary>
        /// <value>The firmware version of this hardware.</value>
        public string FirmwareVersion
        {
            get
            {
                settingType fw = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.FirmwareVersion.ToString());
                if (fw == null) return null;
                return fw.value;
            }
            set
            {
                settingType fw = _mainDefinition.Base.FindHardwareSettingByTypeReferenceId(TypeReferenceIds.FirmwareVersion.ToString());
                if (fw == null) throw new NotSupportedException("The definition does not contain a firmware node");
                fw.value = value;
            }
        }

        /// <summary>
        /// This operation creates new ids through the hardware and the devices in the hardware definition.
        /// </summary>
        public void CreateNewIds()
        {
            // The Id property reflects the new value at once, because it reads _hardware.ID on
            // each call.
            _hardware.ID = Guid.NewGuid().ToString();
            if (_hardware.devices != null)
            foreach (deviceType device in _hardware.devices)
            {
                device.ID = Guid.NewGuid().ToString();
                // Devices without streams are allowed; only their own ID is replaced.
                if (device.streams != null)
                    foreach (streamType stream in device.streams)
                    {
                        stream.ID = Guid.NewGuid().ToString();
                    }
            }
        }
    }
}
