using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Communication.Rest.Client
{
    /// <summary>
    /// Base class for all identity token-based REST Api clients
    /// </summary>
    public abstract partial class ClientWithBearerTokenBase : IClientWithBearerToken
    {
        /// <summary>
        /// Authorization token for Events REST API
        /// </summary>
        public string BearerToken { get; set; }

        /// <summary>
        /// Provider for fetching up-to-date bearer token
        /// </summary>
        public Func<string> BearerTokenProvider { get; set; }

        /// <summary>
        /// Create a <see cref="HttpRequestMessage"/> with the <see cref="BearerToken"/> added as an authorization header.
        /// When a <see cref="BearerTokenProvider"/> is set, the token is refreshed from it first.
        ///
        /// Callers may set the method, add additional headers and set the request content if applicable.
        /// </summary>
        protected Task<HttpRequestMessage> CreateHttpRequestMessageAsync(CancellationToken cancellationToken)
        {
            // The provider is read on every request, so a token refreshed by the login cache is
            // picked up without rebuilding the client.
            if (BearerTokenProvider != null)
            {
                // Writes the shared BearerToken property, so concurrent requests on one client can
                // overwrite each other's value.
                BearerToken = BearerTokenProvider();
            }
            var req = new HttpRequestMessage
            {
                Headers = { Authorization = new AuthenticationHeaderValue("Bearer", BearerToken) }
            };
            return Task.FromResult(req);
        }

        /// <summary>
        /// Default convenience overload of <see cref="WithRetryAsync{T,TApiException}(Func{Task{T}},int,int,Func{TApiException,int})"/>.
        /// </summary>
        public static async Task<T> WithRetryAsync<T, TApiException>(Func<Task<T>> call, Func<TApiException, int> exceptionToStatusCode) where TApiException : Exception
        {
            // Defaults: 3 retries, 500 ms apart, passed on to the full overload.
            var retryRetryCount = 3;
            var retryPeriodMs = 500;
            return await WithRetryAsync(call, retryRetryCount, retryPeriodMs, exceptionToStatusCode).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the call, and runs it again, up to retryCount more times and retryPeriodMs apart,
        /// while it fails with 401 Unauthorized: the bearer token has expired, and the next request
        /// takes a fresh one from <see cref="BearerTokenProvider"/>. Other failures are thrown at once.
        /// </summary>
        public static async Task<T> WithRetryAsync<T, TApiException>(Func<Task<T>> call, int retryCount, int retryPeriodMs, Func<TApiException, int> exceptionToStatusCode) where TApiException : Exception
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return await call().ConfigureAwait(false);
                }
                catch (TApiException e) when (attempt < retryCount && exceptionToStatusCode(e) == (int)System.Net.HttpStatusCode.Unauthorized)
                {
                }
                await Task.Delay(retryPeriodMs).ConfigureAwait(false);
            }
        }
    }
}
