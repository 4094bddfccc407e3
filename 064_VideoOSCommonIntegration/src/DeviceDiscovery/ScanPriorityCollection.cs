using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A Collection of ScanPriority's
    /// </summary>
    public class ScanPriorityCollection : Collection<ScanPriority>
    {
        /// <summary>
        /// Add a priority the the collection.
        /// </summary>
        /// <param name="driverNumber">Driver number for which this priority will be used.</param>
        /// <param name="priority">Priority for driver number.</param>
        public void Add(int driverNumber, int priority)
        {
            // Duplicate driver numbers are not rejected; entries are simply appended.
            Add(new ScanPriority(driverNumber, priority));
        }
    }
}
