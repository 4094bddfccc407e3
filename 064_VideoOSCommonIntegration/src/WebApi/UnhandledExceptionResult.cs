/*
 * Wraps an already built HttpResponseMessage as a Web API action result, which
 * GlobalExceptionHandler uses to answer unhandled exceptions with status 500. ExecuteAsync hands
 * back the stored message, and Dispose releases it once.
 */
namespace VideoOS.Common.Integration.WebApi
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;

    /// <summary>
    /// Utility class which serves as a wrapper around <see cref="HttpResponseMessage"/>.
    /// </summary>
    public class UnhandledExceptionResult : IHttpActionResult, IDisposable
    {
        /// <summary>
        /// Disposed along with this result, so the message is only usable until Dispose runs.
        /// </summary>
        private HttpResponseMessage _httpResponseMessage;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the<see cref="UnhandledExceptionResult"/>.
        /// </summary>
        /// <param name="httpResponseMessage"></param>
        public UnhandledExceptionResult(HttpResponseMessage httpResponseMessage)
        {
            _httpResponseMessage = httpResponseMessage;
        }

        /// <inheritdoc />
        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // Returns the same stored message as an already completed task, ignoring the
            // cancellation token; a null message from the constructor gives a null result.
            return Task.FromResult(_httpResponseMessage);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (_httpResponseMessage != null)
                    {
                        _httpResponseMessage.Dispose();
                    }

                    this._disposed = true;
                }
            }
        }
    }
}
