/*
 * Gives the container one internal shape for a loaded certificate registrar, with each step
 * returning the registrar's Status before conversion.
 */
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    internal interface IWrappedApplyCertificate
    {
        Status Initialize(ILogger logger);
        Status PreApplyCertificate();
        Status ApplyCertificate(string thumbprint);
        Status PostApplyCertificate();
        Status CleanUp();
    }
}
