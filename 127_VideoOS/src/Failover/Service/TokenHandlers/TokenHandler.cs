using System;
using VideoOS.Common.Crypto;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Failover.Service.TokenHandlers
{
    /// <summary>
    /// TokenHandler to fetch access tokens and manage a local token cache
    /// </summary>
    class TokenHandler : ITokenHandler, IDisposable
    {
        private ITokenCache _tokenCache;
        private readonly object _tokenLock = new object();
        
        private string _secret;
        /// <summary>
        /// Static, so every handler shares the lock and secret file setup is serialised across the
        /// process.
        /// </summary>
        private static readonly object _secretLock = new object();

        /// <summary>
        /// Scope
        /// </summary>
        protected string _scope;

        private string _clientRegistrationId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scope">The scope you intend to request access to</param>
        /// <param name="secret">The shared secret between client and server</param>
        /// <param name="clientRegistrationId">The clientRegistrationId for this client for the intended scope. 
        /// This id is generated when the client's application is further defined in the Identity Provider</param>
        public TokenHandler(string scope, string secret, string clientRegistrationId)
        {
            _scope = scope;
            _secret = secret;
            _clientRegistrationId = clientRegistrationId;
        }

        /// <summary>
        /// Initializes the failover service secret file in the given directory.
        /// If the secret file does not exist, it is created, and the secret is returned.
        /// Failures are thrown as a SecretInitializationException.
        /// </summary>
        /// <returns></returns>
        public static string InitializeSecret(string secretFolderPath)
        {
            try
            {
                lock (_secretLock)
                {
                    using (SecretHandler secretHandler = new SecretHandler(new FileSecretProvider(secretFolderPath, "idp.tmp", "idp.sec")))
                    {
                        secretHandler.EnsureUserEncryptedSecret();
                        // The secret is read as characters and copied into a new string for the
                        // caller.
                        return new string(secretHandler.ReadSecret());
                    }
                }
            }
            catch (SecretNotFoundException ex_NotFound)
            {
                throw new SecretInitializationException($"Cannot find the secret file in '{secretFolderPath}'", ex_NotFound);
            }
            catch (Exception ex_General)
            {
                // Only the message is kept here; the inner exception and stack are lost, unlike
                // the not-found case.
                throw new SecretInitializationException(ex_General.Message);
            }
        }

        /// <summary>
        /// Refreshes token and returns it
        /// <para>If a cached token does not exist, the token handler will attempt to fetch a new one.</para>
        /// </summary>
        /// <returns>The saved token as a string</returns>
        public string RefreshToken()
        {
            string token = null;
            lock (_tokenLock)
            {
                // The cache is created lazily under the token lock, and again after a failure has
                // discarded it.
                if (_tokenCache == null)
                    _tokenCache = CreateTokenCache(_scope, _secret, _clientRegistrationId);

                try
                {
                    // The async refresh is blocked on synchronously; ConfigureAwait(false) keeps
                    // its continuation off any captured context to avoid a deadlock.
                    token = _tokenCache.RefreshToken().ConfigureAwait(continueOnCapturedContext: false).GetAwaiter().GetResult().RawData;
                }
                catch (Exception exception)
                {
                    // Any failure drops the cache so the next call builds a fresh one, and is
                    // reported as UnauthorizedAccessException, which the recorder sender treats as
                    // an authorization error.
                    DiscardCachedToken();
                    throw new UnauthorizedAccessException("Failed to get token from Authorization Server", exception);
                }
            }
            return token;
        }

        /// <summary>
        /// Helper method for creating a token cache
        /// </summary>
        /// <param name="scope">The scope you intend to request access to</param>
        /// <param name="secret">The shared secret between client and server. If null or empty an exception will be thrown
        /// because of missing credentials required to request a new access token</param>
        /// <param name="clientRegistrationId">The clientRegistrationId for this client for the intended scope. 
        /// This id is generated when the client's application is further defined in the Identity Provider</param>
        /// <returns>A new ITokenCache</returns>
        public static ITokenCache CreateTokenCache(string scope, string secret, string clientRegistrationId)
        {
            // Empty strings are rejected as well as null, though the exception type names only
            // null.
            if (String.IsNullOrEmpty(scope))
                throw new ArgumentNullException("scope", "Scope cannot be null");
            if (String.IsNullOrEmpty(secret))
                throw new ArgumentNullException("secret", "Secret cannot be null");

            return new TokenCache(
                new IdentityServerTokenHandler(
                    new IdentityServerClientSettings(FailoverConfig.Instance.Server.AuthorizationServerAddress, clientRegistrationId, "client_credentials"),
                    scope,
                    secret));
        }

        /// <summary>
        /// Discard the cached token
        /// </summary>
        public void DiscardCachedToken()
        {
            if (_tokenCache != null)
            {
                _tokenCache.Dispose();
                _tokenCache = null;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            DiscardCachedToken();
        }
    }
}
