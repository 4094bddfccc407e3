/*
 * Builds a 503 response for a Web API action from a request, a delay in whole seconds and an
 * optional body, and defers the work until the framework calls ExecuteAsync.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Answers 503 (Service Unavailable) with a Retry-After header, so that the recorder calls
    /// again after that many seconds, and with an optional body.
    /// </summary>
    internal sealed class ServiceUnavailableStatusCodeResult : IHttpActionResult
    {
        private readonly int _retryAfterSeconds;
        private readonly HttpRequestMessage _request;
        private readonly object _content;

        /// <summary>
        /// Chains with a null body, which ExecuteAsync turns into a response without content.
        /// </summary>
        public ServiceUnavailableStatusCodeResult(int retryAfterSeconds, HttpRequestMessage request)
            : this(retryAfterSeconds, request, null)
        {
        }

        public ServiceUnavailableStatusCodeResult(int retryAfterSeconds, HttpRequestMessage request, object content)
        {
            _retryAfterSeconds = retryAfterSeconds;
            _request = request ?? throw new ArgumentNullException(nameof(request));
            _content = content;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // A null body takes the overload without a value, so the response gets no content; any
            // other body is written through the request's content negotiation.
            HttpResponseMessage response = _content == null
                ? _request.CreateResponse(HttpStatusCode.ServiceUnavailable)
                : _request.CreateResponse(HttpStatusCode.ServiceUnavailable, _content);
            // The header is set after either branch, so both carry it; for example, 30 gives a
            // Retry-After delta of 30 seconds.
            response.Headers.RetryAfter = new RetryConditionHeaderValue(TimeSpan.FromSeconds(_retryAfterSeconds));
            return Task.FromResult(response);
        }
    }
}
