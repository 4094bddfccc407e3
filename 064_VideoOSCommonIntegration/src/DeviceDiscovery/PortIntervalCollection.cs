using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// A collection of PortInterval's
    /// </summary>
    public class PortIntervalCollection : Collection<PortInterval>
    {
        /// <summary>
        /// Add a single port to the collection.
        /// </summary>
        /// <param name="port"></param>
        public void Add(ushort port)
        {
            // A single port is stored as an interval whose first and last ports are equal.
            Add(new PortInterval(port));
        }

        /// <summary>
        /// Add a port interval to the collection.
        /// </summary>
        /// <param name="firstPort">The first port in the interval</param>
        /// <param name="lastPort">The last port in the interval</param>
        public void Add(ushort firstPort, ushort lastPort)
        {
            Add(new PortInterval(firstPort, lastPort));
        }
    }
}
