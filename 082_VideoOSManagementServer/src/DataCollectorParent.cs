using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A machine with data collectors (its host name is also its id) and the services on it whose
    /// performance counters it collects.
    /// </summary>
    public class DataCollectorParent
    {
        public string Id { get; set; }
        public string ParentName { get; set; }
        public int DataCollectorId { get; set; }
        public List<DataCollectorChild> Children { get; set; }
    }

    /// <summary>
    /// A service on a data collector's machine.
    /// </summary>
    public class DataCollectorChild
    {
        public string Id { get; set; }
        public string ServiceName { get; set; }
        public string ServiceType { get; set; }
    }

    /// <summary>
    /// A host that a data collector collects from, with the collector's application id.
    /// </summary>
    public class DataCollectorHost
    {
        public int DataCollectorId { get; set; }
        public string HostName { get; set; }
        public string ApplicationId { get; set; }

        /// <summary>
        /// The hosts of a data collector, as the data collection component reads them (-1 is passed
        /// by the callers that want every collector's hosts).
        /// </summary>
        internal static DataCollectorHost[] GetDataCollectorHosts(IGeminiRequestContext requestContext, int dataCollectorId)
        {
            using (var component = requestContext.CreateComponent<DataCollectionComponent>())
            {
                return component.GetDataCollectorHosts(dataCollectorId);
            }
        }
    }
}
