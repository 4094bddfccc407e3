using System;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Utilities for the settings of one device (its section of the driver settings, named by its
    /// hardware id), found by the reference ids of the types that they extend.
    /// </summary>
    public class DeviceSettingUtilities
    {
        private readonly DriverSettings _driverSettings;
        private readonly string _section;

        public DeviceSettingUtilities(DriverSettings settings, DeviceTypeEnum deviceType, int deviceIndex)
        {
            _driverSettings = settings ?? throw new ArgumentNullException(nameof(settings));
            _section = new DeviceHwid(deviceType, deviceIndex).Text;
        }

        /// <summary>
        /// Whether the device can store recordings on itself (edge storage).
        /// </summary>
        public bool IsEdgeStorageSupported
        {
            get { return IsTrue(TypeReferenceIds.EdgeStorageSupported); }
        }

        /// <summary>
        /// Whether the device's edge storage is in use; setting it changes the device's setting.
        /// </summary>
        public bool IsEdgeStorageEnabled
        {
            get { return IsTrue(TypeReferenceIds.EdgeStorageEnabled); }
            set { _driverSettings.UpdateByTypeId(_section, TypeReferenceIds.EdgeStorageEnabled.ToString(), value ? "true" : "false"); }
        }

        private bool IsTrue(Guid typeId)
        {
            return string.Equals(_driverSettings.GetValueByTypeId(_section, typeId.ToString()), "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
