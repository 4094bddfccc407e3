/*
 * Supplies JWTs from the VMS authorization server through a token cache built from a client
 * registration id in configuration and a stored secret. Start resolves the identity provider
 * address, watches the data folder for the idp.tmp temporary secret, and then builds the cache.
 * After that, any creation, change or rename of that file repeats the work through a throttled
 * handler. A manual reset event is reset during each (re)initialization and set afterwards, so
 * GetTokenAsync(true) callers block until it finishes. A semaphore guards the swap of the cache in
 * HandleSecret and its use in GetTokenAsync and DisposeAsync.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices;
using VideoOS.GatewayService.Common.Helpers;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.GatewayService.Common.Token
{
    public class VmsTokenProvider : IVmsTokenProvider, IAsyncDisposable
    {
        private ITokenCache _tokenCache;
        private IFileSystemWatcher _fileSystemWatcher;
        private readonly IConfiguration _configuration;
        private readonly ISecretHandlerCheckExt _secretHandler;
        private readonly ITokenCacheFactory _tokenCacheFactory;
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly IDataLocation _dataLocation;
        private readonly ILogger<VmsTokenProvider> _logger;

        /// <summary>
        /// Written by each HandleSecret run and false until Start finds a usable secret;
        /// GetTokenAsync refuses to hand out tokens while it is false.
        /// </summary>
        private bool _secretIsPresent;
        /// <summary>
        /// Unsignalled while Start or HandleSecretChanged is working and signalled in their finally
        /// blocks; GetTokenAsync(true) blocks on it with no timeout.
        /// </summary>
        private ManualResetEvent _waitForInitialization = new ManualResetEvent(false);
        /// <summary>
        /// Passed to address resolution, the cache lock and token refresh so DisposeAsync can
        /// cancel in-flight work; the resulting OperationCanceledException is swallowed in Start
        /// and HandleSecretChanged.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly object _throttleLock = new object();
        /// <summary>
        /// True while a watcher event is being handled; further events seen then are dropped, not
        /// queued.
        /// </summary>
        private bool _throtteling;
        private bool _disposed;

        public VmsTokenProvider(IConfiguration configuration, ISecretHandlerCheckExt secretHandler, IDataLocation dataLocation, ITokenCacheFactory tokenCacheFactory, IVmsAddressResolver vmsAddressResolver, IFileSystemWatcher fileSystemWatcher, ILogger<VmsTokenProvider> logger)
        {
            _tokenCacheFactory = tokenCacheFactory ?? throw new ArgumentNullException(nameof(tokenCacheFactory));
            _vmsAddressResolver = vmsAddressResolver;
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _secretHandler = secretHandler ?? throw new ArgumentNullException(nameof(secretHandler));
            _dataLocation = dataLocation ?? throw new ArgumentNullException(nameof(dataLocation));
            _fileSystemWatcher = fileSystemWatcher ?? throw new ArgumentNullException(nameof(fileSystemWatcher));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Must run before tokens can be served. The finally block signals the event even when
        /// resolution is cancelled or throws, so waiting callers are released, but exceptions other
        /// than cancellation still reach the caller.
        /// </summary>
        public async Task Start()
        {
            _waitForInitialization.Reset();
            try
            {
                var idpAuthorityUri = await _vmsAddressResolver.ResolveIdpAddressesAsync(_cancellationTokenSource.Token);
                // The watcher is armed only after address resolution succeeds, so a cancelled
                // resolve leaves no handlers attached.
                SetupTempSecretFileWatcher(_dataLocation.AbsolutePath, "idp.tmp");
                _logger.LogInformation("Successfully setup temp secret file watcher");
                await HandleAndValidateSecret(idpAuthorityUri);
            }
            catch (OperationCanceledException)
            {
                // ignored.
            }
            finally
            {
                _waitForInitialization.Set();
            }
        }

        private async Task HandleAndValidateSecret(Uri authorizationServerUri)
        {
            // The flag is updated before validation so the GetTokenAsync call below sees it; with
            // no secret that call throws VmsTokenProviderException, which is only logged here.
            _secretIsPresent = await HandleSecret(authorizationServerUri);
            try
            {
                // Validate the role assignee token and create default cache
                await GetTokenAsync(false);
                _logger.LogInformation("Successfully created/updated token cache");
            }
            catch (VmsTokenProviderException e)
            {
                _logger.LogInformation($"GetToken failed with exception:{e}");
                // ignored.
            }
        }

        /// <summary>
        /// Returns true only when a new cache was built. A pending temp secret is converted first;
        /// if conversion fails the method returns false without looking at any existing secret.
        /// </summary>
        private async Task<bool> HandleSecret(Uri authorizationServerUri)
        {
            if (_secretHandler.TempSecretExists())
            {
                try
                {
                    _secretHandler.EnsureUserEncryptedSecret();
                    _logger.LogInformation("Successfully convert temp secret to a secret encrypted with current user credentials");
                }
                catch (SecretException e)
                {
                    _logger.LogError($"Unable to convert temp secret to a secret encrypted with current user credentials, try doing a re-registration: {e}");
                    return false;
                }
            }
            if (_secretHandler.SecretExists())
            {
                // Get client registration id from the config file
                var clientRegistrationId = await GetClientRegistrationId();
                // The id is checked before the secret is read, so a bad configuration leaves the
                // current cache in place.
                if (clientRegistrationId == null)
                {
                    return false;
                }
                try
                {
                    // Read before the lock is taken, so a SecretNotFoundException or
                    // SecretException leaves the current cache untouched.
                    var secret = new string(_secretHandler.ReadSecret());
                    // Lock to prevent usage of tokenCache while it is being switched.
                    await _tokenCacheLock.WaitAsync(_cancellationTokenSource.Token);

                    try
                    {
                        // Dispose and update the localtokenCache to use new registration id and secret
                        _tokenCache?.Dispose();
                        // The old cache is disposed before the new one is made, and because the
                        // lock is held, GetTokenAsync cannot see the gap.
                        _tokenCache = _tokenCacheFactory.Create(authorizationServerUri, clientRegistrationId, secret);
                    }
                    finally
                    {
                        _tokenCacheLock.Release();
                    }
                    return true;
                }
                catch (SecretNotFoundException e)
                {
                    _logger.LogError($"Secret not found, try doing a re-registration: {e}", e);
                }
                catch (SecretException e)
                {
                    _logger.LogError($"Invalid secret, try doing a re-registration: {e}", e);
                }

                return false;
            }
            _logger.LogError($"Secret not found, try doing a re-registration");
            return false;
        }

        /// <summary>
        /// Reads the id up to three times, 200 ms apart, in case configuration is not yet loaded.
        /// Example: if the value never parses, tries 0 and 1 log and wait, and try 2 returns null
        /// after about 400 ms. A parseable but empty GUID returns null at once without retrying. A
        /// valid id returns the configured string, not the parsed Guid.
        /// </summary>
        public async Task<string> GetClientRegistrationId()
        {
            const int maxTryCnt = 3;
            var tryDelay = TimeSpan.FromMilliseconds(200);

            for (var tryCnt = 0; tryCnt < maxTryCnt; tryCnt++)
            {
                var isLastTry = tryCnt == maxTryCnt - 1;
                var clientRegistrationIdValue = _configuration.GetValue<string>("ClientRegistration:RegistrationId");
                if (!Guid.TryParse(clientRegistrationIdValue, out var clientRegistrationId))
                {
                    if (isLastTry)
                    {
                        _logger.LogError("Invalid client registration id : " + clientRegistrationIdValue);
                        return null;
                    }
                    _logger.LogError("Invalid client registration id not ready. Retrying...");
                }
                else
                {
                    if (clientRegistrationId == Guid.Empty)
                    {
                        _logger.LogError("client registration id is 'empty'");
                        return null;
                    }
                    return clientRegistrationIdValue;
                }
                await Task.Delay(tryDelay);
            }
            // Reached only if the loop ends without returning, which the last-try branch prevents.
            return null;
        }

        /// <summary>
        /// The filter limits events to the one file name in the folder; handlers are attached
        /// before EnableRaisingEvents so no early event is missed.
        /// </summary>
        private void SetupTempSecretFileWatcher(string folder, string filename)
        {
            _fileSystemWatcher.Path = folder;
            _fileSystemWatcher.Filter = filename;
            _fileSystemWatcher.Changed += FileSystemWatcher_Changed;
            _fileSystemWatcher.Created += FileSystemWatcher_Created;
            _fileSystemWatcher.Renamed += FileSystemWatcher_Renamed;
            _fileSystemWatcher.Error += FileSystemWatcher_Error;
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Only logs; the watcher is not restarted here.
        /// </summary>
        private void FileSystemWatcher_Error(object sender, ErrorEventArgs e)
        {
            _logger.LogError("Error while waiting for temp secret to be created, Error {0}", e.GetException());
        }

        private void FileSystemWatcher_Renamed(object sender, FileSystemEventArgs e)
        {
            _logger.LogDebug("File renamed: " + _fileSystemWatcher.Filter);
            HandleSecretChangedThrottled();
        }

        private void FileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            _logger.LogDebug("File created: " + _fileSystemWatcher.Filter);
            HandleSecretChangedThrottled();
        }

        private void FileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            _logger.LogDebug("File changed: " + _fileSystemWatcher.Filter);
            HandleSecretChangedThrottled();
        }

        /// <summary>
        /// async void so it can be called from the event handlers. The flag stays set while
        /// HandleSecretChanged starts and for a further 5 ms. Because HandleSecretChanged is async
        /// void, that delay does not wait for it to finish, so an event arriving later starts a new
        /// run even if one is still in progress.
        /// </summary>
        private async void HandleSecretChangedThrottled()
        {
            lock (_throttleLock)
            {
                if (_throtteling)
                {
                    return;
                }
                _throtteling = true;
            }
            try
            {
                HandleSecretChanged();
                await Task.Delay(5);
            }
            finally
            {
                _throtteling = false;
            }
        }

        /// <summary>
        /// Rebuilds the cache after the temp secret file changes, resetting the event first so
        /// GetTokenAsync(true) callers wait for the new cache. Every exception is caught because an
        /// async void method has no caller to receive it.
        /// </summary>
        private async void HandleSecretChanged()
        {
            _waitForInitialization.Reset();
            try
            {
                var idpAuthorityUri = await _vmsAddressResolver.ResolveIdpAddressesAsync(_cancellationTokenSource.Token);
                await HandleAndValidateSecret(idpAuthorityUri);
                _logger.LogDebug(_fileSystemWatcher.Filter + ": handled and validated succesfully");
            }
            catch (OperationCanceledException)
            {
                // ignored.
            }
            catch (Exception e)
            {
                _logger.LogError($"Failed to handle changed temp secret: {e}");
            }
            finally
            {
                _waitForInitialization.Set();
            }
        }

        /// <summary>
        /// Get token from VMS Authorization Server
        /// </summary>
        /// <param name="waitForInitialization"> Does a blocking wait for initialization (tryGetToken hit the request for token timeout)</param>
        /// <returns>JWT Token</returns>
        /// <exception cref="VmsTokenProviderException"></exception>
        public async Task<JwtSecurityToken> GetTokenAsync(bool waitForInitialization)
        {
            // HandleAndValidateSecret passes false because it runs before the event is set, and
            // waiting there would never return.
            if (waitForInitialization)
            {
                _waitForInitialization.WaitOne();
            }

            // Checked before taking the lock, so an invalid secret fails at once without touching
            // _tokenCache, which may still be null.
            if (!_secretIsPresent)
            {
                throw new VmsTokenProviderException("IDP secret is invalid. Registration of API Gateway may be required");
            }

            // Four known failure types are logged and wrapped in VmsTokenProviderException; any
            // other exception, including cancellation, propagates unchanged.
            try
            {
                // Lock to prevent usage of tokenCache while it is being switched.
                await _tokenCacheLock.WaitAsync(_cancellationTokenSource.Token);

                try
                {
                    // Awaited inside the lock, so concurrent callers go through one refresh at a
                    // time.
                    return await _tokenCache.RefreshToken(_cancellationTokenSource.Token);
                }
                finally
                {
                    _tokenCacheLock.Release();
                }
            }
            catch (IdentityServerTokenException e)
            {
                _logger.LogError($"Failed to get a token. The token is unreadable.\r\n {e}");
                throw new VmsTokenProviderException("Failed to get a token. The token is unreadable.", e);
            }
            catch (HttpRequestException e)
            {
                _logger.LogError($"The request to the identity server failed, because a token could not be obtained from the authorization server.\r\n {e}");
                throw new VmsTokenProviderException("The request to the identity server failed, because a token could not be obtained from the authorization server.", e);
            }
            catch (UnauthorizedException e)
            {
                _logger.LogError($"Failed to get a token from the authorization server. API Gatway is not authorized to get a token from the authorization server.\r\n {e}");
                throw new VmsTokenProviderException("Failed to get a token from the authorization server. API Gatway is not authorized to get a token from the authorization server.", e);
            }
            catch (IdpException e)
            {
                _logger.LogError($"Failed to get a token from the authorization server. The server returned an invalid HTTP status code.\r\n {e}");
                throw new VmsTokenProviderException("Failed to get a token from the authorization server. The server returned an invalid HTTP status code.", e);
            }
        }

        /// <summary>
        /// Returned without taking the lock; it is null until a secret has been handled and again
        /// after disposal.
        /// </summary>
        public ITokenCache GetTokenCache()
        {
            return _tokenCache;
        }

        /// <summary>
        /// The lock is awaited without the cancellation token because that source is cancelled and
        /// disposed inside it. Cancellation happens only after the cache is disposed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (_disposed)
            {
                return;
            }
            await _tokenCacheLock.WaitAsync();
            try
            {
                _tokenCache?.Dispose();
                _tokenCache = null;
                if (_fileSystemWatcher != null)
                {
                    _fileSystemWatcher.Changed -= FileSystemWatcher_Changed;
                    _fileSystemWatcher.Error -= FileSystemWatcher_Error;
                    _fileSystemWatcher.Dispose();
                }
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            finally
            {
                _tokenCacheLock.Release();
            }
            _disposed = true;
        }

        /// <summary>
        /// Static, so one semaphore is shared by every instance of the provider; its count of one
        /// lets a single holder switch or use a cache at a time.
        /// </summary>
        private static SemaphoreSlim _tokenCacheLock = new SemaphoreSlim(1, 1);
    }
}
