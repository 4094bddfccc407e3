/*
 * Supplies bearer tokens for outgoing recorder requests from an ITokenCache that it owns.
 * PopulateAuthorizationHeaderAsync asks the cache to refresh, writes the token's raw data as a
 * Bearer Authorization header, and maps identity-provider failures to AccessTokenException or a
 * Web API response exception. RestartAsync stops and then starts the cache, and Dispose releases
 * it.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading.Tasks;
using VideoOS.Common.Integration.WebApi;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Server.Communication;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Implements <see cref="IAccessTokenHandler"/>
    /// </summary>
    internal sealed class ServerAccessTokenHandler : IAccessTokenHandler, IDisposable
    {
        /// <summary>
        /// Disposed together with this handler, so the cache cannot be used after the handler is
        /// disposed.
        /// </summary>
        private readonly ITokenCache _tokenCache;
        private bool disposed;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public ServerAccessTokenHandler(ITokenCache serverTokenCache)
        {
            if (serverTokenCache == null) throw new ArgumentNullException(nameof(serverTokenCache));
            _tokenCache = serverTokenCache;
        }

        /// <summary>
        /// Populate authorization header with the added header
        /// </summary>
        /// <param name="httpRequestMessage"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public async Task PopulateAuthorizationHeaderAsync(HttpRequestMessage httpRequestMessage)
        {
            if (httpRequestMessage == null) throw new ArgumentNullException(nameof(httpRequestMessage));
            try
            {
                // RefreshToken is awaited on every call, so each request gets whatever token the
                // cache returns at that moment. ConfigureAwait(false) keeps the continuation off
                // the caller's context.
                var token = await _tokenCache.RefreshToken().ConfigureAwait(false);
                httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.RawData);
            }
            catch (IdpException ex)
            {
                // A 400 from the identity provider becomes an AccessTokenException. Any other
                // status, such as 401, is cast to HttpStatusCode and wrapped by
                // WebApiExceptionHelper together with the request URI, which may be null.
                if (ex.StatusCode == 400)
                {
                    throw new AccessTokenException(ex.Message, ex);
                }
                throw WebApiExceptionHelper.CreateResponseException(httpRequestMessage.RequestUri?.ToString(), (System.Net.HttpStatusCode)ex.StatusCode, ex);
            }
            catch (IdentityServerTokenException e)
            {
                throw new AccessTokenException(e.Message, e);
            }
        }

        /// <summary>
        /// Restarting the token cache which triggers a new fetching of the token
        /// </summary>
        /// <returns></returns>
        public async Task RestartAsync()
        {
            // Stop is awaited before Start so that the cache starts again from a stopped state.
            await _tokenCache.Stop();
            await _tokenCache.Start();
        }

        private void Dispose(bool disposing)
        {
            // Guards against releasing the cache more than once.
            if (!disposed)
            {
                if (disposing)
                {
                    _tokenCache?.Dispose();
                }

                disposed = true;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
