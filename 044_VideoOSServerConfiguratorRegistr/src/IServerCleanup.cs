/*
 * Declares the container-side Initialize and CleanUp for certificate-applying registrars, both
 * returning StatusContainer, and inherits CreateInstance.
 */
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public interface IServerCleanup : IRegistrationContainer
    {
        /// <inheritdoc cref="StatusContainer"/>
        StatusContainer Initialize(ILogger logger);

        /// <inheritdoc cref="StatusContainer"/>
        StatusContainer CleanUp();
    }
}
