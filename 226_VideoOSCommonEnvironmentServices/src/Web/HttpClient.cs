/*
 * Extends System.Net.Http.HttpClient so one object serves both as the platform client and as
 * IHttpClient. The explicit interface members call the inherited GetAsync and SendAsync, then wrap
 * each platform response in this namespace's HttpResponseMessage. Timeout and
 * DefaultRequestHeaders expose the inherited settings.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public sealed class HttpClient : System.Net.Http.HttpClient, IHttpClient
    {
        /// <summary>
        /// Internal, so outside this assembly a client comes from HttpClientFactory.Create or the
        /// handler constructor.
        /// </summary>
        internal HttpClient()
        {

        }

        public HttpClient(HttpMessageHandler handler) : base(handler)
        {
        }


        async Task<IHttpResponseMessage> IHttpClient.GetAsync(Uri requestUri)
        {
            // Inside an explicit implementation the simple name GetAsync binds to the inherited
            // method, not back to this one, so there is no recursion; ConfigureAwait(false) skips
            // resuming on the caller's context.
            return new HttpResponseMessage(await this.GetAsync(requestUri).ConfigureAwait(false));
        }

        async Task<IHttpResponseMessage> IHttpClient.GetAsync(Uri requestUri, CancellationToken cancellationToken)
        {
            return new HttpResponseMessage(await GetAsync(requestUri, cancellationToken).ConfigureAwait(false));
        }


        async Task<IHttpResponseMessage> IHttpClient.SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return new HttpResponseMessage(await SendAsync(request, cancellationToken).ConfigureAwait(false));
        }


        TimeSpan IHttpClient.Timeout
        {
            get
            {
                return Timeout;
            }
            set
            {
                Timeout = value;
            }
        }

        HttpRequestHeaders IHttpClient.DefaultRequestHeaders => DefaultRequestHeaders;
    }

}
