/*
 * Declares the service registry. A service registers with a type Guid, an instance Guid, URIs, a
 * name, a description and custom data, optionally adding an endpoint definition. Registered
 * services can then be enabled or disabled, unregistered, and listed for a host address. Custom
 * data is replaced and read back by instance id.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.Server
{
    public interface IServerRegistrationService
    {
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, BasicCallContextInfo basicCallContextInfo);
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition, BasicCallContextInfo basicCallContextInfo);
        void EnableService(System.Guid instance, bool enabled, BasicCallContextInfo basicCallContextInfo);
        void UnregisterService(System.Guid instance, BasicCallContextInfo basicCallContextInfo);

        ServiceInfo[] GetServices(string serverHostAddress, BasicCallContextInfo basicCallContextInfo);
        /// <summary>
        /// Works like GetServices, except the result also includes disabled services.
        /// </summary>
        ServiceInfo[] GetServicesIncludingDisabled(string serverHostAddress, BasicCallContextInfo basicCallContextInfo);
        bool SetServiceData(System.Guid instance, string customData, BasicCallContextInfo basicCallContextInfo);
        string GetServiceData(System.Guid instance);
    }
}
