using System;
using System.Collections.Generic;
using VideoOS.Platform.Util.Security;
using System.ServiceModel;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Copy of internal service class 
    /// </summary>
    public interface IServiceInfo
    {
        /// <summary>
        /// Description
        /// </summary>
        string description { get; set; }

        /// <summary>
        /// Enabled
        /// </summary>
        bool enabled { get; set; }

        /// <summary>
        /// Instance
        /// </summary>
        Guid instance { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        string name { get; set; }

        /// <summary>
        /// Trusted
        /// </summary>
        bool trusted { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        Guid type { get; set; }

        /// <summary>
        /// Uri
        /// </summary>
        string[] uri { get; set; }

        /// <summary>
        /// EndPointDefinition
        /// </summary>
        string endpointdefinition { get; set; }

        /// <summary>
        /// ServiceEndpoints
        /// </summary>
        List<Configuration.RegistrationServiceEndpoint> ServiceEndpoints { get; }
    }

    /// <summary>
    /// API to register and unregister services
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public interface IServiceRegistration : IDisposable
    {
        /// <summary>
        /// Register service
        /// </summary>
        /// <returns>success</returns>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService")]
        bool RegisterService(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData);

        /// <summary>
        /// Unregister service
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService")]
        void UnregisterService(Guid instance);

        /// <summary>
        /// Get services
        /// </summary>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices")]
        ServiceInfo[] GetServices();

        /// <summary>
        /// Set service data
        /// </summary>
        /// <param name="instance">service instance</param>
        /// <param name="customData">custom data</param>
        /// <returns>success of data update</returns>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData")]
        bool SetServiceData(Guid instance, string customData);

        /// <summary>
        /// Get service data
        /// </summary>
        /// <param name="instance">service instance</param>
        /// <returns>service custom data</returns>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData")]
        string GetServiceData(Guid instance);

        /// <summary>
        /// Register a service
        /// </summary>
        /// <param name="type">service type</param>
        /// <param name="instance">service instance</param>
        /// <param name="uri">uri string</param>
        /// <param name="name">service name</param>
        /// <param name="description">service description</param>
        /// <param name="customData">custom data</param>
        /// <param name="endpointDefinitions">endpoint definitions (base64 encoded JSON)</param>
        /// <returns>success of registration</returns>
        [OperationContract(Action = "http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterServiceWithEndpoints")]
        bool RegisterServiceWithEndpoints(Guid type, Guid instance, ArrayOfString uri, string name, string description, string customData, string endpointDefinitions);
    }
}
