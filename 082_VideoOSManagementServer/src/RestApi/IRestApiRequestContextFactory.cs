/*
 * Wraps an HttpRequestMessage in an IRestApiRequestContext; the context is IDisposable, so the
 * caller disposes it.
 */
using System.Net.Http;

namespace VideoOS.Management.Server.RestApi
{
    interface IRestApiRequestContextFactory
    {
        IRestApiRequestContext GetRequestContext(HttpRequestMessage httpRequest);
    }
}
