using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    /// <summary>
    /// Class to validate different type of users. Basic, NT or WIndows against VMO by using
    /// its token. Hiding the complexity of the implementation, 
    /// any new user type must be implemented here
    /// </summary>
    public sealed class VmoTokenValidation : IDisposable
    {
        /// <summary>
        /// All three dependencies are required. The synchronous authenticator is disposed together
        /// with this object.
        /// </summary>
        public VmoTokenValidation(ILogger logger, IUserAuthentication userValidator, IUserAuthenticationAsync userAuthenticationAsync)
        {
            userValidator.NullCheck();
            userAuthenticationAsync.NullCheck();
            logger.NullCheck();
            _userValidator = userValidator;
            _userAuthenticationAsync = userAuthenticationAsync;
            _logger = logger;
        }

        /// <summary>
        /// Validates a token using the underlying identity
        /// </summary>
        /// <param name="token">VMO token</param>
        /// <returns>context identity</returns>
        public IUser Validate(string token)
        {
            // A null result means the token did not validate. It is handed back to the caller, not
            // thrown.
            var user = _userValidator.ValidateWithToken(token);
            if (user == null)
            {
                // Only the formatter's TokenForLogging form goes into the log, never the token
                // string itself.
                LegacyTokenFormatter legacyToken = new LegacyTokenFormatter(token);
                // The structured placeholder keeps the token as the named log property XpcoToken.
                _logger.LogWarning("Error validating token, user not found from token, token: {XpcoToken}", legacyToken.TokenForLogging);
            }
            return user;
        }

        private bool _disposed;

        private readonly IUserAuthentication _userValidator;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly ILogger _logger;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private because the class is sealed. Repeat calls do nothing, so the authenticator is
        /// disposed once.
        /// </summary>
        private void Dispose(bool disposing)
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

        /// <summary>
        /// Validates a token using the underlying identity asynchronously
        /// </summary>
        /// <param name="token">VMO token</param>
        /// <returns>context identity</returns>
        public async Task<IUser> ValidateAsync(string token)
        {
            var user = await _userAuthenticationAsync.ValidateWithTokenAsync(token);
            if (user == null)
            {
                LegacyTokenFormatter legacyToken = new LegacyTokenFormatter(token);
                // The async path logs the same failure at Debug level rather than Warning, using a
                // preformatted message.
                _logger.LogDebug(string.Format(CultureInfo.InvariantCulture, "Error validating token: {0} invalid token", legacyToken.TokenForLogging));
            }
            return user;
        }
    }
}
