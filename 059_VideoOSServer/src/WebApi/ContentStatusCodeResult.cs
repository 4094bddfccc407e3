/*
 * Wraps a status code, a request and a body into one Web API action result; the response is built
 * only when the framework calls ExecuteAsync.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Answers with the given status code and the content as its body.
    /// </summary>
    internal sealed class ContentStatusCodeResult : IHttpActionResult
    {
        private readonly HttpStatusCode _statusCode;
        private readonly HttpRequestMessage _request;
        private readonly object _content;

        public ContentStatusCodeResult(HttpStatusCode statusCode, HttpRequestMessage request, object content)
        {
            _statusCode = statusCode;
            // The request is what creates the response, so a null one is rejected here rather than
            // failing later in ExecuteAsync.
            _request = request ?? throw new ArgumentNullException(nameof(request));
            _content = content;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // The response is built synchronously and handed back as a finished task, so the
            // cancellation token plays no part.
            return Task.FromResult(_request.CreateResponse(_statusCode, _content));
        }
    }
}
