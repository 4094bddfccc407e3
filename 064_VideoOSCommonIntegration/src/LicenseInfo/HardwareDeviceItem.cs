using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// An implementation of the <see cref="VideoOS.Common.Interfaces.Licensing.IHardwareDeviceItem" /> interface
    /// </summary>
    internal sealed class HardwareDeviceItem : IHardwareDeviceItem
    {
        public HardwareDeviceItem(string macAddress, string deviceId)
        {
            // Empty strings are rejected like null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(macAddress))
            {
                throw new ArgumentNullException("macAddress");
            }

            if (string.IsNullOrEmpty(deviceId))
            {
                throw new ArgumentNullException("deviceId");
            }

            MacAddress = macAddress;
            DeviceId = deviceId;
        }

        /// <summary>
        /// Gets the mac address.
        /// </summary>
        /// <value>
        /// The mac address.
        /// </value>
        public string MacAddress { get; private set; }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        /// <value>
        /// The device id.
        /// </value>
        public string DeviceId { get; private set; }
    }
}
