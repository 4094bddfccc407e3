/*
 * Obtains client-credentials tokens for the management server from an authorization server,
 * keeping one token cache per scope. StartService reads the client id from configuration and a
 * secret through a file-based secret provider, then Initialize creates and starts four caches that
 * share that secret, and EnsureIsRunning refreshes each one to confirm the server answers.
 * Failures are logged and rethrown, and refresh failures are wrapped in
 * AuthorizationServerException. The management server cache is held in a static field, so code
 * without an instance can reach it.
 */
using System;

using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.Server
{
    internal class TokenCacheService : IGeminiServerService, IDisposable, ITokenCacheService
    {
        private bool _isDisposed = false;
        /// <summary>
        /// Static, so setting ManagementServerTokenCache on any instance changes what every
        /// instance and ManagementServerTokenCacheInstance return.
        /// </summary>
        private static ITokenCache _managementServerTokenCache;
        /// <summary>
        /// Also static: each constructor call replaces the factory that Initialize uses on every
        /// instance.
        /// </summary>
        private static ITokenCacheFactory _tokenCacheFactory;

        public TokenCacheService() : this(new TokenCacheFactory())
        {
        }

        internal TokenCacheService(ITokenCacheFactory tokenCacheFactory)
        {
            _tokenCacheFactory = tokenCacheFactory;
        }

        public ITokenCache IdpTokenCache { get; set; }

        public ITokenCache ManagementServerTokenCache
        {
            get
            {
                return _managementServerTokenCache;
            }
            set
            {
                _managementServerTokenCache = value;
            }
        }

        public static ITokenCache ManagementServerTokenCacheInstance { get { return _managementServerTokenCache; } }

        public ITokenCache DataCollectorTokenCache { get; set; }

        public ITokenCache ServerLogsTokenCache { get; set; }

        public void StartService(IGeminiRequestContext requestContext)
        {
            // The secret comes from files kept in the IIS/ManagementServer subfolder of the common
            // application data folder.
            var secretProvider = new FileSecretProvider(System.IO.Path.Combine(OemResources.Instance.Server.CommonApplicationDataFolder, "IIS", "ManagementServer"), "idp.tmp", "idp.sec");
            var clientId = ReadClientRegistrationId();

            // The secret handler is disposed once the caches hold the secret; EnsureIsRunning runs
            // after that.
            using (var secretHandler = new SecretHandler(secretProvider))
            {
                Initialize(secretHandler, AuthorizationServerUri, clientId);
            }

            EnsureIsRunning();
        }

        public void StopService(IGeminiRequestContext requestContext) { }

        private static Uri AuthorizationServerUri => new Uri(Config.Instance.GetAppSetting("AuthorizationServerUri", "http://localhost:80/IDP"));

        /// <summary>
        /// A missing or non-Guid ClientRegistrationId is logged and becomes
        /// AuthorizationServerException. A valid id is returned in Guid's default format, so one
        /// written upper case inside braces comes back lower case, hyphenated and without braces.
        /// </summary>
        private static string ReadClientRegistrationId()
        {
            string clientId = Config.Instance.GetAppSetting("ClientRegistrationId", null);

            if (!Guid.TryParse(clientId, out Guid id))
            {
                GeminiTrace.Error("Invalid client id for ManagementServer");
                throw new AuthorizationServerException("Management Server configuration is invalid. Invalid client id");
            }

            return id.ToString();
        }

        /// <summary>
        /// The secret is first made sure to be stored user-encrypted, then read once and shared by
        /// four caches that differ only in scope. Only null is rejected for clientId.
        /// </summary>
        internal void Initialize(ISecretHandler secretHandler, Uri authorizationServerUri, string clientId)
        {
            if (secretHandler == null)
            {
                throw new ArgumentNullException(nameof(secretHandler));
            }

            if (authorizationServerUri == null)
            {
                throw new ArgumentNullException(nameof(authorizationServerUri));
            }
            if (clientId == null)
            {
                throw new ArgumentNullException(nameof(clientId));
            }

            try
            {
                secretHandler.EnsureUserEncryptedSecret();

                var secret = new string(secretHandler.ReadSecret());

                IdpTokenCache = _tokenCacheFactory.CreateTokenCache(secret, authorizationServerUri, clientId, "client_credentials", "idp_management");
                // Each cache is started synchronously before the next one is created, so if one
                // fails, the later properties stay null and the exception leaves this method.
                IdpTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();

                ManagementServerTokenCache = _tokenCacheFactory.CreateTokenCache(secret, authorizationServerUri, clientId, "client_credentials", "managementserver");
                ManagementServerTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();

                DataCollectorTokenCache = _tokenCacheFactory.CreateTokenCache(secret, authorizationServerUri, clientId, "client_credentials", "datacollector");
                DataCollectorTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();

                ServerLogsTokenCache = _tokenCacheFactory.CreateTokenCache(secret, authorizationServerUri, clientId, "client_credentials", "serverlogs");
                ServerLogsTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
            }
            catch (System.OutOfMemoryException)
            {
                // Out-of-memory errors pass straight through without a logging attempt.
                throw;
            }
            catch (RemoveFileSecretException ex)
            {
                // Failure to remove the secret file gets its own log message; as with every other
                // failure here, the original exception is rethrown unchanged.
                GeminiTrace.Error("Unable to remove secret file", ex);
                throw;
            }
            catch (Exception ex)
            {
                GeminiTrace.Error("An error has occured when trying to contact Authorization Server", ex);
                throw;
            }
        }

        /// <summary>
        /// Must follow Initialize: a cache that is still null raises NullReferenceException, which
        /// the general handler below turns into AuthorizationServerException. Tokens are refreshed
        /// in a fixed order, and the first failure stops the rest.
        /// </summary>
        internal void EnsureIsRunning()
        {
            try
            {
                IdpTokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
                ManagementServerTokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
                DataCollectorTokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
                ServerLogsTokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
                GeminiTrace.Info("Initializing connection to Authorization Server");
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (IdpException ex)
            {
                // An IdpException means the server replied with a failure status; wrapping it
                // gives callers one exception type.
                GeminiTrace.Error("Failed to get token from Authorization Server, contact support", ex);
                throw new AuthorizationServerException("Authorization server replied with a non successful status code.", ex);
            }
            catch (Exception ex)
            {
                GeminiTrace.Error("Failed to get token from Authorization Server, contact support", ex);
                throw new AuthorizationServerException("It was not possible to contact Authorization Server", ex);
            }

            GeminiTrace.Info("Connected to Authorization Server");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing. The null checks cover caches never
        /// created because Initialize did not run or stopped early. This also disposes the static
        /// management server cache that other instances still return.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    IdpTokenCache?.Dispose();
                    ManagementServerTokenCache?.Dispose();
                    DataCollectorTokenCache?.Dispose();
                    ServerLogsTokenCache?.Dispose();
                }
            }

            _isDisposed = true;
        }
    }
}
