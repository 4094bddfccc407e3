using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The service registration web service: the registered services over RegisteredServerServiceHandling
    /// and RegisteredServer, which check the permissions, as the REST registered servers do.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                     InstanceContextMode = InstanceContextMode.PerCall,
                     UseSynchronizationContext = false)]
    internal class ServiceRegistrationService : GeminiWebServiceBase, IServiceRegistrationService
    {
        public bool RegisterService(Guid type, Guid instance, string[] uri, string name, string description, string customData)
        {
            return Call("RegisterService", instance, () => RegisteredServerServiceHandling.RegisterService(RequestContext, type, instance, uri, name, description, customData));
        }

        public bool RegisterServiceWithEndpoints(Guid type, Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return Call("RegisterServiceWithEndpoints", instance, () => RegisteredServerServiceHandling.RegisterServiceWithEndpoints(RequestContext, type, instance, uri, name, description, customData, endpointDefinition));
        }

        public void UnregisterService(Guid instance)
        {
            Call("UnregisterService", instance, () => { RegisteredServer.UnregisterService(RequestContext, instance); return true; });
        }

        public void EnableService(Guid instance, bool enabled)
        {
            Call("EnableService", instance, () => { RegisteredServer.EnableService(RequestContext, instance, enabled); return true; });
        }

        public ServiceInfo[] GetServices()
        {
            return Call("GetServices", null, () => GetServices(false));
        }

        public ServiceInfo[] GetServicesIncludingDisabled()
        {
            return Call("GetServicesIncludingDisabled", null, () => GetServices(true));
        }

        public bool SetServiceData(Guid instance, string customData)
        {
            return Call("SetServiceData", instance, () => RegisteredServerServiceHandling.SetServiceData(RequestContext, instance, customData));
        }

        public string GetServiceData(Guid instance)
        {
            return Call("GetServiceData", instance, () => RegisteredServer.GetServiceData(RequestContext, instance));
        }

        private ServiceInfo[] GetServices(bool includeDisabled)
        {
            return RegisteredServerServiceHandling.GetServices(RequestContext, RequestContext.RemoteIPAddress, includeDisabled)
                .Select(s => new ServiceInfo
                {
                    type = s.type, instance = s.instance, uri = s.uri, name = s.name, description = s.description,
                    trusted = s.trusted, enabled = s.enabled, endpointdefinition = s.endpointdefinition,
                    endpoints = s.endpoints?.Select(e => new ServiceEndpoint { uri = e.uri, authentication = e.authentication, name = e.name, description = e.description }).ToArray(),
                }).ToArray();
        }

        private TResult Call<TResult>(string methodName, Guid? instance, Func<TResult> call)
        {
            try
            {
                MethodInformation callInfo = new MethodInformation(methodName);
                if (instance.HasValue)
                    callInfo.AddParameter("instance", instance.Value);
                EnterWebMethod(callInfo);
                return call();
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }
}
