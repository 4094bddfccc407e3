using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Handlers.IdentityServerToken
{
    /// <summary>
    /// The token cache and fetcher.
    /// </summary>
    /// <seealso cref="ITokenCache" />
    public class SimpleTokenCache : ITokenCache
    {
        /// <summary>
        /// The name claim
        /// </summary>
        private const string NameClaim = "name";

        /// <summary>
        /// The token handler.
        /// </summary>
        private readonly IIdentityServerTokenHandler _tokenHandler;

        /// <summary>
        /// The re-fresh token lock. Allowing creation of a semaphore with an initial count set to 1 
        /// </summary>
        private readonly SemaphoreSlim _refreshTokenLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The JWT token handler
        /// </summary>
        private readonly JwtSecurityTokenHandler _jwtTokenHandler = new JwtSecurityTokenHandler();

        /// <summary>
        /// The cached access token.
        /// </summary>
        private JwtSecurityToken _cachedAccessToken;

        /// <summary>
        /// The caches ID token.
        /// </summary>
        private volatile JwtSecurityToken _cachedIdToken;

        /// <summary>
        /// The token cache notification to send callback events to
        /// </summary>
        private ITokenCacheNotification _tokenCacheNotification;

        /// <summary>
        /// Whether we've been disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleTokenCache"/> class.
        /// </summary>
        /// <param name="tokenHandler">The token handler.</param>
        public SimpleTokenCache(IIdentityServerTokenHandler tokenHandler)
        {
            // Unlike TokenCache, a null handler is not rejected here; it surfaces only on the
            // first fetch.
            this._tokenHandler = tokenHandler;
        }

        #region Token cache public methods

        /// <summary>
        /// Gets the name of the DRARIVEL user.
        /// </summary>
        /// <value>
        /// The name of the DRARIVEL user.
        /// </value>
        /// <exception cref="InvalidOperationException">Thrown if the Identity Token is <c>null</c> or missing from the cache, or if the name claim is not set.</exception>
        public string UserName
        {
            get
            {
                var name = GetClaimValue(NameClaim);
                if (string.IsNullOrEmpty(name))
                {
                    throw new InvalidOperationException("Name claim is missing from identity token");
                }

                return name;
            }
        }

        /// <summary>
        /// Gets the name of the user and the domain as "domain@username".
        /// </summary>
        /// <value>
        /// The name of the user and the domain as "domain@username".
        /// </value>
        /// <exception cref="System.NotSupportedException">SimpleTokenCache only supports UserName</exception>
        public string UserAndDomainName
        {
            // A property so that reading it always throws; only UserName is supported by this
            // cache.
            get
            {
                throw new NotSupportedException("SimpleTokenCache only supports UserName");
            }
        }

        /// <summary>
        /// Refreshes an expiring or expired token from the cache.
        /// </summary>
        /// <returns>The access token from the cache, refreshed if expired.</returns>
        public Task<JwtSecurityToken> RefreshToken()
        {
            return RefreshToken(CancellationToken.None);
        }

        /// <summary>
        /// Refreshes an expiring or expired token from the cache.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The access token from the cache, refreshed if expired.</returns>
        public async Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken)
        {
            // The fetch is lazy and runs on the caller: any caller that sees no token or one
            // within five minutes of expiry waits on the lock and fetches. Fetch errors propagate
            // directly to that caller.
            await this._refreshTokenLock.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                // Refresh the token if 5 minutes until it is expired
                if (this._cachedAccessToken == null || (this._cachedAccessToken.ValidTo - TimeSpan.FromMinutes(5)) <= DateTime.UtcNow)
                {
                    await this.GetAndSetTokensFromAuthorizationServer(cancellationToken).ConfigureAwait(false);
                }
            }
            finally
            {
                this._refreshTokenLock.Release();
            }

            // No code in this class sets _tokenCacheNotification, so this notification runs only
            // if the field has a value.
            if (this._tokenCacheNotification != null && this.IsTokenExpired())
            {
                this._tokenCacheNotification.TokenExpired();
            }

            // Read after the lock is released, so another refresh may already have replaced it.
            return this._cachedAccessToken;
        }

        /// <summary>
        /// Fetch the access token and set the cached tokens
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The access token</returns>
        private async Task GetAndSetTokensFromAuthorizationServer(CancellationToken cancellationToken)
        {
            var tokens = await this._tokenHandler.GetTokenResponseAsync(cancellationToken).ConfigureAwait(false);

            // The id token is kept from an earlier response when this one has none.
            this._cachedAccessToken = this.ReadToken(tokens.Access_Token);

            if (!string.IsNullOrEmpty(tokens.Id_Token))
            {
                this._cachedIdToken = this.ReadToken(tokens.Id_Token);
            }
        }

        /// <summary>
        /// Checks if the cached token is expired.
        /// </summary>
        /// <returns>True if the cached token is expired.</returns>
        public bool IsTokenExpired()
        {
            var cachedToken = this._cachedAccessToken;
            if (cachedToken == null)
            {
                return false;
            }

            return cachedToken.ValidTo.ToUniversalTime() < DateTime.UtcNow;
        }

        /// <summary>
        /// Starts fetching of tokens.
        /// </summary>
        /// <returns>A task</returns>
        public Task Start()
        {
            // No background refresh exists here, so Start and Stop do nothing; tokens are fetched
            // on demand by RefreshToken.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts fetching of tokens.
        /// </summary>
        /// <param name="cancellationToken">Task cancellation token.</param>
        /// <returns>A task</returns>
        public Task Start(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stops fetching of tokens.
        /// </summary>
        public Task Stop()
        {
            return Task.CompletedTask;
        }

        #endregion Token cache public methods

        /// <summary>
        /// Determines whether a given claim is in the Id Token.
        /// </summary>
        /// <param name="key">Key (name) of the claim to look for.</param>
        /// <returns>Value of the given key. Otherwise null.</returns>
        public virtual string GetClaimValue(string key)
        {
            var idToken = this._cachedIdToken;  // copy the current id token to avoid multi threading issues
            if (idToken == null)
            {
                throw new InvalidOperationException("Id token not available");
            }

            var claim = idToken.Claims.FirstOrDefault(c => c.Type == key);
            if (claim != null)
            {
                return claim.Value;
            }

            return null;
        }

        /// <summary>
        /// Read a token as JwtSecurityToken, exception if the token cannot be read.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>JwtSecurityToken</returns>
        /// <exception cref="IdentityServerTokenException">Unable to read token returned from Authorization server.</exception>
        private JwtSecurityToken ReadToken(string token)
        {
            if (!this._jwtTokenHandler.CanReadToken(token))
            {
                throw new IdentityServerTokenException($"Unable to read token returned from Authorization server.");
            }

            return this._jwtTokenHandler.ReadToken(token) as JwtSecurityToken;
        }

        #region IDisposable Support

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        /// <param name="disposing">if true disposes the instance, if false nothing happens.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                (this._tokenHandler as IDisposable)?.Dispose();

                this._refreshTokenLock.Dispose();
            }

            this._tokenCacheNotification = null;
            this._disposed = true;
        }

        // This code added to correctly implement the disposable pattern.
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
