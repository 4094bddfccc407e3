using System.Net;
using System.Net.Http;

namespace VideoOS.Mobile.ReverseProxy.Authorization
{
    /// <summary>
    /// Authorizes a proxied request on the service's side; a request that needs authorization is forwarded
    /// only when one of the proxy's authorizations accepts it.
    /// </summary>
    public interface IAuthorization
    {
        /// <summary>
        /// Adds the client's credentials to the forwarded request; false when the client has none.
        /// </summary>
        bool Authorize(HttpListenerRequest request, HttpRequestMessage forwarded);
    }
}
