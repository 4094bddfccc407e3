using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.WebService.Common.Framework;

namespace VideoOS.WebService.Common.ServiceRegistrationService
{
#pragma warning disable CC0091
#pragma warning disable CC0049
#pragma warning disable CC0044
#pragma warning disable CC0022
#pragma warning disable CC0021
#pragma warning disable CC0013
#pragma warning disable CS1591
#pragma warning disable SA1649
#pragma warning disable SA1629
#pragma warning disable SA1633
#region WCF

    // Client

    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class ServiceRegistrationServiceClient : System.ServiceModel.ClientBase<VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationService>, VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationService
    {

        /// <summary>
        /// Default constructor for the Service Registration client.
        /// </summary>
        public ServiceRegistrationServiceClient()
        {
        }

#if NETFRAMEWORK
        /// <summary>
        /// Contructor for the service registration client.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration to use.</param>
        public ServiceRegistrationServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Constructor for the service registration client.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration to use.</param>
        /// <param name="remoteAddress">The destination.</param>
        public ServiceRegistrationServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Constructor for the service registration client.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration to use.</param>
        /// <param name="remoteAddress">The destination.</param>
        public ServiceRegistrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

#endif
        /// <summary>
        /// Constructor for the service registration client.
        /// </summary>
        /// <param name="binding">Binding used.</param>
        /// <param name="remoteAddress">The destination.</param>
        public ServiceRegistrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Registers a new Service Provider with the system.
        /// </summary>
        /// <param name="type">Service type guid</param>
        /// <param name="instance">Service instance guid</param>
        /// <param name="uri">Array of uris for the endpoints.</param>
        /// <param name="name">Service name, displayed to user</param>
        /// <param name="description">Service Description, displayed to user</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <returns>True, if registration succeeded</returns>
        public bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData)
        {
            return Channel.RegisterService(type, instance, uri, name, description, customData);
        }

        /// <summary>
        /// Registers a new Service Provider with the system.
        /// </summary>
        /// <param name="type">Service type guid</param>
        /// <param name="instance">Service instance guid</param>
        /// <param name="uri">Array of uris for the endpoints.</param>
        /// <remarks>This is kept here for backward compability for now. Will be removed some time in the future.</remarks>
        /// <param name="name">Service name, displayed to user</param>
        /// <param name="description">Service Description, displayed to user</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <param name="endpointDefinition">Endpoing definition certificates needed for back channel operation.
        /// see IServiceTypes.EndpointDefinition. Used only for communications coming from Recording Server.</param>
        /// <returns>True, if registration succeeded</returns>
        public bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return Channel.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }

        /// <summary>
        /// Unregister a service. This works only with the service that has registered itself
        /// in first place. One service cannot unregister other if not allowed to, even if it's on the same machine. Also
        /// service cannot unregister servers that it doesn't just own (register with RequestServiceRegistration)
        /// Service is in charge of calling Unregister functions when it's exiting itself in clean way.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        public void UnregisterService(System.Guid instance)
        {
            Channel.UnregisterService(instance);
        }

        /// <summary>
        /// Use this function to enable/disable a service. Disabled service provider will not show up in shell
        /// application lists, etc.. properly.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <param name="enabled">Boolean value, whether to enable or disable a service</param>
        public void EnableService(System.Guid instance, bool enabled)
        {
            Channel.EnableService(instance, enabled);
        }

        /// <summary>
        /// Lists all the services.
        /// </summary>
        public ServiceInfo[] GetServices()
        {
            return Channel.GetServices();
        }

        /// <summary>
        /// Lists ALL services which currently are registered, both enabled ones and disabled ones. Used from Administrator
        /// with UI to show list of all services.
        /// </summary>
        public ServiceInfo[] GetServicesIncludingDisabled()
        {
            return Channel.GetServicesIncludingDisabled();
        }

        /// <summary>
        /// Set service additional data for a given service/instance.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <returns>Returns true if successful, otherwise false.</returns>
        public bool SetServiceData(System.Guid instance, string customData)
        {
            return Channel.SetServiceData(instance, customData);
        }

        /// <summary>
        /// Gets the service additional data for a given service/instance.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <returns>The service's custom data.</returns>
        public string GetServiceData(System.Guid instance)
        {
            return Channel.GetServiceData(instance);
        }
    }

    // Data contracts

    /// <summary>
    /// Contains all relevant information about a registered service.
    /// </summary>
    [DebuggerDisplay("ServiceInfo: {name}")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo
    {
        /// <summary>
        /// Service Type (guid) as returned by IServiceTypes.ServiceType for this application.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid type { get; set; }

        /// <summary>
        /// Service Instance (guid) that uniquely identifies this instance of the application.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid instance { get; set; }
        /// <summary>
        /// Array of Uris where this services endpoints are listening.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] uri { get; set; }

        /// <summary>
        /// Service short name for displaying to user
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }

        /// <summary>
        /// Service longer description
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description { get; set; }

        /// <summary>
        /// Boolean value that tells if this is trusted subsystem or not.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool trusted { get; set; }

        /// <summary>
        /// Boolean value that determines if this service is enabled or not. Disabled services will not show up
        /// in shell application lists and are not considered as valid services.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool enabled { get; set; }

        /// <summary>
        /// Additional endpoint definitions for services
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ServiceEndpoint[] endpoints { get; set; }

        /// <summary>
        /// Endpoing definition certificates needed for back channel operation.
        /// see IServiceTypes.EndpointDefinition. Used only for communications coming from Recording Server.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string endpointdefinition { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceEndpoint
    {
        /// <summary>
        /// Local service endpoint Uri
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string uri { get; set; }

        /// <summary>
        /// Client authentication clause
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string authentication { get; set; }

        /// <summary>
        /// Endpoint display name, i.e. name that is displayed on Management Client Service, etc.. UI
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name { get; set; }

        /// <summary>
        /// General description, including what this endpoint is for
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description { get; set; }
    }

    #endregion WCF

    public interface IServiceRegistrationServiceProxy : IDisposable
    {
        /// <summary>
        /// Registers a new Service Provider with the system.
        /// </summary>
        /// <param name="type">Service type guid</param>
        /// <param name="instance">Service instance guid</param>
        /// <param name="uri">Array of uris for the endpoints.</param>
        /// <param name="name">Service name, displayed to user</param>
        /// <param name="description">Service Description, displayed to user</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <returns>True, if registration succeeded</returns>
        bool RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData);

        /// <summary>
        /// Registers a new Service Provider with the system.
        /// </summary>
        /// <param name="type">Service type guid</param>
        /// <param name="instance">Service instance guid</param>
        /// <param name="uri">Array of uris for the endpoints.</param>
        /// <remarks>This is kept here for backward compability for now. Will be removed some time in the future.</remarks>
        /// <param name="name">Service name, displayed to user</param>
        /// <param name="description">Service Description, displayed to user</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <param name="endpointDefinition">Endpoing definition certificates needed for back channel operation.
        /// see IServiceTypes.EndpointDefinition. Used only for communications coming from Recording Server.</param>
        /// <returns>True, if registration succeeded</returns>
        bool RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition);

        /// <summary>
        /// Unregister a service. This works only with the service that has registered itself
        /// in first place. One service cannot unregister other if not allowed to, even if it's on the same machine. Also
        /// service cannot unregister servers that it doesn't just own (register with RequestServiceRegistration)
        /// Service is in charge of calling Unregister functions when it's exiting itself in clean way.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        void UnregisterService(System.Guid instance);

        /// <summary>
        /// Use this function to enable/disable a service. Disabled service provider will not show up in shell
        /// application lists, etc.. properly.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <param name="enabled">Boolean value, whether to enable or disable a service</param>
        void EnableService(System.Guid instance, bool enabled);

        /// <summary>
        /// Lists all the services.
        /// </summary>
        ServiceInfo[] GetServices();

        /// <summary>
        /// Lists ALL services which currently are registered, both enabled ones and disabled ones. Used from Administrator
        /// with UI to show list of all services.
        /// </summary>
        ServiceInfo[] GetServicesIncludingDisabled();

        /// <summary>
        /// Set service additional data for a given service/instance.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <param name="customData">Custom extra data that service wants to store in registration</param>
        /// <returns>Returns true if successful, otherwise false.</returns>
        bool SetServiceData(System.Guid instance, string customData);

        /// <summary>
        /// Gets the service additional data for a given service/instance.
        /// </summary>
        /// <param name="instance">Service instance guid</param>
        /// <returns>The service's custom data.</returns>
        string GetServiceData(System.Guid instance);
    }

    public class ServiceRegistrationServiceProxy : Common.WebServiceManagerBase<ServiceRegistrationServiceClient, VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationService>, IServiceRegistrationServiceProxy, ITimeoutSettings, IAdditionalMessageHeaders, IDisposable
    {
        /// <summary>
        /// Creates a new instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="runSecure">Uses TLS transport level security if true, otherwise uses http.</param>
        /// <param name="tokenCache">Bearer token source</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <returns>A ServiceRegistrationService instance.</returns>
        public static IServiceRegistrationServiceProxy CreateNew(string hostName, int port, bool runSecure, IdentityServer.Common.Handlers.ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new ServiceRegistrationServiceProxy(hostName, port, runSecure, tokenCache, exceptionHandler);
        }

        /// <summary>
        /// Creates a new instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <returns>A ServiceRegistrationService instance.</returns>
        public static IServiceRegistrationServiceProxy CreateNew(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new ServiceRegistrationServiceProxy(hostName, port, exceptionHandler);
        }

        /// <summary>
        /// Creates a new instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="domain">Domain.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <returns>A ServiceRegistrationService instance.</returns>
        public static IServiceRegistrationServiceProxy CreateNew(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new ServiceRegistrationServiceProxy(hostName, port, userName, password, domain, exceptionHandler);
        }

        /// <summary>
        /// Creates a new instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="securePort">The port.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        /// <returns>A ServiceRegistrationService instance.</returns>
        public static IServiceRegistrationServiceProxy CreateNew(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new ServiceRegistrationServiceProxy(hostName, securePort, userName, password, exceptionHandler);
        }

        /// <summary>
        /// Initializes an instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="runSecure">Uses TLS transport level security if true, otherwise uses http.</param>
        /// <param name="tokenCache">Bearer token source</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        private ServiceRegistrationServiceProxy(string hostName, int port, bool runSecure, IdentityServer.Common.Handlers.ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler)
            : base(new UriBuilder(runSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServiceRegistrationServiceOAuth.svc").Uri, "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", tokenCache, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes an instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        private ServiceRegistrationServiceProxy(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler)
            : base(new UriBuilder(Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServiceRegistrationService.svc").Uri, "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes an instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="domain">Domain.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        private ServiceRegistrationServiceProxy(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler)
            : base(new UriBuilder(Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServiceRegistrationService.svc").Uri, "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", userName, password, domain, exceptionHandler)
        {
        }

        /// <summary>
        /// Initializes an instance that can communicate with a Management Server.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="securePort">The secure port.</param>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="exceptionHandler">Exception handler used to hook application specific exceptions, i.e. PRIBEZO licensed but missing features.</param>
        private ServiceRegistrationServiceProxy(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler)
            : base(new UriBuilder(Uri.UriSchemeHttps, hostName, securePort, "ManagementServer/ServiceRegistrationService.svc").Uri, "http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", userName, password, exceptionHandler)
        {
        }

        /// <summary>
        /// Creates the client object needed for the service manager.
        /// </summary>
        /// <param name="binding">Our binding.</param>
        /// <param name="remoteAddress">Service destination.</param>
        /// <returns>Specific client type.</returns>
        protected override ServiceRegistrationServiceClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
        {
            return new ServiceRegistrationServiceClient(binding, remoteAddress);
        }

        /// <summary>
        /// Adds a message header to all subsequent calls.
        /// </summary>
        /// <param name="ns">Header namespace.</param>
        /// <param name="name">Header name.</param>
        /// <param name="content">Header content.</param>
        void IAdditionalMessageHeaders.AddMessageHeader(string ns, string name, string content)
        {
            AddMessageHeader(ns, name, content);
        }

        /// <summary>
        /// Registers a new Service Provider with the system.
        /// </summary>
        bool IServiceRegistrationServiceProxy.RegisterService(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData)
        {
            return this.CallWithRetry<bool>(c => c.RegisterService(type, instance, uri, name, description, customData));
        }

        /// <summary>
        /// Registers a new Service Provider with the system, including endpoint definitions.
        /// </summary>
        bool IServiceRegistrationServiceProxy.RegisterServiceWithEndpoints(System.Guid type, System.Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return this.CallWithRetry<bool>(c => c.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition));
        }

        /// <summary>
        /// Unregisters a service.
        /// </summary>
        void IServiceRegistrationServiceProxy.UnregisterService(System.Guid instance)
        {
            this.CallWithRetry(c => c.UnregisterService(instance));
        }

        /// <summary>
        /// Enables or disables a service.
        /// </summary>
        void IServiceRegistrationServiceProxy.EnableService(System.Guid instance, bool enabled)
        {
            this.CallWithRetry(c => c.EnableService(instance, enabled));
        }

        /// <summary>
        /// Lists all the services.
        /// </summary>
        ServiceInfo[] IServiceRegistrationServiceProxy.GetServices()
        {
            return this.CallWithRetry<ServiceInfo[]>(c => c.GetServices());
        }

        /// <summary>
        /// Lists all services, both enabled and disabled ones.
        /// </summary>
        ServiceInfo[] IServiceRegistrationServiceProxy.GetServicesIncludingDisabled()
        {
            return this.CallWithRetry<ServiceInfo[]>(c => c.GetServicesIncludingDisabled());
        }

        /// <summary>
        /// Sets service additional data for a given service/instance.
        /// </summary>
        bool IServiceRegistrationServiceProxy.SetServiceData(System.Guid instance, string customData)
        {
            return this.CallWithRetry<bool>(c => c.SetServiceData(instance, customData));
        }

        /// <summary>
        /// Gets the service additional data for a given service/instance.
        /// </summary>
        string IServiceRegistrationServiceProxy.GetServiceData(System.Guid instance)
        {
            return this.CallWithRetry<string>(c => c.GetServiceData(instance));
        }
    }

#pragma warning restore CC0091
#pragma warning restore CC0049
#pragma warning restore CC0044
#pragma warning restore CC0022
#pragma warning restore CC0021
#pragma warning restore CC0013
#pragma warning restore CS1591
#pragma warning restore SA1649
#pragma warning restore SA1629
#pragma warning restore SA1633
}
