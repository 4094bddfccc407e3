using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides interface for RegisteredServer configuration API's.
    /// </summary>
    public interface IRegisteredServerComponent : IDisposable
    {
        /// <summary>
        /// Query the registered server for the given id
        /// </summary>
        /// <param name="serverId">Id of the registered server</param>
        /// <returns></returns>
        RegisteredServer QueryRegisteredServer(Guid serverId);

        /// <summary>
        /// Query the registered servers for the given service type.
        /// </summary>
        /// <param name="serviceType">Type of services for which to retrieve the registered servers</param>
        /// <returns></returns>
        RegisteredServer[] QueryRegisteredServersByType(Guid serviceType);

        /// <summary>
        /// Query all registered servers running the given ServiceTypes with no associated DataCollector (e.g. updated previous to DataCollector).
        /// </summary>
        /// <param name="ruleServiceTypes">List of service types to get DataCollector association from</param>
        /// <returns></returns>
        RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId(string[] ruleServiceTypes);

        /// <summary>
        /// Update the registration data for the given server with DataCollector instance id.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="dataCollectorId"></param>
        void UpdateDataCollectors(Guid serverId, Int32 dataCollectorId);

        /// <summary>
        /// Query all registered servers, including all known servers that may be currently disabled
        /// </summary>
        /// <returns></returns>
        RegisteredServer[] QueryAllRegisteredServers(bool includeDisabled);

        /// <summary>
        /// Enable or disable the registered server with the given id
        /// </summary>
        /// <param name="serverId">id of the registered server</param>
        /// <returns></returns>
        void EnableService(Guid serverId, bool enabled);

        /// <summary>
        /// Register a service
        /// </summary>
        /// <param name="serviceType">Type of the service to register</param>
        /// <param name="serverId">Id to register with</param>
        /// <param name="addresses">Addresses for the service</param>
        /// <param name="name">The display name of the service for the client</param>
        /// <param name="description">The description of the service for the client</param>
        /// <param name="customData">CustomData, specific to the service to be stored with the service registration</param>
        /// <param name="endpointDefinition">Definition of the endpoints supplied by the service </param>
        void RegisterService(Guid serviceType, Guid serverId, VideoOS.Management.Common.ServerAddress[] addresses, string name, string description, string customData, string endpointDefinition);

        /// <summary>
        /// Unregister a service
        /// </summary>
        /// <param name="serverId">Id of server to unregister</param>
        void UnregisterService(Guid serverId);

        /// <summary>
        /// Set custom info
        /// </summary>
        /// <param name="serverId">Id of server to set data for</param>
        /// <param name="customData">Data of service</param>
        void SetServiceData(Guid serverId, string customData);
    }
}
