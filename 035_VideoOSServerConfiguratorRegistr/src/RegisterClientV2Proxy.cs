/*
 * Exposes client registration to callers while the real work runs in a ClientRegistrationContainer
 * in a separate AppDomain built by ProxyBase. Each method forwards to the matching container
 * method and converts its result with FromContainerStatus into the Status returned here.
 */
using TContainerContract = VideoOS.ServerConfigurator.RegistrationContainer.IClientRegistrationV2;

using TContainerImplementation = VideoOS.ServerConfigurator.RegistrationContainer.ClientRegistrationContainer;

using VideoOS.ServerConfigurator.CertificateRegistration;

using VideoOS.ServerConfigurator.RegistrationContainer;

using System.Runtime.Remoting.Lifetime;

namespace VideoOS.ServerConfigurator.RegistrationProxy
{
    public class RegisterClientV2Proxy : ProxyBase<TContainerContract, TContainerImplementation>, CertificateRegistration.IClientRegistrationV2, CertificateRegistration.IClientCleanup
    {
        public RegisterClientV2Proxy(string assemblyQualifiedName, string assemblyLocation, ISponsor sponsor) : base(assemblyQualifiedName, assemblyLocation, sponsor)
        {
        }

        public Status CleanUp()
        {
            return Container.CleanUp().FromContainerStatus();
        }

        public Status Initialize(ILogger logger)
        {
            return Container.Initialize(logger).FromContainerStatus();
        }

        public Status PostRegisterClient()
        {
            return Container.PostRegisterClient().FromContainerStatus();
        }

        public Status PreRegisterClient()
        {
            return Container.PreRegisterClient().FromContainerStatus();
        }

        public Status RegisterClient(Credential identityServerCredentials, System.Uri authorizationService)
        {
            // The container contract takes a NetworkCredential, so the caller's Credential is
            // converted explicitly before the call crosses into the other domain; the
            // authorization URI passes through unchanged.
            return Container.RegisterClient((System.Net.NetworkCredential) identityServerCredentials, authorizationService).FromContainerStatus();
        }
    }
}
