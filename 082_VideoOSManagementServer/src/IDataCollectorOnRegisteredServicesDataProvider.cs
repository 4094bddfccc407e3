using System;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to data used when resolving data collectors for registered services.
    /// </summary>
    internal interface IDataCollectorOnRegisteredServicesDataProvider
    {
        /// <summary>
        /// Query registered servers that have no data collector id.
        /// </summary>
        /// <returns>Array of registered servers.</returns>
        RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId();

        /// <summary>
        /// Update the data collector id for a registered server.
        /// </summary>
        /// <param name="serverId">The registered server id.</param>
        /// <param name="dataCollectorId">The data collector id.</param>
        void UpdateDataCollectorsForRegisteredServers(Guid serverId, int dataCollectorId);

        /// <summary>
        /// Get the data collector id for a host.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <returns>The data collector id.</returns>
        Task<int> GetIdFromDataCollector(string hostName);
    }
}
