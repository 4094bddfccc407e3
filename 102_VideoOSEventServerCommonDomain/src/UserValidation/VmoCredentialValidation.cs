/*
 * Validates the caller's credentials by delegating to the synchronous and asynchronous
 * authenticators, both required non-null, along with the user id provider passed to the base
 * class. Dispose follows the standard dispose pattern.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public class VmoCredentialValidation : CredentialValidation, IDisposable
    {
        public VmoCredentialValidation(IUserAuthentication userValidator, IUserAuthenticationAsync userValidatorAsync, IUserIdProvider userIdProvider) : base(userIdProvider)
        {
            userValidator.NullCheck();
            userValidatorAsync.NullCheck();
            _userValidator = userValidator;
            _userValidatorAsync = userValidatorAsync;
        }
        public override IUser Validate()
        {
            // The result is not checked here; a failed validation passes through unchanged to
            // subclasses such as the administrator check.
            return _userValidator.ValidateWithCredentials();
        }

        public override async Task<IUser> ValidateAsync()
        {
            return await _userValidatorAsync.ValidateWithCredentialsAsync();
        }

        private bool _disposed;
        private readonly IUserAuthentication _userValidator;
        private readonly IUserAuthenticationAsync _userValidatorAsync;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The release runs only once; only the synchronous authenticator is disposed, and the
        /// asynchronous one is not disposed by this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _userValidator?.Dispose();
                }
                _disposed = true;
            }
        }
    }
}
