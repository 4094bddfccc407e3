/*
 * Default controller factory that the configurator base uses when it is given a service name.
 */
using VideoOS.Utilities.EnvironmentServices;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    internal class ServiceControllerFactory : IServiceControllerFactory
    {
        /// <summary>
        /// Create a service controller
        /// </summary>
        public IServiceControllerService Create(string serviceName)
        {
            // Each call returns a new controller, and the caller disposes it after one operation.
            return new ServiceControllerService(serviceName);
        }
    }
}
