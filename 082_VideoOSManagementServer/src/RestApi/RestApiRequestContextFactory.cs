/*
 * Creates REST API request contexts through the runtime service host; the cast throws
 * InvalidCastException if the host returns another context type.
 */
using System.Net.Http;

namespace VideoOS.Management.Server.RestApi
{
    class RestApiRequestContextFactory : IRestApiRequestContextFactory
    {
        public IRestApiRequestContext GetRequestContext(HttpRequestMessage httpRequest)
        {
            return (IRestApiRequestContext)(object)GeminiApplicationCore.RuntimeServiceHost.CreateContext(RequestContextType.UserContext, HostRequestType.RestApi, httpRequest);
        }
    }
}
