/*
 * Adds a bearer JWT taken from a token cache to outgoing HTTP requests, and converts the cache's
 * identity-server failures into the web API's access-token or response exceptions.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using VideoOS.Common.Integration.WebApi;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Recorder
{
    /// <inheritdoc />
    internal sealed class RecorderAccessTokenHandler : IAccessTokenHandler
    {
        private readonly ITokenCache _tokenCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderAccessTokenHandler"/> class.
        /// </summary>
        /// <param name="tokenCache">The token cache.</param>
        /// <exception cref="System.ArgumentNullException">tokenCache</exception>
        public RecorderAccessTokenHandler(ITokenCache tokenCache)
        {
            if (tokenCache == null)
                throw new ArgumentNullException(nameof(tokenCache));

            _tokenCache = tokenCache;
        }

        /// <inheritdoc />
        public async Task PopulateAuthorizationHeaderAsync(System.Net.Http.HttpRequestMessage httpRequestMessage)
        {
            if (httpRequestMessage == null)
                throw new ArgumentNullException(nameof(httpRequestMessage));

            try
            {
                // RefreshToken is awaited on every request, so each request carries the token the
                // cache returns at that moment; RawData is the encoded JWT string.
                JwtSecurityToken jwtSecurityToken = await _tokenCache.RefreshToken().ConfigureAwait(false);
                httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwtSecurityToken.RawData);
            }
            catch (UnauthorizedException ex)
            {
                throw new AccessTokenException(ex.Message, ex);
            }
            catch (IdpException ex)
            {
                // IdP failures keep their status code and become a response exception tagged with
                // the request URI, which may be null.
                throw WebApiExceptionHelper.CreateResponseException(httpRequestMessage.RequestUri?.ToString(), ex.StatusCode, ex);
            }
            catch (IdentityServerTokenException ex)
            {
                throw new AccessTokenException(ex.Message, ex);
            }
        }

        /// <inheritdoc />
        public async Task RestartAsync()
        {
            // Stop and then Start restarts the cache; both are awaited, so the start never
            // overlaps the stop.
            await _tokenCache.Stop();
            await _tokenCache.Start();
        }
    }
}
