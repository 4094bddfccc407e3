using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{

    /// <summary>
    /// This is the one stable client-registration contract. The container adapts plug-ins of either
    /// version to it.
    /// </summary>
    public interface IClientRegistrationV2 : IClientCleanup
    {
        /// <summary>
        /// Called before RegisterClient
        /// </summary>
        /// <returns><see cref="StatusContainer"/></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        StatusContainer PreRegisterClient();

        /// <summary>
        /// Called to Register new client
        /// </summary>
        /// <param name="identityServerCredentials">Credentials to call the identityServer to aqcuire a valid identityToken</param>
        /// <returns><see cref="StatusContainer"/></returns>
        StatusContainer RegisterClient(CredentialContainer identityServerCredentials, Uri authorizationService);

        /// <summary>
        /// Called after RegisterClient
        /// </summary>
        /// <returns><see cref="StatusContainer"/></returns>
        StatusContainer PostRegisterClient();
    }
}
