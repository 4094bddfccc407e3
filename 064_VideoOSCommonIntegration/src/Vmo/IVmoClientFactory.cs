using System;
using System.Net;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;

namespace VideoOS.Common.Integration.Vmo
{
    using IConnectionInfo = VideoOS.Common.Interfaces.IConnectionInfo;

    /// <summary>
    /// Creates server connections and clients for the management server.
    /// </summary>
    public interface IVmoClientFactory
    {
        /// <summary>
        /// Creates a server connection using the specified token cache.
        /// </summary>
        /// <param name="connectionInfo">Connection information.</param>
        /// <param name="tokenCache">Token cache.</param>
        /// <returns>Server connection.</returns>
        ServerConnection CreateServerConnection(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Creates a server connection.
        /// </summary>
        /// <param name="connectionInfo">Connection information.</param>
        /// <returns>Server connection.</returns>
        ServerConnection CreateServerConnection(IConnectionInfo connectionInfo);

        /// <summary>
        /// Creates a client using the specified token cache.
        /// </summary>
        /// <param name="connectionInfo">Connection information.</param>
        /// <param name="tokenCache">Token cache.</param>
        /// <returns>Client.</returns>
        VmoClient CreateClient(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Creates a client.
        /// </summary>
        /// <param name="connectionInfo">Connection information.</param>
        /// <returns>Client.</returns>
        VmoClient CreateClient(IConnectionInfo connectionInfo);

        /// <summary>
        /// Creates a client for the specified server address using the specified token cache.
        /// </summary>
        /// <param name="serverAddress">Server address.</param>
        /// <param name="tokenCache">Token cache.</param>
        /// <returns>Client.</returns>
        VmoClient CreateClient(Uri serverAddress, ITokenCache tokenCache);

        /// <summary>
        /// Creates a legacy client for the specified server address using the specified credential.
        /// </summary>
        /// <param name="serverAddress">Server address.</param>
        /// <param name="networkCredential">Network credential.</param>
        /// <returns>Client.</returns>
        VmoClient CreateLegacyClient(Uri serverAddress, NetworkCredential networkCredential);
    }
}
