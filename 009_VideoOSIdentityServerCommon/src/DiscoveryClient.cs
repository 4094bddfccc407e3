/*
 * Asks every candidate base address in parallel for a discovery document, either the OpenID
 * configuration or its external-provider variant, and returns the first response that is not an
 * error. Failures become error responses built by the supplied factory rather than exceptions, and
 * if every address fails, the factory folds those errors into one response. A per-call linked
 * cancellation source is cancelled once a result is chosen. Disposing the client disposes the
 * single HTTP client that all requests share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
    public class DiscoveryClient : IDiscoveryClient
    {
        private bool _disposed;
        private readonly IEnumerable<Uri> _uris;
        private readonly IHttpClient _client;
        /// <summary>
        /// Token of the current call's linked source; it is read when the requests start, so
        /// cancelling that source stops the requests that lost.
        /// </summary>
        private CancellationToken _linkedCancellationToken;

        public DiscoveryClient(IEnumerable<Uri> uris, HttpMessageHandler innerHandler = null)
            : this(uris, new HttpClientFactory(), innerHandler)
        {
        }

        public DiscoveryClient(IEnumerable<Uri> uris, IHttpClientFactory httpClientFactory, HttpMessageHandler innerHandler)
        {
            if (uris == null) throw new ArgumentNullException(nameof(uris));

            _uris = uris;

            var innerMessageHandler = innerHandler ?? new HttpClientHandler();
            // Throws ArgumentNullException when the factory is null or when it returns no client.
            var client = httpClientFactory?.Create(innerMessageHandler) ?? throw new ArgumentNullException(nameof(httpClientFactory));

            _client = client;
        }

        public async Task<DiscoveryResponse> GetAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var factory = new DiscoveryResponseFactory();
            return await GetAsyncInternal(".well-known/openid-configuration", factory, cancellationToken).ConfigureAwait(false);

        }

        public async Task<ExternalProviderDiscoveryResponse> GetExternalProviderAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var factory = new ExternalProviderDiscoveryResponseFactory();
            return await GetAsyncInternal(".well-known/openid-configuration/externalproviders", factory, cancellationToken).ConfigureAwait(false);
        }

        public async Task<T> GetAsyncInternal<T>(string discoveryEndpoint, IGenericDiscoveryResponseBaseFactory<T> factory, CancellationToken cancellationToken = default(CancellationToken)) where T : DiscoveryResponseBase
        {
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationToken }))
            {
                _linkedCancellationToken = cts.Token;

                // Select is lazy: no request starts until WaitForFirstCompleted copies the
                // sequence into a list, and that copy starts all of them at once.
                var responses = _uris.Select(url => ProcessUrlAsync(url, _client, discoveryEndpoint, factory, _linkedCancellationToken));
                var response = await WaitForFirstCompleted(responses, factory).ConfigureAwait(false);
                // Stops the requests still pending after the winner; they end as error responses
                // that nothing reads.
                cts.Cancel();
                // If the caller's token was cancelled, this throws even when a result was
                // obtained, because pending requests turned that cancellation into error responses
                // instead of throwing.
                cancellationToken.ThrowIfCancellationRequested();


                return response;
            }

        }

        private static async Task<T> WaitForFirstCompleted<T>(IEnumerable<Task<T>> tasks, IGenericDiscoveryResponseBaseFactory<T> factory) where T : DiscoveryResponseBase
        {
            var errorResponses = new List<T>();

            var taskList = new List<Task<T>>(tasks);

            while (taskList.Count > 0)
            {
                var firstCompleted = await Task.WhenAny(taskList).ConfigureAwait(false);
                // A failed request arrives here as an IsError response, not as an exception,
                // because ProcessUrlAsync catches everything.
                var response = await firstCompleted.ConfigureAwait(false);
                if (!response.IsError) return response;    

                errorResponses.Add(response);
                // Removing the finished task keeps WhenAny from returning it again; the loop ends
                // once every task has failed.
                taskList.Remove(firstCompleted);
            }
            // Reached when every address failed, or at once with an empty array when no addresses
            // were given.
            return factory.Create("Error resolving authorization server address", errorResponses.ToArray());
        }

        private static async Task<T> ProcessUrlAsync<T>(Uri baseAddress, IHttpClient client, string discoveryEndpoint, IGenericDiscoveryResponseBaseFactory<T> factory, CancellationToken cancellationToken) where T : DiscoveryResponseBase
        {
            var endpoint = new UriBuilder(baseAddress)
            {
                Path = Path.Combine(baseAddress.AbsolutePath, discoveryEndpoint)
            }.Uri.AbsoluteUri;
            var request = new HttpRequestMessage(HttpMethod.Get, endpoint);

            try
            {
                var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    return factory.Create(response.StatusCode, $"No authorization server found at: {endpoint}: {response.ReasonPhrase}");
                }
                return factory.Create(baseAddress, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            catch (Exception e)
            {
                // Walks to the innermost exception so the message names the root cause, such as a
                // socket error wrapped in an HttpRequestException.
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                }
                return factory.Create(e, $"No authorization server found at: {endpoint}: {e.Message}");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls with disposing false and repeat calls do nothing, so the shared client is
            // disposed at most once.
            if (!disposing || _disposed) return;

            _disposed = true;
            _client.Dispose();
        }
    }
}
