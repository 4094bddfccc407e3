using System;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling hosting server information.
    /// </summary>
    public interface IHostingServerComponent : System.IDisposable
    {
        /// <summary>
        /// Create hosting server.
        /// </summary>
        /// <param name="hostingServerToCreate"></param>
        /// <param name="sessionId">Session Id token.</param>
        /// <param name="hostingServerType">The type of hardware created. This should be Failoverpack_Hostable.</param>
        /// <returns>The id of the new hosting server.</returns>
        int CreateHostingServer(HostingServer hostingServerToCreate, System.Guid sessionId, string hostingServerType);


        /// <summary>
        /// Query id collection of hosting servers.
        /// </summary>
        /// <returns>Id collection of hosting servers.</returns>
        string[] QueryHostingServerIds();

        /// <summary>
        /// Query hosting server from id.
        /// </summary>
        /// <param name="hostingServerId">id of the hosting server</param>
        /// <returns>hosting servers object.</returns>
        HostingServer QueryHostingServer(int hostingServerId);

        /// <summary>
        /// Query hosting server from ids.
        /// </summary>
        /// <param name="hostingServerIds">Ids of the hosting servers</param>
        /// <returns>HostingServer objects.</returns>
        HostingServer[] QueryHostingServersByIds(int[] hostingServerIds);

        /// <summary>
        /// Update HostingServer.
        /// </summary>
        /// <param name="hostingServer">HostingServer object.</param>
        /// <param name="sessionId">Session Id token.</param>
        void UpdateHostingServer(HostingServer hostingServer, System.Guid sessionId);

        /// <summary>
        /// Delete HostingServer.
        /// </summary>
        /// <param name="hostingServerId">Id of the hosting servers</param>
        /// <param name="sessionId">Session Id token.</param>
        void DeleteHostingServer(int hostingServerId, System.Guid sessionId);
    }
}
