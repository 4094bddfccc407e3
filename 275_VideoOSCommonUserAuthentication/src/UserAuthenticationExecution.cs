/*
 * Base for the sync and async authentication classes. It stores the token and credential
 * validators, rejecting null, and routes the public Dispose to the subclass's Dispose(bool), which
 * uses the shared Disposed flag so the work runs once.
 */
using System;

namespace VideoOS.Common.UserAuthentication
{
    internal abstract class UserAuthenticationExecution
    {
        protected bool Disposed;
        protected readonly ITokenValidation TokenValidation;
        protected readonly ICredentialValidation CredentialValidation;

        protected abstract void Dispose(bool disposing);

        protected UserAuthenticationExecution(
            ITokenValidation tokenValidation,
            ICredentialValidation credentialValidation)
        {
            TokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            CredentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
