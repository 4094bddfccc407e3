/*
 * Asynchronous front end for validating a caller by token, by the current service caller's
 * credentials, or by SID. Each validation runs the synchronous validator on a thread-pool task and
 * turns a null result into UserValidationException. DoValidateAsync picks token validation when a
 * token is given and credential validation otherwise. Dispose releases the token and credential
 * validators but not the SID validator.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.UserAuthentication
{
    internal sealed class UserAuthenticationAsync : UserAuthenticationExecution, IUserAuthenticationAsync, IDisposable
    {
        private readonly ISidValidation _sidValidation;

        /// <param name="tokenValidation">Token validation instance using caches.</param>
        /// <param name="credentialValidation">Credential validation instance using caches.</param>
        /// <param name="sidValidation">Sid validation instance using caches.</param>
        public UserAuthenticationAsync(
            ITokenValidation tokenValidation,
            ICredentialValidation credentialValidation,
            ISidValidation sidValidation) : base(tokenValidation, credentialValidation)
        {
            _sidValidation = sidValidation ?? throw new ArgumentNullException(nameof(sidValidation));
        }

        public async Task<IUser> ValidateWithCredentialsAsync()
        {
            return await DoValidateAsync();
        }

        public async Task<IUser> ValidateWithTokenAsync(string token)
        {
            return await DoValidateAsync(token);
        }

        public async Task<IUser> ValidateWithSidAsync(string sid)
        {
            // Exceptions thrown by the validator surface through the await unchanged; only a null
            // user becomes the exception below.
            var user = await Task.Run(() => _sidValidation.Validate(sid));
            if (user == null)
            {
                throw new UserValidationException("Sid validation failed");
            }
            return user;
        }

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
            }
            Disposed = true;
        }

        private async Task<IUser> DoValidateAsync(string token = null)
        {
            // An empty string counts as no token, so it falls through to validating the caller's
            // credentials.
            var user = string.IsNullOrEmpty(token) ?
                await ExecuteDoValidateCredentialsAsync() :
                await Task.Run(() => TokenValidation.Validate(token));

            if (user == null)
            {
                throw new UserValidationException(string.IsNullOrEmpty(token) ? "Credential validation failed" : "Token validation failed");
            }

            return user;
        }

        private Task<IUser> ExecuteDoValidateCredentialsAsync()
        {
            // The caller is captured before Task.Run, so it is read on the thread that called this
            // method, not on the pool thread.
            var caller = Identities.GetServiceCaller();
            return Task.Run(() => CredentialValidation.Validate(caller));
        }
    }
}
