using VideoOS.Utilities.EnvironmentServices;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Factory for a specific service controller
    /// </summary>
    public interface IServiceControllerFactory
    {
        /// <summary>
        /// Creates a new instance of the <see cref="IServiceControllerService"/> specific for this factory
        /// </summary>
        IServiceControllerService Create(string serviceName);
    }
}
