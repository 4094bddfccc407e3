/*
 * Every public call hands a request factory to SendCoreAsync, which resolves the absolute URI for
 * log and exception messages, adds the authorization header, sends, turns transport failures into
 * typed exceptions and reports the outcome to the connection status. ReadAsync sits on top of
 * SendCoreAsync for the calls that return a value: it reads the body, throws for a refused status
 * and deserializes the JSON. The synchronous methods block on the asynchronous ones through Wait.
 * Each instance owns one HttpClient until Dispose.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Calls a service's REST API over HTTP with JSON bodies. Every request carries the access token
    /// that the token handler puts in its authorization header; the service's connection status
    /// hears of each outcome. A call that cannot reach the service throws a
    /// <see cref="WebApiException"/>; a call that reads a body throws a <see cref="ResponseException"/>
    /// (by its status: forbidden, service unavailable with its Retry-After, expectation failed) when
    /// the status is not a success, while the calls that return the response leave the status to the
    /// caller.
    /// </summary>
    public sealed class HttpClientCommunicator : ICommunicator
    {
        /// <summary>
        /// The same 100 seconds that HttpClient uses when no timeout is set.
        /// </summary>
        private static readonly TimeSpan _defaultConnectionTimeout = TimeSpan.FromSeconds(100);

        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;
        private readonly IAccessTokenHandler _accessTokenHandler;
        private readonly IServiceConnectionStatus _serviceConnectionStatus;

        /// <summary>
        /// Defaults: no automatic decompression of answers and the 100-second timeout.
        /// </summary>
        public HttpClientCommunicator(Uri baseAddress, ILogger logger, IAccessTokenHandler accessTokenHandler, IServiceConnectionStatus serviceConnectionStatus)
            : this(baseAddress, logger, accessTokenHandler, serviceConnectionStatus, DecompressionMethods.None, _defaultConnectionTimeout)
        {
        }

        /// <summary>
        /// baseAddress, logger and accessTokenHandler are required and each throws
        /// ArgumentNullException when null; only serviceConnectionStatus may be null.
        /// </summary>
        public HttpClientCommunicator(Uri baseAddress, ILogger logger, IAccessTokenHandler accessTokenHandler, IServiceConnectionStatus serviceConnectionStatus,
            DecompressionMethods decompressionMethod, TimeSpan connectionTimeout)
        {
            if (baseAddress == null)
                throw new ArgumentNullException(nameof(baseAddress));

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _accessTokenHandler = accessTokenHandler ?? throw new ArgumentNullException(nameof(accessTokenHandler));
            // A communicator without a status (a one-off call) reports to nobody.
            _serviceConnectionStatus = serviceConnectionStatus;

            // AutomaticDecompression unpacks gzip or deflate answers before ReadAsync reads them;
            // with DecompressionMethods.None a compressed answer reaches the caller as it came.
            var handler = new HttpClientHandler { AutomaticDecompression = decompressionMethod };
            // The HttpClient takes ownership of the handler, so Dispose releases both. Timeout
            // applies to each request, and SendCoreAsync turns its expiry into a TimeoutException.
            _httpClient = new HttpClient(handler) { BaseAddress = baseAddress, Timeout = connectionTimeout };
        }

        public Task<TRet> SendAsync<TObj, TRet>(string endpoint, TObj obj)
        {
            // The asynchronous calls pass CancellationToken.None, so only the client's timeout can
            // end them early.
            return ReadAsync<TRet>(endpoint, () => new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = ToJson(obj) }, CancellationToken.None);
        }

        public Task<HttpResponseMessage> SendAsync<TObj>(string endpoint, TObj obj)
        {
            // The response is returned undisposed and unchecked; the caller owns it and must look
            // at its status.
            return SendCoreAsync(() => new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = ToJson(obj) }, CancellationToken.None);
        }

        public Task<TRet> SendAsync<TRet>(string endpoint)
        {
            return ReadAsync<TRet>(endpoint, () => new HttpRequestMessage(HttpMethod.Post, endpoint), CancellationToken.None);
        }

        public Task<HttpResponseMessage> SendAsync(string endpoint)
        {
            return SendCoreAsync(() => new HttpRequestMessage(HttpMethod.Post, endpoint), CancellationToken.None);
        }

        public Task<HttpResponseMessage> SendRawAsync(string endpoint, HttpContent message)
        {
            // The caller's content is posted as given, without JSON serialization, and keeps the
            // caller's Content-Type.
            return SendCoreAsync(() => new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = message }, CancellationToken.None);
        }

        public Task<TObj> ReceiveAsync<TObj>(string endpoint)
        {
            return ReadAsync<TObj>(endpoint, () => new HttpRequestMessage(HttpMethod.Get, endpoint), CancellationToken.None);
        }

        public Task<HttpResponseMessage> PatchAsync<TObj>(string endpoint, TObj obj)
        {
            // PATCH is built from the verb's name.
            return SendCoreAsync(() => new HttpRequestMessage(new HttpMethod("PATCH"), endpoint) { Content = ToJson(obj) }, CancellationToken.None);
        }

        public Task<HttpResponseMessage> PatchAsync(string endpoint)
        {
            return SendCoreAsync(() => new HttpRequestMessage(new HttpMethod("PATCH"), endpoint), CancellationToken.None);
        }

        /// <summary>
        /// With a token, a cancellation by the caller comes out as TaskCanceledException, not
        /// TimeoutException, because SendCoreAsync's timeout filter skips cancelled tokens.
        /// </summary>
        public TRet Send<TObj, TRet>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Wait(ReadAsync<TRet>(endpoint, () => new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = ToJson(obj) }, cancellationToken));
        }

        public HttpResponseMessage Send<TObj>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Wait(SendCoreAsync(() => new HttpRequestMessage(HttpMethod.Post, endpoint) { Content = ToJson(obj) }, cancellationToken));
        }

        public TRet Send<TRet>(string endpoint, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Wait(ReadAsync<TRet>(endpoint, () => new HttpRequestMessage(HttpMethod.Post, endpoint), cancellationToken));
        }

        public HttpResponseMessage Send(string endpoint, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Wait(SendCoreAsync(() => new HttpRequestMessage(HttpMethod.Post, endpoint), cancellationToken));
        }

        /// <summary>
        /// Receive and the Patch calls take no token and depend on the timeout alone.
        /// </summary>
        public TObj Receive<TObj>(string endpoint)
        {
            return Wait(ReceiveAsync<TObj>(endpoint));
        }

        public HttpResponseMessage Patch<TObj>(string endpoint, TObj obj)
        {
            return Wait(PatchAsync(endpoint, obj));
        }

        public HttpResponseMessage Patch(string endpoint)
        {
            return Wait(PatchAsync(endpoint));
        }

        public void Dispose()
        {
            // Disposes the client and its handler; any call after this fails in HttpClient.
            _httpClient.Dispose();
        }

        private static HttpContent ToJson<TObj>(TObj obj)
        {
            // Serialized with Newtonsoft's default settings; a null obj becomes the JSON text
            // null.
            return new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// The synchronous calls wait on the asynchronous ones without the caller's context and
        /// throw their exception itself rather than an AggregateException.
        /// </summary>
        private static T Wait<T>(Task<T> task)
        {
            return Task.Run(() => task).GetAwaiter().GetResult();
        }

        private async Task<TRet> ReadAsync<TRet>(string endpoint, Func<HttpRequestMessage> createRequest, CancellationToken cancellationToken)
        {
            // The response is disposed when this block ends, so only the deserialized value leaves
            // ReadAsync.
            using (HttpResponseMessage response = await SendCoreAsync(createRequest, cancellationToken).ConfigureAwait(false))
            {
                // Uses the URI the response answered, falling back to the relative endpoint when
                // the response carries no request message.
                string requestUri = response.RequestMessage?.RequestUri?.ToString() ?? endpoint;
                // The body is read before the status check so that a refused call's body can go
                // into the exception.
                string body = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw WebApiExceptionHelper.CreateResponseException(requestUri, response.StatusCode, ParseContent(body), RetryAfterInSeconds(response));
                }

                // An empty body, such as a 204 answer, yields default(TRet): null for a class, 0
                // for an int.
                if (string.IsNullOrEmpty(body))
                {
                    return default(TRet);
                }

                // Malformed JSON throws Newtonsoft's own exception, unwrapped.
                return JsonConvert.DeserializeObject<TRet>(body);
            }
        }

        /// <summary>
        /// The body of a refused call as JSON, or null when it is empty or no JSON.
        /// </summary>
        private static Newtonsoft.Json.Linq.JToken ParseContent(string body)
        {
            // A whitespace-only body gives null without trying to parse.
            if (string.IsNullOrWhiteSpace(body))
                return null;
            try
            {
                // Any JSON value is accepted, so a plain string body like "\"busy\"" becomes a
                // JValue.
                return Newtonsoft.Json.Linq.JToken.Parse(body);
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        /// <summary>
        /// The Retry-After header in seconds (as a delay or a date), or 0 when there is none.
        /// </summary>
        private static int RetryAfterInSeconds(HttpResponseMessage response)
        {
            var retryAfter = response.Headers.RetryAfter;
            // "Retry-After: 120" gives 120; fractions of a second are cut off by the cast.
            if (retryAfter?.Delta != null)
                return (int)retryAfter.Delta.Value.TotalSeconds;
            if (retryAfter?.Date != null)
                return Math.Max(0, (int)(retryAfter.Date.Value - DateTimeOffset.UtcNow).TotalSeconds);
            return 0;
        }

        private async Task<HttpResponseMessage> SendCoreAsync(Func<HttpRequestMessage> createRequest, CancellationToken cancellationToken)
        {
            HttpRequestMessage request = createRequest();
            string requestUri = new Uri(_httpClient.BaseAddress, request.RequestUri).ToString();

            // The header is filled for every request before sending, so a token renewed by
            // RestartAsync is picked up on the next call.
            await _accessTokenHandler.PopulateAuthorizationHeaderAsync(request).ConfigureAwait(false);

            HttpResponseMessage response;
            try
            {
                // A cancellation by the caller's own token fails the when filter and passes
                // through without any status report.
                response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            catch (TaskCanceledException ex) when (!cancellationToken.IsCancellationRequested)
            {
                // HttpClient cancels a request that outlives its timeout.
                _serviceConnectionStatus?.CheckTimeout();
                // The connection status hears of a timeout before the TimeoutException is thrown.
                _logger.LogWarning("Request to {RequestUri} timed out.", requestUri);
                throw new TimeoutException(requestUri, ex);
            }
            catch (HttpRequestException ex)
            {
                // A certificate trust failure is checked first and reported as InvalidCertificate
                // rather than as a communication error.
                if (ex.InnerException is WebException webException && webException.Status == WebExceptionStatus.TrustFailure)
                {
                    _serviceConnectionStatus?.InvalidCertificate();
                    _logger.LogWarning("Request to {RequestUri} failed, the certificate is not trusted: {Message}", requestUri, ex.Message);
                    throw new TrustFailureException(requestUri, ex);
                }

                _serviceConnectionStatus?.CommunicationError();
                _logger.LogWarning("Request to {RequestUri} failed: {Message}", requestUri, ex.Message);
                // SendFailure and every other transport error both report CommunicationError; only
                // the exception type tells them apart.
                if (ex.InnerException is WebException sendException && sendException.Status == WebExceptionStatus.SendFailure)
                {
                    throw new SendFailureException(requestUri, ex);
                }
                throw new CommunicationException(requestUri, ex);
            }

            // The status code only feeds the connection status here; every response is returned,
            // and refused ones throw later in ReadAsync or stay with the caller.
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    // The token is refreshed for the next call.
                    _serviceConnectionStatus?.AuthenticationError();
                    // The current response still comes back with 401; RestartAsync is awaited
                    // before it is returned.
                    await _accessTokenHandler.RestartAsync().ConfigureAwait(false);
                    break;
                case HttpStatusCode.NotFound:
                    _serviceConnectionStatus?.EndpointNotFound();
                    break;
                default:
                    // Any other code, 500 included, counts as confirmed communication because the
                    // service answered.
                    _serviceConnectionStatus?.CommunicationConfirmed();
                    break;
            }

            return response;
        }
    }
}
