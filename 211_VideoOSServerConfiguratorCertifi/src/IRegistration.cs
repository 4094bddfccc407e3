using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;

using status_code = VideoOS.ServerConfigurator.CertificateRegistration.StatusCode;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;


namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Provides basic functionality for configurations.
    /// </summary>
    /// <typeparam name="TResult">The type of the return value.</typeparam>
    public interface IRegistration<TResult>
    {
        /// <summary>
        /// Initiates the configuration install process.
        /// </summary>
        /// <returns>Returns the results of the system configuration.</returns>
        RegistrationResult Register();
    }
}
