using System;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.Common.OAuth
{
    /// <summary>
    /// Wraps a fixed access token. Nothing here fetches or refreshes the token, so it stays as
    /// supplied until UpdateAccessToken is called.
    /// </summary>
    public class ManualDrarivelTokenCache : IDrarivelTokenCache, IDisposable
    {
        private string _accessTokenString;
        private ManualTokenCache _accessTokenCache;

        /// <summary>
        /// Token cache from an access token string entered externally. For testing only.
        /// </summary>
        /// <param name="accessToken">Access token to use</param>
        public ManualDrarivelTokenCache(string accessToken)
        {
            _accessTokenString = accessToken;
            _accessTokenCache = new ManualTokenCache(_accessTokenString);
        }

        /// <summary>
        /// The token string
        /// </summary>
        public string Token
        {
            get
            {
                return _accessTokenString;
            }
        }

        /// <summary>
        /// Update the access token used in the cache
        /// </summary>
        /// <param name="accessToken">New access token</param>
        public void UpdateAccessToken(string accessToken)
        {
            // The whole cache is replaced, not updated in place. Anyone who read TokenCache before
            // this call still holds the old token.
            _accessTokenCache = new ManualTokenCache(accessToken);
            _accessTokenString = accessToken;
        }

        internal ITokenCache TokenCache
        {
            get
            {
                return _accessTokenCache;
            }
        }

        #region Disposal

        /// <summary>
        /// Release used resources
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Access additonal claim values, which need to be enabled in VMS
        /// </summary>
        public string GetClaimValue(string key)
        {
            return _accessTokenCache.GetClaimValue(key);
        }

        public bool IsTokenExpired()
        {
            return _accessTokenCache.IsTokenExpired();
        }
    }
}
