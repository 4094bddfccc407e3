using System;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// User validation utility allowing validation of:
    /// - internal users or users connected to a Active Directory which are using this machine's credentials, based on a Security Service API token</br>
    /// - users based on their windows credentials running current process</br>
    /// - users based on their Sid</br>
    /// Validation is done using the Management Server Security API.</br>
    /// To avoid excessive requests to the Management Server, validation results are cached.
    /// </summary>
    internal sealed class UserAuthentication : UserAuthenticationExecution, IUserAuthentication, IDisposable
    {
        private readonly IPermissionLookup _permissionLookup;
        private readonly ISidValidation _sidValidation;

        /// <param name="tokenValidation">Token validation instance using caches.</param>
        /// <param name="credentialValidation">Credential validation instance using caches.</param>
        /// <param name="permissionLookup">Permission lookup instance using caches.</param>
        /// <param name="sidValidation">Sid validation instance using caches.</param>
        public UserAuthentication(
            ITokenValidation tokenValidation,
            ICredentialValidation credentialValidation,
            IPermissionLookup permissionLookup,
            ISidValidation sidValidation) : base(tokenValidation, credentialValidation)
        {
            _permissionLookup = permissionLookup ?? throw new ArgumentNullException(nameof(permissionLookup));
            _sidValidation = sidValidation ?? throw new ArgumentNullException(nameof(sidValidation));
        }

        public IUser ValidateWithToken(string token)
        {
            return DoValidate(token);
        }

        public IUser ValidateWithCredentials()
        {
            return DoValidate();
        }

        public IUser ValidateWithSid(string sid)
        {
            IUser user = _sidValidation.Validate(sid);
            if (user == null)
            {
                throw new UserValidationException("Sid validation failed");
            }
            return user;
        }

        public void VerifyPermission(
            IUser user,
            string securityNamespace,
            string permission)
        {
            if (!_permissionLookup.HasPermission(user, securityNamespace, permission))
            {
                throw new UserValidationException("Action is not allowed.");
            }
        }

        /// <summary>
        /// The SID validation instance is not disposed here, only the token, credential and
        /// permission instances.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }
            if (disposing)
            {
                TokenValidation.Dispose();
                CredentialValidation.Dispose();
                _permissionLookup.Dispose();
            }
            Disposed = true;
        }

        private IUser DoValidate(string token = null)
        {
            // A null or empty token falls back to credential validation of the current service
            // caller.
            var user = string.IsNullOrEmpty(token) ? CredentialValidation.Validate(Identities.GetServiceCaller()) :
                TokenValidation.Validate(token);

            if (user == null)
            {
                throw new UserValidationException(string.IsNullOrEmpty(token) ? "Credential validation failed" : "Token validation failed");
            }

            return user;
        }
    }
}
