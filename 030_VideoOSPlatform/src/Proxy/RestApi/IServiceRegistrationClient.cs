/*
 * Contract for listing, reading, registering, unregistering and updating registered services,
 * implemented by ServiceRegistrationClient; it is IDisposable, so callers should dispose instances
 * to release the HTTP client the implementation holds.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Proxy.RestApi
{
    public interface IServiceRegistrationClient : IDisposable
    {
        void SetOption(string optionValue);
        List<ServiceInformation> GetServices();
        ServiceInformation GetService(Guid instance);
        List<ServiceInformation> GetServicesOfType(Guid serviceType);
        void RegisterService(Guid serviceType, Guid instance, Uri[] uris, string name, string description, string customData);
        void UnregisterService(Guid instance);
        void UpdateService(Guid instance, bool? enabled, string customData, string[] uris);
    }
}
