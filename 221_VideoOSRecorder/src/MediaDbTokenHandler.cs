/*
 * Fetches mediadb access tokens from the authorization server with client credentials and
 * refreshes them on a one-shot timer that re-arms itself. StartRefreshing arms the timer. Each
 * callback refreshes the token, raises TokenRetrieved only when the token text changed, and
 * re-arms the timer if refreshing is still on, so the next refresh is scheduled only after the
 * previous one finished. StopRefreshing clears the flag and disarms the timer under the same lock
 * the callback uses to re-arm. Refresh failures are logged and wrapped as
 * UnauthorizedAccessException, which the timer path swallows so refreshing continues.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Event args for when a token has been refreshed and updated
    /// </summary>
    internal sealed class TokenRetrievedEventArgs : EventArgs
    {
        public string Token { get; private set; }

        public TokenRetrievedEventArgs(string token)
        {
            Token = token;
        }
    }

    /// <summary>
    /// Token handler for refreshing tokens of media db at regular intervals.
    /// </summary>
    internal sealed class MediaDbTokenHandler : IMediaDbTokenHandler, IDisposable
    {
        /// <summary>
        /// Event raised when a token has been refreshed
        /// </summary>
        public event EventHandler<TokenRetrievedEventArgs> TokenRetrieved;

        private readonly object _tokenLock = new object();
        private readonly object _timerLock = new object();

        /// <summary>
        /// Delay in milliseconds between the end of one refresh and the start of the next.
        /// </summary>
        private const int _tokenRefreshInterval = 10000;

        private ITokenCache _tokenCache;
        private string _secret;
        /// <summary>
        /// Compared ordinally with each fetched token, so the first successful fetch raises
        /// TokenRetrieved.
        /// </summary>
        private string _currentToken = "not retrieved";

        /// <summary>
        /// Read by the callback under _timerLock to decide whether to re-arm.
        /// </summary>
        private volatile bool _isRefreshing;
        private Timer _refreshTimer;
        private readonly IRecorderConfig _recorderConfig;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private bool _disposedValue;

        /// <summary>
        /// Has the handler started refreshing the token?
        /// </summary>
        public bool IsRefreshing { get { return _isRefreshing; } }

        /// <summary>
        /// Constructor for TokenHandler
        /// </summary>
        /// <param name="recorderConfig"></param>
        /// <param name="logger"></param>
        /// <param name="secret"></param>
        public MediaDbTokenHandler(IRecorderConfig recorderConfig, Microsoft.Extensions.Logging.ILogger logger, string secret)
        {
            _recorderConfig = recorderConfig;
            _logger = logger;
            // Due time and period of -1 create the timer disarmed until StartRefreshing.
            _refreshTimer = new Timer(_refreshTimer_RefreshToken, null, -1, -1);
            _secret = secret;
        }

        /// <summary>
        /// Starts the refresh process for token.
        /// </summary>
        public void StartRefreshing()
        {
            lock (_timerLock)
            {
                _isRefreshing = true;
                // Infinite period makes this a single shot; the callback re-arms it.
                _refreshTimer.Change(_tokenRefreshInterval, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Stops the refresh process for token.
        /// </summary>
        public void StopRefreshing()
        {
            // stop refreshing tokens - the running thread does the actual job.
            lock (_timerLock)
            {
                _isRefreshing = false;
                // A callback already running still finishes its refresh, then sees the flag false
                // under the lock and does not re-arm.
                _refreshTimer.Change(-1, -1);
            }
        }

        private void _refreshTimer_RefreshToken(object sender)
        {
            // Runs outside _timerLock so a slow token request does not block StartRefreshing or
            // StopRefreshing.
            RefreshTokenFireEventWhenUpdated();

            // restart after token is refreshed.
            lock (_timerLock)
            {
                if (_isRefreshing)
                    _refreshTimer.Change(_tokenRefreshInterval, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Refreshes the token and Raises TokenRetrieved event if the new token comes from server
        /// </summary>
        public void RefreshTokenFireEventWhenUpdated()
        {
            try
            {
                string token = RefreshToken();
                // Only a changed token raises the event and replaces _currentToken; an identical
                // token raises nothing.
                if (!StringComparer.Ordinal.Equals(token, _currentToken))
                {
                    _currentToken = token;
                    TokenRetrieved?.Invoke(this, new TokenRetrievedEventArgs(token));
                }
            }
            catch (UnauthorizedAccessException)
            {
                // RefreshToken already logged the failure; swallowing it keeps the callback from
                // throwing, and _currentToken keeps the last fetched token.
                ;
            }
        }

        /// <summary>
        /// Gets a new token from the Authorization Server
        /// </summary>
        /// <returns></returns>
        /// <exception cref="UnauthorizedAccessException"></exception>
        public string RefreshToken()
        {
            string token = string.Empty;
            lock (_tokenLock)
            {
                try
                {
                    // Built on the first call from the configured server address and client
                    // registration id; if building throws, it stays null and the next call tries
                    // again.
                    if (_tokenCache == null)
                    {
                        IIdentityServerClientSettings identityServerClientSettings = new IdentityServerClientSettings(_recorderConfig.Server.AuthorizationServerAddress,
                                                                                                                        _recorderConfig.Main.ClientRegistrationId.ToString(),
                                                                                                                        "client_credentials");
                        IIdentityServerTokenHandler identityServerTokenHandler = new IdentityServerTokenHandler(identityServerClientSettings,
                                                                                                                "mediadb",
                                                                                                                _secret);
                        _tokenCache = new TokenCache(identityServerTokenHandler);
                    }
                    // Blocks the calling thread on the async refresh while holding _tokenLock, so
                    // concurrent callers run one at a time.
                    token = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData;
                }
                catch (Exception ex)
                {
                    _logger.LogError("Token refresh failed, ex: {0}", ex.Message);
                    // Every exception from building the cache or refreshing surfaces as
                    // UnauthorizedAccessException, with the original as inner exception.
                    throw new UnauthorizedAccessException("Failed to get token from Authorization Server", ex);
                }
            }
            return token;
        }

        private void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    if (_refreshTimer != null)
                    {
                        using (System.Threading.WaitHandle waitHandle = new AutoResetEvent(false))
                        {
                            // Dispose(WaitHandle) signals the handle once pending callbacks have
                            // finished; waiting for it keeps callbacks from using the token cache
                            // after it is disposed below.
                            _refreshTimer.Dispose(waitHandle);
                            WaitHandle.WaitAll(new WaitHandle[] { waitHandle });
                        }
                        _refreshTimer = null;
                    }
                    if (_tokenCache != null)
                    {
                        _tokenCache.Dispose();
                        _tokenCache = null;
                    }
                }
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
