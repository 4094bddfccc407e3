/*
 * Declares the WCF contract of a service registry. Callers register a service type and instance
 * with its URIs, name, description and custom data, remove an instance by id, list all
 * registrations, and read or replace an instance's custom data. Each operation is bound to a fixed
 * SOAP action under the contract namespace.
 */
using System;
using System.ServiceModel;

namespace VideoOS.SCH.Clients.Generic.Contracts
{
    [ServiceContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public interface IServiceRegistration
    {
        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/RegisterService")]
        bool RegisterService(System.Guid type, System.Guid instance, ArrayOfString uri, string name, string description, string customData);

        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/UnregisterService")]
        void UnregisterService(System.Guid instance);

        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices")]
        ServiceInfo[] GetServices();

        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/SetServiceData")]
        bool SetServiceData(System.Guid instance, string customData);

        [OperationContract(Action="http://videoos.net/2/MeltaLioCSServiceRegistration/GetServiceData")]
        string GetServiceData(System.Guid instance);
    }
}
