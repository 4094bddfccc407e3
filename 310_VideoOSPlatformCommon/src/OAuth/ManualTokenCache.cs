/*
 * Serves an access token supplied by the caller through the ITokenCache contract, without fetching
 * or renewing the token itself. The raw token string and its parsed JwtSecurityToken are kept
 * together. The constructor and the Token setter both run ReadToken, and every other member
 * (expiry check, claim lookup, user name, refresh) reads only the parsed copy. Refresh hands back
 * the same parsed token, and the start, stop and dispose members do nothing. Replacing an expiring
 * token is therefore up to the caller, through Token.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Platform.Common.OAuth
{
    /// <summary>
    /// Provide application the flexibility to construct <see cref="ITokenCache"/> from externally supplied token.
    /// For currently supported constructors, a token passed to the constructor <see cref="ManualTokenCache"/>
    /// </summary>
    internal class ManualTokenCache : ITokenCache
    {
        /// <summary>
        /// One handler instance parses every token passed to the constructor or the Token setter.
        /// </summary>
        private readonly JwtSecurityTokenHandler _jwtTokenHandler = new JwtSecurityTokenHandler();
        private string _accessTokenString;
        private const string NameClaim = "name";

        /// <summary>
        /// Parsed form of the current token string. ReadToken keeps it in step with the string on
        /// every assignment.
        /// </summary>
        private JwtSecurityToken _cachedAccessToken;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="accessToken"></param>
        internal ManualTokenCache(string accessToken)
        {
            _accessTokenString = accessToken;
            // Because the token is parsed here, an unreadable token fails at construction with
            // IdentityServerTokenException rather than on first use.
            _cachedAccessToken = ReadToken(_accessTokenString);
        }

        /// <summary>
        /// Gets or sets Jwt token
        /// </summary>
        public string Token
        {
            get => _accessTokenString;
            set
            {
                _accessTokenString = value;
                 // Re-parsing on every assignment keeps the expiry check and claim lookups in line
                 // with the new token.
                 _cachedAccessToken = ReadToken(_accessTokenString);
            }
        }

        /// <summary>
        /// Gets user name
        /// </summary>
        public string UserName
        {
            get
            {
                var user = GetClaimValue(NameClaim);
                if (string.IsNullOrEmpty(user))
                {
                    throw new InvalidOperationException("Name claim is missing from identity token");
                }

                return user;
            }
        }

        /// <summary>
        /// Not supported; only <see cref="UserName"/> is available
        /// </summary>
        /// <returns></returns>
        public string UserAndDomainName
        {
            get
            {
                // Always throws, because this cache offers no domain-qualified name.
                throw new NotSupportedException($"{GetType()} only supports {nameof(UserName)}");
            }
        }

        /// <summary>
        /// Is the token expired
        /// As a precaution, we check that the token is good for at least another 5 minutes
        /// </summary>
        /// <returns>Returns true if the token has expired</returns>
        public bool IsTokenExpired()
        {
            // Treats the token as expired five minutes before its ValidTo, with both sides in UTC.
            // For example, with ValidTo at 12:00 the cutoff is 11:55, so a check at 11:56 returns
            // true and one at 11:54 returns false.
            return _cachedAccessToken.ValidTo - TimeSpan.FromMinutes(5) <= DateTime.UtcNow;
        }

        /// <summary>
        /// Find and return the claim in the Jwt matching the specified claim id
        /// </summary>
        /// <returns>The claim value, or "N/A" if the claim doesn't exist in the Jwt</returns>
        public string GetClaimValue(string claimId)
        {
            if (_cachedAccessToken != null)
            {
                // Claims are matched by exact type string, and if several share a type the first
                // one wins.
                var claim = _cachedAccessToken.Claims.FirstOrDefault(c => c.Type == claimId);
                if (claim != null)
                {
                    return claim.Value;
                }
            }

            // Both a missing claim and a missing parsed token yield this sentinel, so the method
            // never returns null.
            return "N/A";
        }

        #region Dispose
        /// <summary>
        /// Implement IDisposable
        /// </summary>
        public void Dispose()
        {

        }
        #endregion


        /// <summary>
        /// Presently, we do not refresh the token if caller supplies one externally.
        /// The caller should take care of refresh token mechanism.
        /// Upon expired token, API call would thus be terminated.
        /// </summary>
        /// <returns></returns>
        public Task<JwtSecurityToken> RefreshToken()
        {
            return RefreshToken(CancellationToken.None);
        }

        /// <summary>
        /// Presently, we do not refresh the token if caller supplies one externally.
        /// The caller should take care of refresh token mechanism.
        /// Upon expired token, API call would thus be terminated.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken)
        {
            // Returns the parsed token already held, so no new token is obtained, and the
            // cancellation token is not observed.
            return Task.Run(() => _cachedAccessToken);
        }

        /// <summary>
        /// No implementation yet.
        /// </summary>
        /// <returns></returns>
        public Task Start()
        {
            // There is nothing to start, because the token stays fixed until the Token setter
            // replaces it.
            return Task.CompletedTask;
        }

        /// <summary>
        /// No implementation yet.
        /// </summary>
        /// <returns></returns>
        public Task Start(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// No implementation yet.
        /// </summary>
        /// <returns></returns>
        public Task Stop()
        {
            return Task.CompletedTask;
        }

        private JwtSecurityToken ReadToken(string token)
        {
            // CanReadToken returns false for strings that are not in compact JWT form, including
            // null or empty ones, so they are rejected before parsing.
            if (!_jwtTokenHandler.CanReadToken(token))
            {
                throw new IdentityServerTokenException($"Unable to read token returned from Authorization server.");
            }
            // The as-cast yields null, not an exception, if the handler returns a token of another
            // type.
            return _jwtTokenHandler.ReadToken(token) as JwtSecurityToken;
        }
    }
}
