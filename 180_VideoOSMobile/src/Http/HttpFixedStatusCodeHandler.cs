/*
 * Answers every request with the status given at construction, without reading from or writing to
 * the context.
 */
using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// Returns a fixed error code 
    /// </summary>
    public class HttpFixedStatusCodeHandler
    {
        /// <summary>
        /// The OK initializer is always overwritten by the only constructor.
        /// </summary>
        private readonly HttpStatuses _statusCode = HttpStatuses.OK;

        public HttpFixedStatusCodeHandler(HttpStatuses status)
        {
            _statusCode = status;
        }

        public HttpStatuses Process(HttpListenerContext context)
        {
            return _statusCode;
        }
    }
}
