/*
 * Adapts a registrar that implements the original IClientRegistration to the shared
 * IWrappedClientRegistration shape. Each step is forwarded and the registrar's Status is returned
 * as is. Initialize and CleanUp cast to IClientCleanup when called.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    internal class ClientRegistrationRegistrarWrapperV1 : IWrappedClientRegistration
    {
        private IClientRegistration _realRegistrar;

        internal ClientRegistrationRegistrarWrapperV1(object realRegistrar)
        {
            _realRegistrar = (IClientRegistration) realRegistrar;
        }

        public Status CleanUp()
        {
            return ((CertificateRegistration.IClientCleanup) _realRegistrar).CleanUp();
        }

        public Status Initialize(ILogger logger)
        {
            return ((CertificateRegistration.IClientCleanup) _realRegistrar).Initialize(logger);
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PreRegister",
            Justification = "Pre-something is a word")]
        public Status PreRegisterClient()
        {
            return _realRegistrar.PreRegisterClient();
        }

        public Status RegisterClient(CredentialContainer identityServerCredentials, Uri authorizationService)
        {
            // The implicit conversion decrypts the stored password into a new NetworkCredential
            // for this call, and a null container becomes a null NetworkCredential.
            return _realRegistrar.RegisterClient((NetworkCredential) identityServerCredentials, authorizationService);
        }

        public Status PostRegisterClient()
        {
            return _realRegistrar.PostRegisterClient();
        }
    }
}
