using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// TokenCache is used for obtaining tokens from the authorization server and then 
    /// cache them and try to keep them updated.
    /// The TokenCache starts an initial process to fetch access tokens, and then starts to 
    /// keep them updated. If a new token cannot be fetched when the old one is close 
    /// to expire, the old token will still be ok for maximum 5 more minutes and then the 
    /// exceptions will be re-thrown when a new token cannot be fetched.
    /// This implementation makes sure that only a single thread does a refresh of token at a time.
    /// </summary>
    public class TokenCache : ITokenCache
    {
        private const string NameClaim = "name";

        private readonly IIdentityServerTokenHandler _tokenHandler;
        /// <summary>
        /// Serialises every fetch from the authorization server, both the timer refresh and the
        /// initial start, so at most one token request is in flight at a time.
        /// </summary>
        private readonly SemaphoreSlim _refreshTokenLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guards only the lazy start in RefreshToken, so concurrent first callers start the cache
        /// once instead of each issuing their own initial fetch.
        /// </summary>
        private readonly SemaphoreSlim _startTokenLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Volatile so readers outside the refresh lock see the newest token reference; readers
        /// copy it to a local before use so a concurrent swap cannot change it between the null
        /// check and the use.
        /// </summary>
        private volatile JwtSecurityToken _cachedAccessToken;
        private volatile JwtSecurityToken _cachedIdToken;

        private ITimer _timer;
        /// <summary>
        /// Holds the failure from the most recent refresh attempt; it is cleared on the next
        /// successful fetch and consumed by RefreshToken when the cached token has already expired.
        /// </summary>
        private Exception _lastException;
        private volatile bool _isStarted;

        private readonly JwtSecurityTokenHandler _jwtTokenHandler = new JwtSecurityTokenHandler();

        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenCache"/> class.
        /// </summary>
        /// <param name="tokenHandler">The token handler.</param>
        public TokenCache(IIdentityServerTokenHandler tokenHandler) : this(tokenHandler, new ThreadingTimerWrapper())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenCache"/> class.
        /// Internal for unit test purposes.
        /// </summary>
        /// <param name="tokenHandler">The token handler.</param>
        /// <param name="timer">The token cache timer.</param>
        internal TokenCache(IIdentityServerTokenHandler tokenHandler, ITimer timer)
        {
            _tokenHandler = tokenHandler ?? throw new ArgumentNullException(nameof(tokenHandler));

            _timer = timer;
            // Subscribed once for the lifetime of the instance; each timer run schedules the next
            // one, so no periodic interval is configured here.
            _timer.Elapsed += OnTimer;
        }

        #region Token cache public methods

        /// <summary>
        /// Gets the name of the MeshAPI user as a claim from the cached id token.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Name claim is missing.</exception>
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
        /// Gets the user name with its domain; the refresh and external caches prefix it with their
        /// login kind, this cache has no domain and gives the user name.
        /// </summary>
        public virtual string UserAndDomainName => UserName;

        /// <summary>
        /// Starts fetching of tokens.
        /// This is using the tokenHandler.GetTokenResponseAsync.
        /// </summary>
        /// <returns>A task</returns>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public virtual Task Start()
        {
            CheckDisposed();
            return Start(CancellationToken.None);
        }

        /// <summary>
        /// Starts fetching of tokens.
        /// This is using the tokenHandler.GetTokenResponseAsync.
        /// </summary>
        /// <param name="cancellationToken">Task cancellation token.</param>
        /// <returns>
        /// A task
        /// </returns>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        /// <exception cref="OperationCanceledException">Task has been cancelled</exception>
        public virtual Task Start(CancellationToken cancellationToken)
        {
            CheckDisposed();

            return CheckAndRefreshCachedToken(true, cancellationToken);
        }

        /// <summary>
        /// Refreshes an expiring or expired token from the cache.
        /// This is using the tokenHandler.GetTokenResponseAsync.
        /// </summary>
        /// <returns>The access token from the cache, refreshed if expired.</returns>
        /// <exception cref="System.InvalidOperationException">The call to the underlying <see cref="IIdentityServerTokenHandler">handler</see> failed.</exception>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public virtual Task<JwtSecurityToken> RefreshToken()
        {
            CheckDisposed();
            return RefreshToken(CancellationToken.None);
        }

        /// <summary>
        /// Return the cached value from the Identity Token for the provided key.
        /// </summary>
        /// <param name="key">name of the requested claim in the Identity Token</param>
        /// <returns>The cached value for the given key type. Otherwise null.</returns>
        /// <exception cref="System.InvalidOperationException">
        /// Thrown if the Identity Token is <c>null</c> or missing from the cache;
        /// Or if the key is null.
        /// </exception>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public string GetClaimValue(string key)
        {
            CheckDisposed();

            var idToken = _cachedIdToken;  // copy the current id token to avoid multi threading issues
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
        /// Refreshes an expiring or expired token from the cache.
        /// This is using the tokenHandler.GetTokenResponseAsync.
        /// </summary>
        /// <param name="cancellationToken">Task cancellation token</param>
        /// <returns>The access token from the cache, refreshed if expired.</returns>
        /// <exception cref="System.InvalidOperationException">The call to the underlying <see cref="IIdentityServerTokenHandler">handler</see> failed.</exception>
        /// <exception cref="OperationCanceledException">Task has been cancelled</exception>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public virtual async Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken)
        {
            CheckDisposed();

            // Double-checked start: the unlocked read skips the semaphore on the common path, and
            // the second check under the lock stops a caller that waited from starting a second
            // time.
            if (!_isStarted)
            {
                await _startTokenLock.WaitAsync(cancellationToken).ConfigureAwait(false);
                try
                {
                    if (!_isStarted)
                    {
                        await Start(cancellationToken).ConfigureAwait(false);
                    }
                }
                finally
                {
                    _startTokenLock.Release();
                }
            }

            // Checked again after the start, because the awaited start may finish even when
            // cancellation was requested while it ran.
            cancellationToken.ThrowIfCancellationRequested();

            var cachedAccessToken = _cachedAccessToken; // copy the current token to avoid multi threading issues
            // A token that is inside the five-minute refresh window but not yet expired is still
            // returned, since the background timer is expected to replace it.
            if (cachedAccessToken != null && cachedAccessToken.ValidTo > DateTime.UtcNow)
            {
                return cachedAccessToken;
            }

            // Only reached once the cached token is missing or expired. The field is cleared only
            // by a successful fetch, so every caller until then gets the recorded failure.
            var exception = _lastException;
            if (exception != null)
            {
                // Repeat the same exception until the server can return a successful response
                throw exception;
            }

            // Waits for any refresh in progress to release the lock, then returns whatever that
            // refresh produced. This can be null if no fetch has succeeded yet and no error is
            // recorded.
            return await WaitForAuthorizationServer(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Stops fetching of tokens.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public Task Stop()
        {
            CheckDisposed();

            // Cleared before the timer is stopped so that a refresh already running sees the flag
            // and does not re-arm the timer.
            _isStarted = false;
            _timer?.StopTimer();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks if the cached token is expired.
        /// </summary>
        /// <returns>True if the cached token is expired.</returns>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        public bool IsTokenExpired()
        {
            CheckDisposed();
            var cachedToken = _cachedAccessToken;  // copy current token for thread safety
            if (cachedToken == null)
            {
                // With no token fetched yet, this reports not expired rather than expired.
                return false;
            }

            return cachedToken.ValidTo.ToUniversalTime() < DateTime.UtcNow;
        }

        #endregion Token cache public methods

        #region AccessToken refreshing

        /// <summary>
        /// Wait for the authorization server to respond with tokens and then return the access token.
        /// This method will not try to refresh the token or handle error responses from the server.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>The token</returns>
        private async Task<JwtSecurityToken> WaitForAuthorizationServer(CancellationToken cancellationToken)
        {
            // Taking the lock does not trigger a fetch; it only waits for the refresh that
            // currently holds the lock to finish.
            await _refreshTokenLock.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                var exception = _lastException;
                if (exception != null)
                {
                    throw exception;
                }

                return _cachedAccessToken;
            }
            finally
            {
                _refreshTokenLock.Release();
            }
        }

        /// <summary>
        /// OnTimer processing
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The event args.</param>
        private async void OnTimer(object source, EventArgs e)
        {
            try
            {
                await CheckAndRefreshCachedToken(setStart: false, CancellationToken.None).ConfigureAwait(false);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
        }

        private async Task CheckAndRefreshCachedToken(bool setStart, CancellationToken cancellationToken)
        {
            await _refreshTokenLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (setStart)
                {
                    // Set under the refresh lock and before the fetch, so the finally block
                    // re-arms the timer even when this first fetch fails.
                    _isStarted = true;
                }

                try
                {
                    // Refresh token if 5 minutes until it is expired, or if no token is available
                    if (_cachedAccessToken == null || setStart || (_cachedAccessToken.ValidTo - TimeSpan.FromMinutes(5) <= DateTime.UtcNow))
                    {
                        await GetAndSetTokensFromAuthorizationServer(cancellationToken).ConfigureAwait(false);

                        _lastException = null;
                    }
                }
                catch (Exception e)
                {
                    // Recorded rather than rethrown, so Start completes even if the first fetch
                    // fails. Callers see the error only through RefreshToken once no valid token
                    // remains.
                    _lastException = e;
                }
                finally
                {
                    // If the check succeeded, check again after 10 seconds.
                    // If there were exceptions, try again after 5 seconds
                    var nextAttemptTimeInSeconds = _lastException == null ? TimeSpan.FromSeconds(10) : TimeSpan.FromSeconds(5);

                    if (_isStarted)
                    {
                        _timer?.StartTimer(nextAttemptTimeInSeconds, Timeout.InfiniteTimeSpan);
                    }
                }
            }
            finally
            {
                _refreshTokenLock.Release();
            }
        }

        /// <summary>
        /// Fetch the access token and set the cached tokens
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The access token</returns>
        private async Task GetAndSetTokensFromAuthorizationServer(CancellationToken cancellationToken)
        {
            var tokens = await _tokenHandler.GetTokenResponseAsync(cancellationToken).ConfigureAwait(false);

            // The access token is replaced on every fetch. The id token is kept from an earlier
            // response when this one has none, so the two tokens can come from different fetches.
            SetTokens(tokens.Access_Token, tokens.Id_Token);
        }

        /// <summary>
        /// Read a token as JwtSecurityToken, exception if the token cannot be read.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>JwtSecurityToken</returns>
        /// <exception cref="IdentityServerTokenException">Unable to read token returned from Authorization server.</exception>
        private JwtSecurityToken ReadToken(string token)
        {
            if (!_jwtTokenHandler.CanReadToken(token))
            {
                throw new IdentityServerTokenException($"Unable to read token returned from Authorization server.");
            }

            // The cast yields null if the handler returns a token type other than
            // JwtSecurityToken.
            return _jwtTokenHandler.ReadToken(token) as JwtSecurityToken;
        }

        /// <summary>
        /// Sets the cached tokens.
        /// </summary>
        /// <param name="accessToken">The access token.</param>
        /// <param name="idToken">The identifier token.</param>
        protected void SetTokens(string accessToken, string idToken)
        {
            _cachedAccessToken = ReadToken(accessToken);

            if (!string.IsNullOrEmpty(idToken))
            {
                // If the id token cannot be read, the access token has already been replaced and
                // the exception still reaches the caller as a refresh failure.
                _cachedIdToken = ReadToken(idToken);
            }
        }

        #endregion AccessToken refreshing

        #region Dispose

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        /// <param name="disposing">if true disposes the instance, if false nothing happens.</param>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }

                (_tokenHandler as IDisposable)?.Dispose();

                _refreshTokenLock.Dispose();
                _startTokenLock.Dispose();
            }

            _disposed = true;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Check if this instance is disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Component already disposed</exception>
        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        #endregion Dispose
    }
}
