using System.Xml.Serialization;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// Priority assignment for a driver number.
    /// </summary>
    public class ScanPriority
    {
        /// <summary>
        /// Use this priority to exclude a driver from the scan process.
        /// </summary>
        public const int PriorityExcludeDriver = -1;

        /// <summary>
        /// Default priority for all drivers.
        /// </summary>
        public const int DefaultPriority = 0;

        /// <summary>
        /// Driver number for which this priority will be used.
        /// </summary>
        [XmlElement("DeviceId")]
        public int DriverNumber { get; set; }

        /// <summary>
        /// Priority for driver number.
        /// </summary>
        [XmlElement("Priority")]
        public int Priority { get; set; }

        /// <summary>
        /// Create a ScanPriority Instance.
        /// </summary>
        public ScanPriority()
        {
        }
        /// <summary>
        /// Create a ScanPriority Instance.
        /// </summary>
        /// <param name="driverNumber">Driver number for which this priority will be used.</param>
        /// <param name="priority">Priority for driver number.</param>
        public ScanPriority(int driverNumber, int priority)
        {
            // Priorities below zero, such as PriorityExcludeDriver at -1, exclude the driver.
            DriverNumber = driverNumber;
            Priority = priority;
        }
    }
}
