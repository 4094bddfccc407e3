/*
 * Adds the bearer token of the client's session to a request before it is forwarded. When the
 * token provider returns null or an empty string, Authorize refuses and leaves the forwarded
 * headers untouched.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace VideoOS.Mobile.ReverseProxy.Authorization
{
    /// <summary>
    /// Forwards the request with the VMS bearer token of the client's session.
    /// </summary>
    public class OAuthAuthorization : IAuthorization
    {
        private readonly ITokenProvider _tokenProvider;

        public OAuthAuthorization(ITokenProvider tokenProvider)
        {
            _tokenProvider = tokenProvider;
        }

        public bool Authorize(HttpListenerRequest request, HttpRequestMessage forwarded)
        {
            var token = _tokenProvider.GetToken(request);
            if (string.IsNullOrEmpty(token))
                return false;
            // Any Authorization header already on the forwarded message is replaced.
            forwarded.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return true;
        }
    }
}
