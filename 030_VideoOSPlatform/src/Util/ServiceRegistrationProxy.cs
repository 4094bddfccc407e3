/*
 * WCF client proxy for IServiceRegistration. Each operation passes its arguments unchanged to the
 * matching call on the ClientBase channel and returns that call's result. The constructors pass
 * straight to ClientBase, which takes the endpoint from default configuration, from a named
 * endpoint configuration, or from an explicit binding and address. RegisterServiceWithEndpoints is
 * implemented explicitly, so it can be called only through an IServiceRegistration reference.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// WCF client proxy for service registration
    /// </summary>
    internal class ServiceRegistrationProxy : ClientBase<IServiceRegistration>, IServiceRegistration
    {
        /// <summary>
        /// Uses the client endpoint configured for IServiceRegistration in the application
        /// configuration.
        /// </summary>
        public ServiceRegistrationProxy() :
            base()
        {
        }

        internal ServiceRegistrationProxy(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Builds the channel from the given binding and address without reading configuration.
        /// </summary>
        internal ServiceRegistrationProxy(Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
        {
            // Communication failures surface as exceptions from the channel call; this wrapper
            // does not catch them.
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        bool IServiceRegistration.RegisterServiceWithEndpoints(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData, string endpointDefinition)
        {
            return Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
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
