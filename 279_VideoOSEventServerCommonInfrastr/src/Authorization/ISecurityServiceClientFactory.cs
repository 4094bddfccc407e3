namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using System.Net;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.Management.VmoClient.Proxy;

    public interface ISecurityServiceClientFactory
    {
        /// <summary>
        /// Returns a client for a server id. CreateSecurityServiceClient instead builds one from an
        /// explicit address, port, credentials and timeout.
        /// </summary>
        ISecurityServiceClient GetSecurityServiceClient(Guid serverId);

        /// <summary>
        /// Creates a SecurityServiceClient to the ManagementServer
        /// </summary>
        /// <param name="address">Address to ManagementServer</param>
        /// <param name="port">Port on ManagementServer address</param>
        /// <param name="networkCredentials">Credentials for the ManagementServer</param>
        /// <param name="timeout">Client timeout</param>
        /// <returns>A SecurityServiceClient with the supplied properties</returns>
        SecurityServiceClient CreateSecurityServiceClient(string address, int port, NetworkCredential networkCredentials, int timeout);
    }
}
