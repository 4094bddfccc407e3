using System;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.SDK.OAuth
{
    /// <summary>
    /// An implementation of the IDrarivelTokenCache where the user sets the
    /// access token manually using the UpdateAccessToken method
    /// </summary>
    public class ManualDrarivelTokenCache : IDrarivelTokenCache
    {
        /// <summary>
        /// Stores the access token
        /// </summary>
        private string _accessTokenString;

        /// <summary>
        /// Stores the TokenCache wrapper of the access token
        /// </summary>
        private ManualTokenCache _accessTokenCache;
        private bool _isDisposed;

        /// <summary>
        /// Creates an instance of the cache using an access token that
        /// is passed to the constructor
        /// </summary>
        /// <param name="accessToken">The access token string</param>
        public ManualDrarivelTokenCache(string accessToken)
        {
            _accessTokenString = accessToken;
            // The token string and its wrapper are always replaced together, so Token and
            // TokenCache describe the same token.
            _accessTokenCache = new ManualTokenCache(_accessTokenString);
        }

        /// <summary>
        /// Returns the access toke string
        /// </summary>
        public string Token => _accessTokenString;

        /// <summary>
        ///  Set the access token from outside the SDK
        /// </summary>
        /// <param name="accessToken">The new access token string</param>
        public void UpdateAccessToken(string accessToken)
        {
            // The old wrapper is dropped without being disposed, and the new one is built before
            // the string changes.
            _accessTokenCache = new ManualTokenCache(accessToken);
            _accessTokenString = accessToken;
        }

        internal ITokenCache TokenCache => _accessTokenCache;

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Being called with disposing false does nothing and leaves _isDisposed false, so
                // a later Dispose(true) still cleans up.
                if (disposing == false)
                {
                    return;
                }
                if (_accessTokenCache is not null)
                {
                    _accessTokenCache.Dispose();
                    // After dispose, GetClaimValue and IsTokenExpired hit a null wrapper and
                    // throw, as no disposed check guards them.
                    _accessTokenCache = null;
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

        /// <summary>
        /// Returns the value for a given key contained in the claims of the Access token
        /// </summary>
        /// <param name="key">The key used to find the claim value</param>
        /// <returns>The claim value as a string. Empty string if not found or not valid</returns>
        public string GetClaimValue(string key)
        {
            return _accessTokenCache.GetClaimValue(key);
        }

        /// <inheritdoc />
        public bool IsTokenExpired()
        {
            return _accessTokenCache.IsTokenExpired();
        }
    }
}
