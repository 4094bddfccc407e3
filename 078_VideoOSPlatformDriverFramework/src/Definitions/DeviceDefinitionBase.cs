using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Base class for all device type specific definition
    /// </summary>
    public abstract class DeviceDefinitionBase
    {
        /// <summary>
        /// The name of the device that is displayed in configuration and search interfaces
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// A reference id from the driver. Needs to be unique for all devices
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Not settable by drivers; assigned inside this assembly.
        /// </summary>
        internal int DeviceIndex { get; set; }

        /// <summary>
        /// Defines the device type
        /// </summary>
        public virtual DeviceType DeviceType { get; set; }

        /// <summary>
        /// A list of supported events for this device
        /// </summary>
        public ICollection<EventDefinition> DeviceEvents { get; set; }

        /// <summary>
        /// Predefined values for device
        /// </summary>
        public IDictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Defines how the device should be shown in log messages
        /// </summary>
        public override string ToString()
        {
            // A null DisplayName prints as empty, e.g. "CameraDeviceDefinition: ".
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", GetType().Name,
                DisplayName ?? string.Empty);
        }
    }
}
