using System.Collections.Generic;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Hardware capabilities (like name of cameras, speakers etc) returned when the driver is connected (HardwareManager.Connect())
    /// </summary> 
    public sealed class HardwareDefinition
    {
        /// <summary>
        /// List of hardware events introduced in this device
        /// </summary>
        public ICollection<EventDefinition> Events { get; set; } = new List<EventDefinition>();

        /// <summary>
        /// List of devices (cameras, microphones etc) supported with their capabilities and definitions of streams of data
        /// </summary>
        public ICollection<DeviceDefinitionBase> Devices { get; set; } = new List<DeviceDefinitionBase>();

        /// <summary>
        /// List of settings permanently used for communication, e.g. password
        /// </summary>
        public ICollection<ISetupField> Fields { get; set; } = new List<ISetupField>();

        /// <summary>
        /// Hardware default settings
        /// </summary>
        public IDictionary<string, string> HardwareSettings { get; set; } = new Dictionary<string, string>();
    }
}
