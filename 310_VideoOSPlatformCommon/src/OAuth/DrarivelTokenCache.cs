extern alias VideoOSIdentityServerCommon;
using System;
using System.Net;
using IdentityServerCommon = VideoOSIdentityServerCommon::VideoOS.IdentityServer.Common;
using IdentityServerHandlers = VideoOSIdentityServerCommon::VideoOS.IdentityServer.Common.Handlers;
using IdentityServerUtilities = VideoOSIdentityServerCommon::VideoOS.IdentityServer.Common.Utilities;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.Common.OAuth
{
    /// <summary>
    /// Every constructor except the first builds its own token cache and disposes it in Dispose.
    /// </summary>
    public class DrarivelTokenCache : IDrarivelTokenCache, IDisposable
    {
        public DrarivelTokenCache(IdentityServerHandlers::ITokenCache tokenCache)
        {
            this._tokenCache = tokenCache;
        }

        //Default Windows Authentication (credential)
        public DrarivelTokenCache(Uri address)
        {
            // Uses the credentials of the process's current Windows identity with the
            // windows_credentials grant.
            var tokenhandler = new IdentityServerHandlers::IdentityServerWindowsTokenHandler(CredentialCache.DefaultCredentials, new IdentityServerCommon::IdentityServerClientSettings(address, "GrantValidatorClient", "windows_credentials"));
            _tokenCache = new IdentityServerHandlers::TokenCache(tokenhandler);
        }

        /// <summary>
        /// The token cache is a general cache that retrieves and updates the access token for the user automatically, if the token expires.
        /// You provide username and password, Basic- or Windows Authentication, that is used to request the access token.
        /// This constructor is for special situations where you may want to use something different than default credentials. If you are unsure, default credentials are better.
        /// </summary>
        /// <param name="address">Address to the authorization server.</param>
        /// <param name="networkCredential">Username and password for the network this computer is running on.</param>
        /// <param name="isBasicUser">If true, the user logges in with Basic Authentication, otherwise with Windoews Authentication.</param>
        public DrarivelTokenCache(Uri address, NetworkCredential networkCredential, bool isBasicUser)
        {
            // When isBasicUser is true, networkCredential must not be null, because its UserName
            // and Password are read directly.
            IdentityServerHandlers::IIdentityServerTokenHandler tokenhandler;
            if (isBasicUser)
            {
                tokenhandler = new IdentityServerHandlers::ResourceOwnerTokenHandler(networkCredential.UserName, networkCredential.Password, new IdentityServerCommon::IdentityServerClientSettings(address, "GrantValidatorClient", "password"));
            }
            else
            {
                tokenhandler = new IdentityServerHandlers::IdentityServerWindowsTokenHandler(networkCredential, new IdentityServerCommon::IdentityServerClientSettings(address, "GrantValidatorClient", "windows_credentials"));
            }

            _tokenCache = new IdentityServerHandlers::TokenCache(tokenhandler);
        }

        /// <summary>
        /// The token cache is a general cache that retrieves and updates the access token for the user automatically, if the token expires.
        /// Using this constructor a token cache from an external identity provier for an external user is constructed.
        /// </summary>
        /// <param name="address">Address to the MobileServer</param>
        /// <param name="clientId">External client id, that is trusted by Mobile Server's identity provider as an external identity provider.</param>
        /// <param name="idpTokens"></param>
        public DrarivelTokenCache(Uri address, string clientId, IdentityServerUtilities::Tokens.IIdpTokens idpTokens)
        {
            // The identity-provider tokens are exchanged using the refresh_token grant and the
            // caller's clientId; the handler holds them, so a plain TokenCache keeps the result.
            var iIdentityServerTokenHandler = new IdentityServerHandlers::RefreshTokenHandler(idpTokens, new IdentityServerCommon::IdentityServerClientSettings(address, clientId, "refresh_token"));

            _tokenCache = new IdentityServerHandlers::TokenCache(iIdentityServerTokenHandler);
        }

        /// <summary>
        /// The token cache is a general cache that retrieves and updates the access token for the user automatically, if the token expires.
        /// Using this constructor the scope is set to a custom identity server resource.
        /// </summary>
        /// <param name="address">Address to the MobileServer</param>
        /// <param name="clientId">Client Id to be used for auth.</param>
        /// <param name="scope">Special scope</param>
        /// <param name="secret">Client Secret</param>
        public DrarivelTokenCache(Uri address, string clientId, string scope, string secret)
        {
            // The client secret and the custom scope are passed to the handler. The grant type is
            // still "password".
            var iIdentityServerTokenHandler = new IdentityServerHandlers::IdentityServerTokenHandler(new IdentityServerCommon::IdentityServerClientSettings(address, clientId, "password"), scope, secret);

            _tokenCache = new IdentityServerHandlers::TokenCache(iIdentityServerTokenHandler);
        }

        /// <summary>
        /// Accessing the token. If the token has expired or is not retrieved yet, a request is sent to the authorization server for an access token
        /// </summary>
        public string Token
        {
            get
            {
                if (_tokenCache != null)
                {
                    // RefreshToken runs on the thread pool before blocking, so a caller on a UI or
                    // other synchronization context does not deadlock waiting for itself.
                    // GetAwaiter().GetResult() rethrows the original exception rather than an
                    // AggregateException. Each read goes through RefreshToken.
                    var refreshResponse = System.Threading.Tasks.Task.Run(() => _tokenCache.RefreshToken()).GetAwaiter().GetResult();
                    return refreshResponse.RawData;
                }
                // This only happens when the first constructor was given null. In that case
                // IsTokenExpired reports false and GetClaimValue returns null.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns True if the current token has expired.
        /// </summary>
        /// <returns></returns>
        public bool IsTokenExpired()
        {
            if (_tokenCache == null)
                return false;

            return _tokenCache.IsTokenExpired();
        }

        /// <summary>
        /// Internal access to the token cache interface
        /// </summary>
        public IdentityServerHandlers::ITokenCache TokenCache
        {
            get
            {
                return _tokenCache;
            }
        }

        /// <summary>
        /// Access additional claim values, which need to be enabled in VMS
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetClaimValue(string key)
        {
            return _tokenCache?.GetClaimValue(key);
        }
        #region Dispose Pattern

        #region Fields

        private readonly IdentityServerHandlers::ITokenCache _tokenCache;
        private bool _disposedValue;

        #endregion Fields

        /// <summary>
        /// The flag is set only when disposing is true, so repeated Dispose calls do nothing. The
        /// cache is disposed only if it implements IDisposable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    (_tokenCache as IDisposable)?.Dispose();
                    _disposedValue = true;
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // The class has no finalizer. This call matters only for derived classes that add one.
            GC.SuppressFinalize(this);
        }

        #endregion Dispose Pattern
    }
}
