using System;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Provides connected VMO clients.
    /// </summary>
    internal interface IVmoClientFactory : IDisposable
    {
        /// <summary>
        /// Gets a connected client.
        /// </summary>
        /// <returns>The connected client.</returns>
        VmoClientsPool.VmoTimedClient GetConnectedClient();

        /// <summary>
        /// Releases the client.
        /// </summary>
        /// <param name="client">The client.</param>
        void ReleaseClient(VmoClientsPool.VmoTimedClient client);
    }
}
