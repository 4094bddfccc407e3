using VideoOS.Utilities.EnvironmentServices;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating the Service Controller Service
    /// </summary>
    public class ServiceControllerFactory : IServiceControllerFactory
    {
        /// <summary>
        /// Creates a new instance of the Service Controller Service for the service with the given name
        /// </summary>
        /// <param name="serviceName">The name of the service</param>
        public IServiceControllerService Create(string serviceName)
        {
            // A new controller is created on every call; instances are not cached or shared per
            // service name.
            return new ServiceControllerService(serviceName);
        }
    }
}
