using System;
using System.Collections.Generic;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.EventServer.Common.Domain.Registration
{
    public interface IRegisteredServicesHandler
    {
        /// <summary>
        /// Returns all registered services for the specified server id
        /// </summary>
        /// <param name="serverId">The server that the services are registered on</param>
        List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId);

        /// <summary>
        /// Returns registered services with a specific service type for the specified server id
        /// </summary>
        /// <param name="serviceType">The service type</param>
        /// <param name="serverId">The server</param>
        List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId);

        /// <summary>
        /// The instance guid is the key later passed to UnRegisterServiceUri.
        /// </summary>
        void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name,
            string description, string customData);

        /// <summary>
        /// Removal is keyed by server and instance only, not by service type, so instance guids
        /// must be distinct within a server.
        /// </summary>
        void UnRegisterServiceUri(ServerId serverId, Guid instance);
    }
}
