/*
 * An HTTP client behind an interface: GET or any request with optional cancellation, a settable
 * timeout and default request headers. Each response comes back as a disposable
 * IHttpResponseMessage.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpClient : IDisposable
    {
        TimeSpan Timeout { get; set; }

        Task<IHttpResponseMessage> GetAsync(Uri requestUri);

        Task<IHttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken);

        HttpRequestHeaders DefaultRequestHeaders { get; }
        Task<IHttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken);
    }
}
