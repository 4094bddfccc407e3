using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public interface IApplyCertificate : IServerCleanup
    {
        /// <summary>
        /// Executed before CA certificate is applied
        /// </summary>
        StatusContainer PreApplyCertificate();

        /// <summary>
        /// Applies new CA certificate to external service
        /// </summary>
        StatusContainer ApplyCertificate(string thumbprint);

        /// <summary>
        /// Executed after CA certificate is applied
        /// </summary>
        StatusContainer PostApplyCertificate();
    }
}
