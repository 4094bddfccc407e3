/*
 * Validates token strings of the form header#GUID and keeps a cache that maps each full token
 * string to the user it produced. Token pairs a token string with its user. TokenValidation checks
 * the format, then returns a cached user or calls the subclass's DoValidate and caches a success.
 * Every user it returns is also written into the user cache.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Globalization;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Immutable pair whose two parts are both required, so a cached entry always has a user to
    /// return.
    /// </summary>
    internal class Token
    {
        public string TokenString { get; }

        public IUser User { get; }

        public Token(string tokenString, IUser user)
        {
            TokenString = tokenString ?? throw new ArgumentNullException(nameof(tokenString));
            User = user ?? throw new ArgumentNullException(nameof(user));
        }
    }

    internal abstract class TokenValidation : Validation, ITokenValidation
    {
        private readonly IMemoryCacheWrapper<Token> _tokenCache;

        protected ITokenValidator TokenValidator { get; }

        private bool _disposed;

        protected TokenValidation(IUserCache userCache, ILogger logger, IMemoryCacheWrapper<Token> tokenCache, ITokenValidator tokenValidator)
             : base(userCache, logger)
        {
            _tokenCache = tokenCache ?? throw new ArgumentNullException(nameof(tokenCache));
            TokenValidator = tokenValidator ?? throw new ArgumentNullException(nameof(tokenValidator));
        }

        public IUser Validate(string tokenString)
        {
            if (string.IsNullOrEmpty(tokenString))
            {
                Logger.LogWarning(this.GetPrefixedLogFormat($"TokenValidation: Token string cannot be null or empty."));
                return null;
            }

            var tokenParts = tokenString.Split('#');
            // The token needs at least two '#' parts, a header equal to "TOKEN" in any case, and a
            // GUID as the second part. For example, "token#<guid>#host" passes, while "TOKEN#abc"
            // fails on the GUID.
            if (tokenParts.Length < 2 || !IsTokenHeaderValid(tokenParts[0]) || !IsTokenGuidValid(tokenParts[1]))
            {
                // The token is logged only in the masked form produced by LegacyTokenFormatter.
                Logger.LogWarning(this.GetPrefixedLogFormat(string.Format(CultureInfo.InvariantCulture, "TokenValidation: Invalid token string {0}", new LegacyTokenFormatter(tokenString).TokenForLogging)));
                return null;
            }

            // The cache is keyed by the whole token string, so the same GUID with a different
            // suffix is a separate entry.
            var token = _tokenCache.Get(tokenString);
            if (token != null)
            {
                // A cache hit is written into the user cache again, just as a freshly validated
                // user is.
                UserCache.AddOrUpdateUser(token.User);
                return token.User;
            }

            var user = DoValidate(tokenString);
            if (user != null)
            {
                token = new Token(tokenString, user);
                _tokenCache.Set(tokenString, token);
                UserCache.AddOrUpdateUser(token.User);
                return token.User;
            }

            // Failures are not cached, so a rejected token goes through DoValidate again on every
            // call.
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
        /// Disposes only the token cache, and only when disposing is true.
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

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected abstract IUser DoValidate(string tokenString);
    }
}
