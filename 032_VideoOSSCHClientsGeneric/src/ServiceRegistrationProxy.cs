using System;
using System.Linq;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// Service for registering services in the system
    /// </summary>
    public class ServiceRegistrationProxy : ClientBase<IServiceRegistration>, IServiceRegistration
    {
        /// <summary>
        /// Create the service registration channel using default settings
        /// </summary>
        public ServiceRegistrationProxy()
            : base()
        {
        }

        /// <summary>
        /// Create the service registration channel using a specified configuration
        /// </summary>
        /// <param name="endpointConfigurationName">Specified configuration name</param>
        public ServiceRegistrationProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Create the service registration channel using a specified binding and address
        /// </summary>
        /// <param name="binding">Specified binding</param>
        /// <param name="remoteAddress">Specified URI to registration service end-point</param>
        public ServiceRegistrationProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>Registers a service, or update information about an already registered service, in the server</summary>
        /// <param name="type">the kind type of service (ex: tag server, adapter, master/layout server)</param>
        /// <param name="instance">the instance that do the registration</param>
        /// <param name="uri">the network access points (ex: uri to web services)</param>
        /// <param name="name">a friendly name for this service</param>
        /// <param name="description">a friendly description for this service</param>
        /// <param name="customData">An extra optional registration information</param>
        /// <returns>true if successful, false if specified service unknown</returns>
        public bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData)
        {
            // Each call goes through the shared WCF channel, which the first use opens if it is
            // still in the Created state; once it faults, every later call throws, so a faulted
            // proxy has to be aborted and replaced rather than reused.
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        /// <summary>Unregisters a service from the server</summary>
        /// <param name="instance">the instance that want to unregister</param>
        public void UnregisterService(Guid instance)
        {
            // One-way or not, the call blocks until the server replies or the binding's send
            // timeout expires; communication and timeout exceptions are passed to the caller
            // unchanged.
            Channel.UnregisterService(instance);
        }

        /// <summary>Gets list of services that have been registered in the server</summary>
        /// <returns>list of services</returns>
        public ServiceInfo[] GetServices()
        {
            // The array is deserialized from the reply, so changing its elements has no effect on
            // the registration held by the server.
            return Channel.GetServices();
        }

        /// <summary>Update custom data that have been registered in the server for a specific service</summary>
        /// <param name="instance">the instance that want to update</param>
        /// <param name="customData">Extra optional registration information</param>
        /// <returns>true if successful, false if service unknown or unsuccessful update</returns>
        public bool SetServiceData(Guid instance, string customData)
        {
            // Only the custom data is replaced; type, addresses, name and description stay as
            // given in the last RegisterService call for this instance.
            return Channel.SetServiceData(instance, customData);
        }

        /// <summary>Get the custom data that have been registered in the server for a specific service</summary>
        /// <param name="instance">the instance that want to fetch information about</param>
        /// <returns>the custom data (or null if service is not registered)</returns>
        public string GetServiceData(Guid instance)
        {
            // A null result is how an unregistered instance is told apart here, so callers have to
            // check for it before using the string.
            return Channel.GetServiceData(instance);
        }
    }
}
