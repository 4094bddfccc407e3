/*
 * A WCF client proxy for the IServiceRegistration contract. Each method passes its arguments
 * unchanged to the matching operation on the ClientBase channel and returns the result. The
 * constructors take the endpoint from configuration, from a named configuration entry, or from an
 * explicit binding and address. Remote faults and communication errors come out as the channel's
 * exceptions.
 */
using System;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public class ServiceRegistrationProxy : ClientBase<IServiceRegistration>, IServiceRegistration
    {
        public ServiceRegistrationProxy() { }

        public ServiceRegistrationProxy(string endpointConfigurationName) : base(endpointConfigurationName) { }

        public ServiceRegistrationProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
        {
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        public void UnregisterService(Guid instance)
        {
            Channel.UnregisterService(instance);
        }

        public ServiceInfo[] GetServices()
        {
            return Channel.GetServices();
        }

        public bool SetServiceData(Guid instance, string customData)
        {
            return Channel.SetServiceData(instance, customData);
        }

        public string GetServiceData(Guid instance)
        {
            return Channel.GetServiceData(instance);
        }
    }
}
