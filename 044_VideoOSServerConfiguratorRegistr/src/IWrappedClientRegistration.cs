/*
 * Gives the client container one internal shape over V1 and V2 registrars. Each member returns the
 * registrar's own Status, which the container then converts to StatusContainer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    internal interface IWrappedClientRegistration
    {
        Status Initialize(ILogger logger);
        Status PreRegisterClient();
        Status RegisterClient(CredentialContainer identityServerCredentials, Uri authorizationService);
        Status PostRegisterClient();

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            Justification = "Pre-something is a word", MessageId = "PreRegister")]
        Status CleanUp(); //this methods comes from a service interface...
    }
}
