using VideoOS.Utilities.EnvironmentServices;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating the Service Controller Service
    /// </summary>
    public interface IServiceControllerFactory
    {
        /// <summary>
        /// Creates a new instance of the Service Controller Service for the service with the given name
        /// </summary>
        /// <param name="serviceName">The name of the service</param>
        IServiceControllerService Create(string serviceName);
    }
}
