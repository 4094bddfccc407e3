using System;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A device that the recording server found by itself, as the scan result carries it.
    /// </summary>
    [Serializable]
    public class AutomaticDiscovery
    {
        public string IPAddress { get; set; }

        public int Port { get; set; }

        public int DeviceId { get; set; }

        public string DllName { get; set; }

        public int DriverNumber { get; set; }

        public string MacAddress { get; set; }

        public Guid RecordingServerId { get; set; }

        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool Validated { get; set; }

        /// <summary>
        /// The address by which the recording server remembers the device, so that one that is
        /// discarded is not scanned again.
        /// </summary>
        [XmlIgnore]
        public string Identifier
        {
            get { return IPAddress; }
        }
    }
}
