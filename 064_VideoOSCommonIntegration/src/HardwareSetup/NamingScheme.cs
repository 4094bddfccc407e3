using System;
using System.Globalization;

namespace VideoOS.Common.Integration.HardwareSetup
{
    /// <summary>
    /// Names that new hardware and its devices get when they are added with default settings.
    /// </summary>
    public static class NamingScheme
    {
        /// <summary>
        /// The hardware's name after the template: its model and address by default.
        /// </summary>
        public static string FindHardwareName(HardwareNameTemplate template, HardwareSetupSettings hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException(nameof(hardware));

            string host = hardware.Address != null ? hardware.Address.Host : string.Empty;
            switch (template)
            {
                case HardwareNameTemplate.Model:
                    return hardware.ProductId;
                case HardwareNameTemplate.InterconnectedName:
                    return hardware.Name;
                default:
                    return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", hardware.ProductId, host);
            }
        }

        /// <summary>
        /// The device's name after the template: the hardware's name, the device type and its number
        /// (counted from 1) by default.
        /// </summary>
        public static string FindDeviceName(DeviceNameTemplate template, HardwareSetupSettings hardware, DeviceSetupSettings device)
        {
            if (hardware == null)
                throw new ArgumentNullException(nameof(hardware));
            if (device == null)
                throw new ArgumentNullException(nameof(device));

            int number = device.DeviceHwid.Index + 1;
            string type = FindDeviceTypeString(device.DeviceHwid.Type);
            switch (template)
            {
                case DeviceNameTemplate.DeviceTypeIndexHardwareName:
                    return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}", type, number, hardware.Name);
                case DeviceNameTemplate.HardwareAddressDeviceTypeIndex:
                    return string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2}", hardware.Address != null ? hardware.Address.Host : string.Empty, type, number);
                case DeviceNameTemplate.InterconnectedName:
                    return device.Name;
                default:
                    return string.Format(CultureInfo.InvariantCulture, "{0} - {1} {2}", hardware.Name, type, number);
            }
        }

        /// <summary>
        /// The name of a device of a hardware already added, after the template; a device of an
        /// interconnected product keeps the name that the product gives it, where it gives one.
        /// </summary>
        public static string FindDeviceName(DeviceNameTemplate template, Definition.DeviceHwid deviceHwid, string hardwareName, Uri hardwareAddress,
            bool isInterconnectedProduct, string interconnectedDeviceName)
        {
            var hardware = new HardwareSetupSettings(Guid.Empty, 0, null, hardwareAddress, null, null, null, null, null, null) { Name = hardwareName };
            var device = new DeviceSetupSettings(hardware, deviceHwid, null, null, null, null) { Name = interconnectedDeviceName };
            bool interconnectedName = isInterconnectedProduct && !string.IsNullOrEmpty(interconnectedDeviceName);
            return FindDeviceName(interconnectedName ? DeviceNameTemplate.InterconnectedName : template, hardware, device);
        }

        /// <summary>
        /// The device type as device names show it.
        /// </summary>
        public static string FindDeviceTypeString(Definition.DeviceTypeEnum type)
        {
            return type.ToString();
        }
    }

    /// <summary>
    /// Error codes of <see cref="VideoOS.Common.Integration.Command.HardwareSetupErrorResponse"/> that get their own message.
    /// </summary>
    internal static class HardwareSetupErrorResponseEnum
    {
        public const int AdminAccessMissing = 1;
        public const int LogOnError = 2;
        public const int RecorderMissing = 3;
    }
}
