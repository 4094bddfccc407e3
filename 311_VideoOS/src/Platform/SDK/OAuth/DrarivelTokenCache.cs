using System;
using System.Net;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.SDK.OAuth
{
    /// <summary>
    /// Manage the token cache
    /// </summary>
    public class DrarivelTokenCache : IDrarivelTokenCache
    {
        private readonly DrarivelTokenCacheInternal _tokenCache;
        private bool _isDisposed;

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="address">the address of the token endpoint</param>
        public DrarivelTokenCache(Uri address)
        {
            // Each constructor chooses how the internal cache gets tokens: address only, user
            // credentials, or client id, scope and secret.
            _tokenCache = new DrarivelTokenCacheInternal(address);
        }
        
        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="address">the address of the token endpoint</param>
        /// <param name="networkCredential">the credentials of the user</param>
        /// <param name="isBasicUser">Is user type Basic (otherwise AD)</param>
        public DrarivelTokenCache(Uri address, NetworkCredential networkCredential, bool isBasicUser)
        {
            _tokenCache = new DrarivelTokenCacheInternal(address, networkCredential, isBasicUser);
        }
        
        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="address">the address of the token endpoint</param>
        /// <param name="clientId">the id of the client used for accessing the token</param>
        /// <param name="scope">the scope for which the token is accessed</param>
        /// <param name="secret">optional client secret</param>
        public DrarivelTokenCache(Uri address, string clientId, string scope, string secret)
        {
            _tokenCache = new DrarivelTokenCacheInternal(address, clientId, scope, secret);
        }

        /// <summary>
        /// Returns the access toke string
        /// </summary>
        public string Token => _tokenCache.Token;
        
        internal ITokenCache TokenCache => _tokenCache.TokenCache;

        /// <inheritdoc />
        public bool IsTokenExpired()
        {
            return _tokenCache.IsTokenExpired();
        }

        /// <inheritdoc />
        public string GetClaimValue(string key)
        {
            return _tokenCache.GetClaimValue(key);
        }
        
        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing == false)
                {
                    return;
                }
                
                // _tokenCache is readonly and set by every constructor, so it stays set after
                // dispose; calls made after dispose go straight to the disposed internal cache.
                if (_tokenCache is not null)
                {
                    _tokenCache.Dispose();
                }

                _isDisposed = true;
            }
        }
        
        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
