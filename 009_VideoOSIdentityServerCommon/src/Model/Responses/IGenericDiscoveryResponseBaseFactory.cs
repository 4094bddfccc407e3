/*
 * Builds discovery responses of type T from a status code, an exception, a provider URI with its
 * HTTP content, or a reason combining earlier responses.
 */
using System;
using System.Net;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    public interface IGenericDiscoveryResponseBaseFactory<T> where T:DiscoveryResponseBase
    {
        T Create(HttpStatusCode statusCode, string reason);
        T Create(Exception exception, string reason);
        T Create(Uri identityProviderUri, string httpContent);
        T Create(string reason, T[] errorResponses);
    }
}
