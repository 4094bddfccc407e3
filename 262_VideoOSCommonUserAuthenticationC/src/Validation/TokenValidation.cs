/*
 * Accepts token strings of the form TOKEN#guid, returns the user behind each one and remembers the
 * result. Format checks come first, then the token cache keyed by the full string, and only on a
 * miss the subclass's DoValidate. Successful results are cached, and every user that is returned
 * is also written to the shared user cache.
 */
using System;
using System.Globalization;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    abstract class TokenValidation : ValidationBase, ITokenValidation
    {
        private readonly ServerType _serverType;
        private readonly IMemoryCacheWrapper<Token> _tokenCache;
        private readonly ITokenValidator _tokenValidator;
        private bool _disposed;

        /// <summary>
        /// Implemented by subclasses to contact the server; returning null means the token is
        /// rejected and nothing is cached.
        /// </summary>
        protected abstract IUser DoValidate(string tokenString);
        protected ITokenValidator TokenValidator => _tokenValidator;

        protected TokenValidation(IUserCache userCache, Uri serverUri, ILog logger, ServerType serverType, IMemoryCacheWrapper<Token> tokenCache, ITokenValidator tokenValidator) : base(userCache, serverUri, logger)
        {
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }
            if (tokenValidator == null)
            {
                throw new ArgumentNullException(nameof(tokenValidator));
            }

            _serverType = serverType;
            _tokenCache = tokenCache;
            _tokenValidator = tokenValidator;
        }

        public IUser Validate(string tokenString)
        {
            if(string.IsNullOrEmpty(tokenString))
            {
                Logger.LogDebug(this.GetPrefixedLogFormat("Token string cannot be null or empty.", "Validate"));
                return null;
            }

           // Only the first two '#'-separated parts are checked and any further parts are ignored,
           // so "token#<guid>#x" passes; the header match is case-insensitive.
           var tokenParts = tokenString.Split(new[] { '#' });
           if(tokenParts.Length < 2 || !IsTokenHeaderValid(tokenParts[0]) || !IsTokenGuidValid(tokenParts[1]))
            {
                Logger.LogDebug(this.GetPrefixedLogFormat("Invalid token string.", "Validate"));
                return null;
            }

            var token = _tokenCache.Get(tokenString);
            if (token != null)
            {
                // The user is written to the user cache on a hit as well as after a fresh
                // validation, so both paths leave it there.
                UserCache.AddOrUpdateUser(token.User);
                return token.User;
            }

            var user = DoValidate(tokenString);

            if (user != null)
            {
                token = new Token(tokenString, user);
                // Failed validations are not cached, so a rejected token goes to the server again
                // on every call.
                _tokenCache.Set(tokenString, token);

                UserCache.AddOrUpdateUser(token.User);
                return token.User;
            }

            return null;
        }

        private static bool IsTokenHeaderValid(string tokenHeader)
        {
            return tokenHeader?.ToUpper(CultureInfo.InvariantCulture) == "TOKEN";
        }

        private static bool IsTokenGuidValid(string tokenGuid)
        {
            return Guid.TryParse(tokenGuid, out _);
        }

        /// <summary>
        /// Only the token cache is disposed here; the validator and the user cache are not.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _tokenCache.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
