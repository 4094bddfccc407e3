using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Services register themselves here under a service id and a service type, and are enabled,
    /// updated or removed by that service id.
    /// </summary>
    internal interface IRegisteredServerComponent
    {
        /// <summary>
        /// Get the server with the defined service ID
        /// </summary>
        /// <param name="serverId">Service Id of server to get</param>
        /// <returns>Located servers</returns>
        RegisteredServer QueryRegisteredServer(Guid serverId);

        /// <summary>
        /// Get the servers with the defined service type
        /// </summary>
        /// <param name="serviceType">Service type of server to get</param>
        /// <returns>Located servers</returns>
        RegisteredServer[] QueryRegisteredServersByType(Guid serviceType);

        /// <summary>
        /// Get all registered servers
        /// </summary>
        /// <param name="includeDisabled">Should disabled servers be included or not</param>
        /// <returns>All registered servers</returns>
        RegisteredServer[] QueryAllRegisteredServers(bool includeDisabled);

        /// <summary>
        /// Get all registered servers that have a RuleService but the DataCollectorId is not yet set
        /// </summary>
        RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId(string[] ruleServiceTypes);

        /// <summary>
        /// Update the data collectors for all installations of the given ServerID
        /// </summary>
        void UpdateDataCollectors(Guid serverId, int dataCollectorId);

        /// <summary>
        /// Enable or disable a service
        /// </summary>
        /// <param name="serverId">Server ID</param>
        /// <param name="enabled">Enabled</param>
        void EnableService(Guid serverId, bool enabled);

        /// <summary>
        /// Register a service
        /// </summary>
        /// <param name="serviceType">Service type</param>
        /// <param name="serverId">Server id</param>
        /// <param name="addresses">Server addresses</param>
        /// <param name="name">Name of registered service</param>
        /// <param name="description">Description of registered service</param>
        /// <param name="customData">Service specific information</param>
        /// <param name="endpointDefinition">Endpoint definition</param>
        void RegisterService(Guid serviceType, Guid serverId, VideoOS.Management.Common.ServerAddress[] addresses, string name, string description, string customData, string endpointDefinition);

        /// <summary>
        /// An existing service is about to stop servicing
        /// </summary>
        /// <param name="serverId">The service ID that is already there</param>
        void UnregisterService(Guid serverId);

        /// <summary>
        /// Set service custom data
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="customData">Service specific information</param>
        void SetServiceData(Guid serverId, string customData);
    }
}
