using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// What the driver framework process reports of one plug-in driver file it found.
    /// </summary>
    [DataContract]
    public class PluginDriverInformation
    {
        [DataMember]
        public string DriverFileName { get; set; }

        [DataMember]
        public Guid DriverId { get; set; }

        [DataMember]
        public string DriverName { get; set; }

        [DataMember]
        public string DriverVersion { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        /// <summary>
        /// How many hardware connections one driver framework process may serve for this driver.
        /// </summary>
        [DataMember]
        public int MaxHardwarePerProcess { get; set; }

        [DataMember]
        public ICollection<SchemeInformation> SchemeInformation { get; set; } = new List<SchemeInformation>();

        [DataMember]
        public ICollection<SupportedProductInformation> SupportedProducts { get; set; } = new List<SupportedProductInformation>();
    }

    /// <summary>
    /// An address scheme that a plug-in driver handles, with its parameters.
    /// </summary>
    [DataContract]
    public class SchemeInformation
    {
        [DataMember]
        public string SchemeName { get; set; }

        [DataMember]
        public Dictionary<string, string> SchemeParameters { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// A product (hardware model) that a plug-in driver supports.
    /// </summary>
    [DataContract]
    public class SupportedProductInformation
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// How the driver framework process is started: to list the plug-in drivers of a folder, or to
    /// serve the hardware of one plug-in driver.
    /// </summary>
    public enum DriverProcessMode
    {
        HardwareManagement,
        PluginInformation
    }

    /// <summary>
    /// The arguments the driver framework process is started with (Base64-encoded on its command
    /// line); its named pipe endpoint is named by the instance id.
    /// </summary>
    [Serializable]
    public class DriverProcessArguments
    {
        public Guid InstanceId { get; set; }

        public DriverProcessMode DriverProcessMode { get; set; }

        public string PluginDriverName { get; set; }
    }
}
