using System;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Building
{
    /// <summary>
    /// Class for managing building client requests
    /// </summary>
    public class BuildingClientManager : ClientManagerBase<IBuildingClient>
    {
        /// <summary>
        /// Create a building client
        /// </summary>
        /// <param name="serverId">Current server id</param>
        /// <param name="requestTimeout">Request timeout</param>
        /// <param name="uri">Uri for service</param>
        /// <returns>New building client</returns>
        protected override IBuildingClient CreateClient(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            // Each server id gets a client bound to its own service address and request timeout.
            return BuildingClientFactory.Create(serverId, requestTimeout, uri);
        }
    }
}
