/*
 * Two authenticators for the transact service, each reducing a validation call to a bool: a
 * non-null validation result means success. The credential variant ignores the token and checks
 * only the stored credential validation, while the token variant validates the supplied token.
 */
namespace VideoOS.Event.Server.Transact
{
    /// <summary>
    /// Credentials based authenticator
    /// </summary>
    class CredentialsAuthenticator : VideoOS.Transact.Server.Authentication.IAuthenticator
    {
        private readonly VideoOS.EventServer.Common.Domain.UserValidation.VmoCredentialValidation _credentialValidation;

        public CredentialsAuthenticator(VideoOS.EventServer.Common.Domain.UserValidation.VmoCredentialValidation credentialValidation)
        {
            _credentialValidation = credentialValidation;
        }

        public bool Authenticate(string token, System.Security.Principal.WindowsIdentity windowsIdentity)
        {
            // A null identity throws instead of returning false, even though the identity is not
            // otherwise read.
            if (windowsIdentity == null)
            {
                throw new System.ArgumentNullException(nameof(windowsIdentity));
            }
            else
            {
                // The cast selects CredentialValidation's parameterless Validate, so the token
                // argument plays no part in the outcome.
                return (((VideoOS.EventServer.Common.Domain.UserValidation.CredentialValidation)_credentialValidation).Validate()) != null;
            }
        }
    }

    /// <summary>
    /// Token based authenticator
    /// </summary>
    class TokenAuthenticator : VideoOS.Transact.Server.Authentication.IAuthenticator
    {
        private VideoOS.EventServer.Common.Domain.UserValidation.VmoTokenValidation _tokenValidation;

        public TokenAuthenticator(VideoOS.EventServer.Common.Domain.UserValidation.VmoTokenValidation tokenValidation)
        {
            _tokenValidation = tokenValidation;
        }

        /// <summary>
        /// Unlike CredentialsAuthenticator, a null windowsIdentity is accepted here; any non-null
        /// result from Validate(token) counts as success.
        /// </summary>
        public bool Authenticate(string token, System.Security.Principal.WindowsIdentity windowsIdentity)
        {
            // WindowsIdentity is not used to verify the token
            return (_tokenValidation.Validate(token)) != null;
        }
    }
}
