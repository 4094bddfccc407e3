/*
 * Hands out access tokens for the event server from the VMS authorization server. Start resolves
 * the server's address and builds both token caches from the stored client secret through
 * HandleSecret. GetTokenAsync returns a refreshed token from TokenCache, optionally waiting for
 * Start to finish, and first rebuilds the caches when a temp secret file is present. Stop cancels
 * pending resolution and refreshes through one shared cancellation source, and Dispose also
 * releases the caches.
 */
using System;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// The token caches of the event server's client registration at the VMS authorization server:
    /// TokenCache for the management server scope, ServerLogsTokenCache for the server logs. The
    /// registration id is the ClientRegistrationId application setting (as the management server
    /// reads its own); a temp secret that a re-registration leaves in the data location is taken up
    /// on the next token request.
    /// </summary>
    public class VmsTokenProvider : IVmsTokenProvider, VideoOS.EventServer.Common.Infrastructure.UserValidation.IVmsTokenProvider
    {
        private const int ResolveIdpAddressTimeOut = 30000;
        private readonly ISecretHandler _secretHandler;
        private readonly IDataLocation _dataLocation;
        private readonly IFileService _fileService;
        private readonly ITokenCacheFactory _tokenCacheFactory;
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly ILogger _logger;
        /// <summary>
        /// Reset by Start and set when Start ends for any reason, and by Dispose;
        /// GetTokenAsync(true) blocks on it, so that call does not return until Start or Dispose
        /// has run.
        /// </summary>
        private readonly ManualResetEvent _waitForInitialization = new ManualResetEvent(false);
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Guards replacing or clearing both caches as a pair; readers take the properties without
        /// it.
        /// </summary>
        private readonly object _tokenCacheLock = new object();
        /// <summary>
        /// Null until the address resolves; while it is null, GetTokenAsync never rebuilds the
        /// caches.
        /// </summary>
        private Uri _idpAddress;

        public VmsTokenProvider(ISecretHandler secretHandler, IDataLocation dataLocation, IFileService fileService,
            ITokenCacheFactory tokenCacheFactory, IVmsAddressResolver vmsAddressResolver, ILogger logger)
        {
            _secretHandler = secretHandler ?? throw new ArgumentNullException(nameof(secretHandler));
            _dataLocation = dataLocation ?? throw new ArgumentNullException(nameof(dataLocation));
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
            _tokenCacheFactory = tokenCacheFactory ?? throw new ArgumentNullException(nameof(tokenCacheFactory));
            _vmsAddressResolver = vmsAddressResolver ?? throw new ArgumentNullException(nameof(vmsAddressResolver));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public ITokenCache TokenCache { get; private set; }

        public ITokenCache ServerLogsTokenCache { get; private set; }

        private string TempSecretPath => Path.Combine(_dataLocation.AbsolutePath, "security", "idp.tmp");

        /// <summary>
        /// Resolves the authorization server and builds the caches; GetTokenAsync(true) waits for it.
        /// </summary>
        public async Task Start()
        {
            _waitForInitialization.Reset();
            try
            {
                _idpAddress = await _vmsAddressResolver.ResolveIdpAddressAsync(ResolveIdpAddressTimeOut, _cancellationTokenSource.Token);
                HandleSecret();
            }
            catch (OperationCanceledException)
            {
                // stopped.
            }
            finally
            {
                // Set in every outcome, including an exception other than cancellation, which
                // still propagates to the caller of Start after this runs.
                _waitForInitialization.Set();
            }
        }

        private void HandleSecret()
        {
            string clientRegistrationId = ConfigurationManager.AppSettings["ClientRegistrationId"];
            // A missing or unparsable id, or one that parses to Guid.Empty, is logged and leaves
            // any existing caches in place.
            if (!Guid.TryParse(clientRegistrationId, out Guid id) || id == Guid.Empty)
            {
                _logger.LogError("Invalid client registration id: " + clientRegistrationId);
                return;
            }
            try
            {
                _secretHandler.EnsureUserEncryptedSecret();
                if (!_secretHandler.SecretExists())
                {
                    _logger.LogError("Secret not found, try doing a re-registration");
                    return;
                }
                // Read once and shared by both caches.
                var secret = new string(_secretHandler.ReadSecret());
                lock (_tokenCacheLock)
                {
                    // The old caches are disposed inside the lock before the new ones are
                    // assigned, so both properties change together; the two new caches differ only
                    // in scope.
                    TokenCache?.Dispose();
                    ServerLogsTokenCache?.Dispose();
                    TokenCache = _tokenCacheFactory.Create(_idpAddress, clientRegistrationId, secret, ScopeConstants.ManagementServerScope);
                    ServerLogsTokenCache = _tokenCacheFactory.Create(_idpAddress, clientRegistrationId, secret, ScopeConstants.ServerLogsScope);
                }
                _logger.LogInformation("Successfully created/updated token cache");
            }
            catch (SecretException e)
            {
                // A SecretException is logged and not rethrown, so Start and GetTokenAsync carry
                // on past it.
                _logger.LogError("Invalid secret, try doing a re-registration: " + e);
            }
        }

        public async Task<JwtSecurityToken> GetTokenAsync(bool waitForInitialization)
        {
            if (waitForInitialization)
            {
                _waitForInitialization.WaitOne();
            }
            // A temp secret file found once the address is known triggers a rebuild before the
            // token is read, so a re-registration takes effect without a restart.
            if (_idpAddress != null && _fileService.Exists(TempSecretPath))
            {
                HandleSecret();
            }
            // The property is read once, so the null check and the refresh use the same instance
            // even if HandleSecret swaps the caches meanwhile.
            ITokenCache tokenCache = TokenCache;
            if (tokenCache == null)
            {
                throw new InvalidOperationException("IDP secret is invalid. Registration of the event server may be required");
            }
            // The provider's token is passed on, so Stop also cancels a pending refresh.
            return await tokenCache.RefreshToken(_cancellationTokenSource.Token);
        }

        public void Stop()
        {
            _cancellationTokenSource.Cancel();
        }

        public void Dispose()
        {
            // Stop cancels pending work first, then the caches are cleared under the lock, and the
            // wait is released last, so a waiter wakes only after the caches are gone.
            Stop();
            lock (_tokenCacheLock)
            {
                TokenCache?.Dispose();
                ServerLogsTokenCache?.Dispose();
                TokenCache = null;
                ServerLogsTokenCache = null;
            }
            _waitForInitialization.Set();
        }
    }
}
