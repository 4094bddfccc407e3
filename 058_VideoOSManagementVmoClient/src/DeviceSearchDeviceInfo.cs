using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Information about a device to be configured from the device management page
    /// </summary>
    public abstract class DeviceSearchDeviceInfo
    {
        /// <summary>
        /// Type of the device being configured
        /// </summary>
        public abstract VideoOS.Management.Common.DeviceType DeviceType { get; }

        /// <summary>
        /// The unique device identifier
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// The name of the device.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The device hardware identifier
        /// </summary>
        public Guid HardwareId { get; }

        /// <summary>
        /// Protected: only subclasses, which supply DeviceType, create instances; the values cannot
        /// change afterwards.
        /// </summary>
        protected DeviceSearchDeviceInfo(Guid id, string name, Guid hardwareId)
        {
            Id = id;
            Name = name;
            HardwareId = hardwareId;
        }
    }
}
