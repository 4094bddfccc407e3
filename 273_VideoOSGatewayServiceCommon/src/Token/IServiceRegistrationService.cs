/*
 * Defines a WCF client contract whose single operation asynchronously returns the registered
 * services as a ServiceInfo array.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Namespace must match the server's contract namespace. ConfigurationName is the key that
    /// client configuration uses to find this contract.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01", ConfigurationName="IServiceRegistrationService")]
    public interface IServiceRegistrationService : System.IDisposable
    {

        /// <summary>
        /// These are the exact SOAP action strings sent and expected. Each is built by
        /// concatenation, so the joined text must stay unchanged.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationS" +
            "ervice/GetServices", ReplyAction="http://schemas.videoos/ServiceRegistrationService/2008/06/Vmo/01/IServiceRegistrationS" +
            "ervice/GetServicesResponse")]
        System.Threading.Tasks.Task<ServiceInfo[]> GetServicesAsync();
    }
}
