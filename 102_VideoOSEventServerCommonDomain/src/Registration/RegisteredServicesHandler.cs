/*
 * Passes reads and writes of the management server's service registrations to the platform's
 * Configuration singleton and keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.EventServer.Common.Domain.Registration
{
    /// <summary>
    /// The services registered on the management server, read and written through the
    /// platform's configuration.
    /// </summary>
    public class RegisteredServicesHandler : IRegisteredServicesHandler
    {
        /// <summary>
        /// Instance comes from the static import of VideoOS.Platform.Configuration.
        /// </summary>
        public List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId) => Instance.GetRegisteredServiceUriInfo(serverId);

        /// <summary>
        /// Returns only the registrations of the given service type.
        /// </summary>
        public List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId) => Instance.GetRegisteredServiceUriInfo(serviceType, serverId);

        public void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData) =>
            Instance.RegisterServiceUri(serviceType, serverId, instance, uri, name, description, customData);

        /// <summary>
        /// Removes a registration by the instance Guid that was used to register it.
        /// </summary>
        public void UnRegisterServiceUri(ServerId serverId, Guid instance) => Instance.UnRegisterServiceUri(serverId, instance);
    }
}
