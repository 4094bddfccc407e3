using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Validates JSON Web Token (JWT) and extracts the claims.
    /// </summary>
    public class JwtSecurityTokenHandlerWithConfigurationManager : JwtSecurityTokenHandler, IDisposable
    {
        /// <summary>
        /// Defaults are one day between scheduled configuration refreshes and 30 seconds as the
        /// minimum gap between forced ones.
        /// </summary>
        private static readonly TimeSpan DefaultRefreshInterval = new TimeSpan(1, 0, 0, 0);
        private static readonly TimeSpan DefaultMinimumRefreshInterval = new TimeSpan(0, 0, 0, 30);

        private readonly int _retryCount;
        private readonly TimeSpan _retryDelay;
        private readonly string _retryMessage;
        private readonly ILogger _logger;

        /// <summary>
        /// A write lock guards fetching and replacing the configuration and the sync times. The
        /// fast path in GetOpenIdConnectConfiguration reads those fields without taking the lock.
        /// </summary>
        private readonly ReaderWriterLockSlim _sync = new ReaderWriterLockSlim();

        private readonly CancellationToken _cancellationToken;
        private readonly IConfigurationManager<OpenIdConnectConfiguration> _configurationManager;

        private OpenIdConnectConfiguration _configuration;
        private DateTimeOffset _syncAfter = DateTimeOffset.MinValue;
        private DateTimeOffset _lastRefresh = DateTimeOffset.MinValue;

        private static readonly Action<ILogger, string, Exception> _logRetryWarning =
            LoggerMessage.Define<string>(LogLevel.Warning,
            new EventId(0, nameof(JwtSecurityTokenHandlerWithConfigurationManager)),
            "{Message}");

        /// <summary>
        /// Instantiate a new JwtSecurityTokenHandlerWithConfigurationManager
        /// Fetches Issuer and Signing Keys from the OpenID Connect metadata address
        /// using /.well-known/openid-configuration.
        /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided
        /// in System.IdentityModel.Tokens
        /// </summary>
        /// <param name="address">URL of the OpenID Connect discovery endpoint</param>
        /// <param name="requireHttps">If HTTPS transport is required to obtain the configuration</param>
        /// <param name="delayConfigurationLoad">If false, the configuration is initially prefetched.</param>
        /// <param name="retryCount">The number of times to try fetching the configuration if it returns a value indicating a transient error.</param>
        /// <param name="retryDelaySeconds">The time (in seconds) between retries of configuration fetching, if it retuns a value indicating a transient error.</param>
        /// <param name="logger">The logger to use.</param>
        /// <param name="retryMessage">The message to log for each retry.</param>
        /// <param name="cancellationToken">An object allowing cancellation configuration fetching.</param>
        public JwtSecurityTokenHandlerWithConfigurationManager(string address,
                                              bool requireHttps,
                                              bool delayConfigurationLoad,
                                              int retryCount = 0,
                                              int retryDelaySeconds = 2,
                                              ILogger logger = null,
                                              string retryMessage = null,
                                              CancellationToken cancellationToken = default)
            : this(null, address, requireHttps, delayConfigurationLoad, retryCount, retryDelaySeconds, logger, retryMessage, cancellationToken)
        {
        }

        #region [ IDisposable Pattern ]
        // The bulk of the clean-up code is implemented in Dispose(bool).
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _sync?.Dispose();
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool) above.
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion  [ IDisposable Pattern ]

        /// <summary>
        /// Gets or sets the minimum time between retrievals, in the event that a retrieval failed, or that a refresh is explicitly requested.
        /// Default value is 30 seconds.
        /// </summary>
        public TimeSpan MinimumRefreshInterval
        {
            get => _minimumRefreshInterval;
            set
            {
                _minimumRefreshInterval = value;
                ApplyRefreshIntervals();
            }
        }

        private TimeSpan _minimumRefreshInterval = DefaultMinimumRefreshInterval;

        /// <summary>
        /// Gets or sets the time between automatic refresh of configuration
        /// Default value is 1 day.
        /// </summary>
        public TimeSpan RefreshInterval
        {
            get => _refreshInterval;
            set
            {
                _refreshInterval = value;
                ApplyRefreshIntervals();
            }
        }

        private TimeSpan _refreshInterval = DefaultRefreshInterval;

        private void ApplyRefreshIntervals()
        {
            if (_configurationManager is ConfigurationManager<OpenIdConnectConfiguration> configurationManager)
            {
                configurationManager.AutomaticRefreshInterval = new TimeSpan(Math.Max(RefreshInterval.Ticks / 2, ConfigurationManager<OpenIdConnectConfiguration>.MinimumAutomaticRefreshInterval.Ticks));
                configurationManager.RefreshInterval = new TimeSpan(Math.Max(MinimumRefreshInterval.Ticks, ConfigurationManager<OpenIdConnectConfiguration>.MinimumRefreshInterval.Ticks));
            }
        }


        internal JwtSecurityTokenHandlerWithConfigurationManager(IConfigurationManager<OpenIdConnectConfiguration> configurationManager,
                                              string address = null,
                                              bool requireHttps = true,
                                              bool delayConfigurationLoad = false,
                                              int retryCount = 0,
                                              int retryDelaySeconds = 0,
                                              ILogger logger = null,
                                              string retryMessage = null,
                                              CancellationToken cancellationToken = default)
        {
            // Bounds the blocking retries. At most 3600 retries with up to 60 seconds each can
            // block construction or validation for a long time.
            if (retryCount < 0 || retryCount > 3600)
            {
                throw new ArgumentOutOfRangeException(nameof(retryCount), retryCount, "retryCount must be between 0 and 3600.");
            }

            if (retryDelaySeconds < 0 || retryDelaySeconds > 60)
            {
                throw new ArgumentOutOfRangeException(nameof(retryDelaySeconds), retryDelaySeconds, "retryDelaySeconds must be between 0 and 60.");
            }

            _retryCount = retryCount;
            _retryDelay = TimeSpan.FromSeconds(retryDelaySeconds);
            _retryMessage = retryMessage;
            _logger = logger ?? NullLogger.Instance;
            _cancellationToken = cancellationToken;

            _configurationManager = configurationManager ?? CreateConfigurationManager(address, requireHttps);

            if (!delayConfigurationLoad)
            {
                // Fetches now and retries transient failures. A prefetch leaves _syncAfter unset,
                // so the first ValidateToken fetches the configuration again.
                PrefetchConfiguration();
            }
        }

        /// <summary>
        /// Validates a token.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="validationParameters"></param>
        /// <param name="validatedToken"></param>
        /// <exception cref="ArgumentNullException">if <paramref name="token"/> is null or empty.</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="validationParameters"/> is null.</exception>
        /// <exception cref="ArgumentException">if <see cref="JwtSecurityToken"/> is null.</exception>
        /// <exception cref="ArgumentException">if token has a signature and the <paramref name="validationParameters"/>.SignatureValidator is null.</exception>
        /// <exception cref="ArgumentException">if <see cref="JwtSecurityToken.Issuer"/> is null or whitespace.</exception>
        /// <exception cref="SecurityTokenExpiredException">if the current time is after the expiration time</exception>
        /// <exception cref="SecurityTokenNoExpirationException">if the <see cref="JwtSecurityToken.ValidTo"/> equals <see cref="DateTime.MinValue"/></exception>
        /// <exception cref="SecurityTokenNotYetValidException">if current time is before the time in <see cref="JwtSecurityToken.ValidFrom"/></exception>
        /// <exception cref="SecurityTokenInvalidAudienceException">if <see cref="TokenValidationParameters.ValidateAudience"/> is true and none of the valid audiences are found in the <see cref="JwtSecurityToken.Audiences"/></exception>
        /// <exception cref="SecurityTokenInvalidIssuerException">if <see cref="TokenValidationParameters.ValidateIssuer"/> is true but the issuer could not be matched to <see cref="TokenValidationParameters.ValidIssuer"/>.</exception>
        /// <exception cref="SecurityTokenInvalidLifetimeException">if <see cref="TokenValidationParameters.ValidateLifetime"/> is true but the token has expired.</exception>
        /// <exception cref="SecurityTokenSignatureKeyNotFoundException">if the 'token' has a key identifier and none of the <see cref="SecurityKey"/>, obtained from the configuration system, have a matching key identifier.</exception>
        /// <exception cref="SecurityTokenNoExpirationException">if <see cref="TokenValidationParameters.RequireExpirationTime"/> is true and <see cref="JwtSecurityToken.ValidTo"/> equals <see cref="DateTime.MinValue"/></exception>
        /// <exception cref="SecurityTokenNoExpirationException">if <see cref="TokenValidationParameters.RequireExpirationTime"/> is false and <see cref="JwtSecurityToken.ValidTo"/> does not equal <see cref="DateTime.MinValue"/></exception>
        /// <exception cref="SecurityTokenNotYetValidException">if <see cref="TokenValidationParameters.ValidateLifetime"/> is true and the <see cref="JwtSecurityToken.ValidFrom"/> is greater than 'DateTime.UtcNow'</exception>
        /// <returns>A <see cref="ClaimsPrincipal"/> from the jwt. Does not include the header claims.</returns>
        public override ClaimsPrincipal ValidateToken([NotNull] string token, [NotNull] TokenValidationParameters validationParameters, out SecurityToken validatedToken)
        {
            if (token == null)
            {
                throw new ArgumentNullException(nameof(token));
            }

            if (validationParameters == null)
            {
                throw new ArgumentNullException(nameof(validationParameters));
            }

            // ValidateToken is synchronous, so this call blocks the calling thread on the network
            // and retry delays whenever the cached configuration is due for refresh.
            var configuration = GetOpenIdConnectConfiguration(false);
            // These write into the caller's parameters object, so a shared instance always ends up
            // carrying the current keys and issuer.
            validationParameters.IssuerSigningKeys = configuration.SigningKeys;
            validationParameters.ValidIssuer = configuration.Issuer;

            try
            {
                return base.ValidateToken(token, validationParameters, out validatedToken);
            }
            catch (SecurityTokenSignatureKeyNotFoundException)
            {
                var utcNow = DateTimeOffset.UtcNow;
                // Throttles forced refreshes triggered by unknown signing keys. For example, with
                // a last refresh at 10:00:00 and the 30-second minimum, a key miss at 10:00:20
                // only rethrows and does not request a refresh.
                if (utcNow >= DateTimeUtil.Add(_lastRefresh.UtcDateTime, MinimumRefreshInterval))
                {
                    _sync.EnterWriteLock();
                    try
                    {
                        _configurationManager.RequestRefresh();
                        // Setting _syncAfter to now makes the next GetOpenIdConnectConfiguration
                        // pass miss its cache and fetch through the manager, which was asked to
                        // refresh.
                        _syncAfter = utcNow;
                    }
                    finally
                    {
                        _sync.ExitWriteLock();
                    }
                }
                // The key miss still fails this validation; only later calls can use the refreshed
                // keys.
                throw;
            }
        }

        private void PrefetchConfiguration()
        {
            GetOpenIdConnectConfiguration(true);
        }

        private OpenIdConnectConfiguration GetOpenIdConnectConfiguration(bool prefetch)
        {
            var now = DateTimeOffset.UtcNow;

            // Lock-free fast path; the same test is repeated under the write lock because another
            // thread may have refreshed in the meantime.
            if (_configuration is not null && _syncAfter > now)
            {
                return _configuration;
            }

            _sync.EnterWriteLock();
            try
            {
                if (_configuration is not null && _syncAfter > now)
                {
                    return _configuration;
                }

                // Retries apply only while no configuration has ever been loaded. Once one exists,
                // a single attempt is made and the older configuration is served if that attempt
                // fails.
                var attemptCount = _configuration is null ? _retryCount + 1 : 1;

                Exception fetchException = null;
                for (var i = 0; i < attemptCount; i++)
                {
                    if (i > 0)
                    {
                        // Waits for the retry delay but returns early on cancellation, so the
                        // following check throws promptly instead of sleeping out the delay.
                        _cancellationToken.WaitHandle.WaitOne(_retryDelay);
                    }
                    _cancellationToken.ThrowIfCancellationRequested();
                    try
                    {
                        // Runs the async fetch on the thread pool and blocks on its result.
                        // Failures therefore arrive wrapped in AggregateException, which
                        // IsTransientIdpException unwraps.
                        var configuration = Task.Run(async () => await _configurationManager.GetConfigurationAsync(_cancellationToken).ConfigureAwait(false)).Result;
                        _configuration = configuration;
                        // A prefetch leaves _syncAfter and _lastRefresh untouched.
                        if (prefetch)
                        {
                            return configuration;
                        }

                        _syncAfter = DateTimeUtil.Add(now.UtcDateTime, RefreshInterval);
                        _lastRefresh = now;
                        return configuration;
                    }
                    catch (Exception e) when (IsTransientIdpException(e))
                    {
                        // Note that this match uses "when" to filter based on transient errors.
                        fetchException = e;

                        if (i != attemptCount - 1 && _retryMessage is not null)
                        {
                            _logRetryWarning(_logger, _retryMessage, e);
                        }
                    }
                }

                // Serves the earlier configuration when the refresh failed transiently. _syncAfter
                // is left in the past, so the next call tries to fetch again.
                if (_configuration is not null)
                {
                    return _configuration;
                }

                // Rethrows while keeping the original stack trace; the following throw is never
                // reached and only satisfies the compiler's return-path rule.
                ExceptionDispatchInfo.Capture(fetchException).Throw();
                throw fetchException;
            }
            finally
            {
                _sync.ExitWriteLock();
            }
        }

        /// <summary>
        /// Treats HTTP and I/O failures as transient, including when they are nested in an
        /// AggregateException or are the inner exception of an InvalidOperationException.
        /// </summary>
        private static bool IsTransientIdpException(Exception ex)
        {
            if (ex is AggregateException aggregateException)
            {
                foreach (var innerException in aggregateException.InnerExceptions)
                {
                    if (IsTransientIdpException(innerException))
                    {
                        return true;
                    }
                }

                return false;
            }

            return
                ex is System.Net.Http.HttpRequestException ||
                ex is System.IO.IOException ||
                (ex is InvalidOperationException && ex.InnerException is not null && IsTransientIdpException(ex.InnerException));
        }

        private IConfigurationManager<OpenIdConnectConfiguration> CreateConfigurationManager(string idpBaseAddress, bool requireHttps)
        {
            if (idpBaseAddress == null)
            {
                throw new ArgumentNullException(nameof(idpBaseAddress));
            }

            var configurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(
                idpBaseAddress.TrimEnd('/') + "/.well-known/openid-configuration",
                new OpenIdConnectConfigurationRetriever(),
                new HttpDocumentRetriever { RequireHttps = requireHttps });

            // Setting the MetaData Refresh Interval to half of the value chosen, so that there is enough time to refresh upon a SignatureKeyNotFoundException
            configurationManager.AutomaticRefreshInterval = new TimeSpan(this.RefreshInterval.Ticks / 2);

            // To ensure that the MinimumRefreshInterval is honored. This can cause SignatureKeyNotFoundExceptions to be thrown as a result.
            configurationManager.RefreshInterval = MinimumRefreshInterval;

            return configurationManager;
        }
    }
}
