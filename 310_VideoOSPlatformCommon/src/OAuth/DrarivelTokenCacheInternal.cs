/*
 * Adapts an identity-server token cache to IDrarivelTokenCache. Each constructor picks a token
 * handler for one way of signing in and wraps it in a TokenCache, and the members then delegate to
 * that cache. The sign-in options are Windows login with the process's default credentials, a user
 * name and password, a given Windows credential, an IDP refresh token, a client secret with a
 * scope, and an exchange of a top site's token. Only the ITokenCache constructor can leave the
 * cache null.
 */
using System;
using System.Net;
using System.Security.Authentication;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Utilities.Tokens;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.Common.OAuth
{
  /// <summary>
  /// Drarivel token implementation.
  /// </summary>
  public class DrarivelTokenCacheInternal : IDrarivelTokenCache
  {
    private readonly ITokenCache _tokenCache;
    private bool _isDisposed;

    /// <summary>
    /// Wraps an existing cache as given. If it is null, Token returns an empty string,
    /// IsTokenExpired returns false and GetClaimValue returns null.
    /// </summary>
    public DrarivelTokenCacheInternal(ITokenCache tokenCache)
    {
      _tokenCache = tokenCache;
    }

    /// <summary>
    /// Uses the credentials of the current process with the windows_credentials grant.
    /// </summary>
    public DrarivelTokenCacheInternal(Uri address)
    {
      // ReSharper disable once UseObjectOrCollectionInitializer
      var tokenHandler = new IdentityServerWindowsTokenHandler(CredentialCache.DefaultCredentials,
                                                               new IdentityServerClientSettings(address, "GrantValidatorClient",
                                                                                                "windows_credentials"));
      _tokenCache = new TokenCache(tokenHandler);
    }

    public DrarivelTokenCacheInternal(Uri address, NetworkCredential networkCredential, bool isBasicUser)
    {
      // ReSharper disable once UseObjectOrCollectionInitializer
      IIdentityServerTokenHandler tokenHandler;
      // Basic users send their name and password with the password grant; other users authenticate
      // with the given Windows credential.
      if (isBasicUser)
      {
        tokenHandler = new ResourceOwnerTokenHandler(networkCredential.UserName,
                                                                                     networkCredential.Password,
                                                                                     new IdentityServerClientSettings(address, "GrantValidatorClient",
                                                                                                                      "password"));
      }
      else
      {
        tokenHandler = new IdentityServerWindowsTokenHandler(networkCredential,
                                                             new IdentityServerClientSettings(address,
                                                                                              "GrantValidatorClient",
                                                                                              "windows_credentials"));
      }
      _tokenCache = new TokenCache(tokenHandler);
    }

    /// <summary>
    /// Uses the refresh_token grant under the caller's client id, with the IDP's tokens.
    /// </summary>
    public DrarivelTokenCacheInternal(Uri address, string clientId, IIdpTokens idpTokens)
    {
      // ReSharper disable once UseObjectOrCollectionInitializer
      IIdentityServerTokenHandler refreshTokenHandler = new RefreshTokenHandler(idpTokens,
                                                               new IdentityServerClientSettings(address, clientId,
                                                                                                "refresh_token"));
      _tokenCache = new TokenCache(refreshTokenHandler);
    }

    public DrarivelTokenCacheInternal(Uri address, string clientId, string scope, string secret)
    {
      // ReSharper disable once UseObjectOrCollectionInitializer
      IIdentityServerTokenHandler resourceOwnerTokenHandler = new IdentityServerTokenHandler(new IdentityServerClientSettings(address, clientId, "password"), scope, secret);
      _tokenCache = new TokenCache(resourceOwnerTokenHandler);
    }

    public DrarivelTokenCacheInternal(Uri address, IDrarivelTokenCache topSiteTokenCache)
    {
      var settings = new IdentityServerClientSettings(address, "VmsClient");
      // The top site's token is read once, when this cache is built, and handed to the exchange
      // handler.
      var exchangeTokenHandler = new ExchangeTokenHandler(topSiteTokenCache.Token, settings);
      _tokenCache = new TokenCache(exchangeTokenHandler);
    }


    /// <summary>
    /// Gets the token to be used for authentication
    /// </summary>
    public string Token
    {
      get
      {
        if (_tokenCache != null)
        {
          // Each read calls RefreshToken and blocks the calling thread until it completes, then
          // returns the token's raw encoded text.
          var accessToken = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
          return accessToken.RawData;
        };
        return string.Empty;
      }
    }

    public bool IsTokenExpired()
    {
      return _tokenCache?.IsTokenExpired() ?? false;
    }

    public ITokenCache TokenCache
    {
      get { return _tokenCache; }
    }

    public string GetClaimValue(string key)
    {
      return _tokenCache?.GetClaimValue(key);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The wrapped cache is disposed only on the first call with disposing true. A call with
      // disposing false does nothing and leaves _isDisposed unset.
      if (!_isDisposed)
      {
        if (disposing)
        {
          if (_tokenCache != null)
            _tokenCache.Dispose();        
          _isDisposed = true;
        }
      }
    }

    public void Dispose()
    {
      // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
      Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }
  }
}
