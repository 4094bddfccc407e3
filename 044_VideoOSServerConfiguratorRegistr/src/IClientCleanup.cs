/*
 * Declares the container-side Initialize and CleanUp for client registrars, both returning
 * StatusContainer, on top of CreateInstance.
 */
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public interface IClientCleanup : IRegistrationContainer
    {
        /// <inheritdoc cref="StatusContainer"/>
        StatusContainer Initialize(ILogger logger);

        /// <inheritdoc cref="StatusContainer"/>
        StatusContainer CleanUp();
    }
}
