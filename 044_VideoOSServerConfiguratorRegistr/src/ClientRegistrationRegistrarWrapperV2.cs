/*
 * Adapts a registrar implementing IClientRegistrationV2 to the shared IWrappedClientRegistration
 * shape. Every step forwards directly except RegisterClient, which turns the container credentials
 * into the Credential type the V2 interface takes. Initialize and CleanUp cast to IClientCleanup
 * when called and throw InvalidCastException if the registrar lacks it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using VideoOS.ServerConfigurator.CertificateRegistration;
using CertificateRegistration_Credential = VideoOS.ServerConfigurator.CertificateRegistration.Credential;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    internal class ClientRegistrationRegistrarWrapperV2 : IWrappedClientRegistration
    {
        private CertificateRegistration.IClientRegistrationV2 _realRegistrar;

        internal ClientRegistrationRegistrarWrapperV2(object realRegistrar)
        {
            _realRegistrar = (CertificateRegistration.IClientRegistrationV2) realRegistrar;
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
            // CredentialContainer converts only to NetworkCredential, so the inner cast decrypts
            // into a NetworkCredential. The outer cast then turns that into the aliased Credential
            // type that the V2 RegisterClient accepts.
            CertificateRegistration_Credential credential = (CertificateRegistration_Credential) (NetworkCredential) identityServerCredentials;
            return _realRegistrar.RegisterClient(credential, authorizationService);
        }

        public Status PostRegisterClient()
        {
            return _realRegistrar.PostRegisterClient();
        }
    }
}
