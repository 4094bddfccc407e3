using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// Service Registration API Client Access.
    /// </summary>
    public interface IServiceRegistrationClient : IDisposable
    {
        /// <summary>
        /// Get a list of services.
        /// </summary>
        /// <returns>Returns a list of registered services. Additional call to GetService(id) required to know the set of Uris and endpoints.</returns>
        List<ServiceInformation> GetServices();

        /// <summary>
        /// Get a specific service.
        /// </summary>
        /// <param name="instance">Instance Id with registered services.</param>
        /// <returns>Returns Uris of registered services, and may contain additional client service specific endpoints - as defined by client service.</returns>
        ServiceInformation GetService(Guid instance);

        /// <summary>
        /// Update service.
        /// This call is used to update existing service Uris and/or client service specific endpoints (typically as a result of IP change).
        /// </summary>
        /// <param name="instance">Instance Id with registered services.</param>
        /// <param name="enabled">Enabled null = not updated, true, false</param>
        /// <param name="customData">CustomData null = not updated, custom data to update. Use "" to clear data.</param>
        /// <param name="uris">Uris null = not updated, array of Uris in uri format, if client service specific endpoints are required to to be updated then use RegisterService.</param>
        void UpdateService(Guid instance, bool? enabled, string customData, string[] uris);

        /// <summary>
        /// Register a service with basic configuration, which leads to Uris being setup for basic client service.
        /// </summary>
        /// <param name="serviceType">Service type for registered service.</param>
        /// <param name="instance">Instance Id for registered service.</param>
        /// <param name="uris">Uri of this registered service.</param>
        /// <param name="name">Name of registered service.</param>
        /// <param name="description">Description of registered service.</param>
        /// <param name="customData">Custom data of registered service.</param>
        void RegisterService(Guid serviceType, Guid instance, Uri[] uris, string name, string description, string customData);
        
        /// <summary>
        /// Register service and create endpoints related to client service.
        /// </summary>
        /// <param name="serviceType">Service type for registered service.</param>
        /// <param name="instance">Instance Id for registered service.</param>
        /// <param name="uris">Uri of this registered service.</param>
        /// <param name="name">Name of registered service.</param>
        /// <param name="description">Description of registered service.</param>
        /// <param name="customData">Custom data of registered service.</param>
        /// <param name="endpoints">Endpoints to be setup.</param>
        void RegisterService(Guid serviceType, Guid instance, Uri[] uris, string name, string description, string customData, List<ServiceInformationEndpoint> endpoints);
        
        /// <summary>
        /// Unregister Service
        /// </summary>
        /// <param name="instance">Unregister all registered services using the same instance id.</param>
        void UnregisterService(Guid instance);
    }
}
