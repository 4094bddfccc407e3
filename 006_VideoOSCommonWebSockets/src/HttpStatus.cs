/*
 * Value type for the HTTP answer to a WebSocket upgrade request: status code, reason text and
 * extra response headers. WebSocketConnectionHandlerBase.ValidateConnectionAsync calls IsSuccess
 * on it to decide whether a connection goes ahead.
 */
using System.Collections.Specialized;
using System.Net;

namespace VideoOS.Common.WebSockets
{
    public struct HttpStatus
    {
        /// <summary>
        /// Private, so in this struct only the UpgradeRequired preset supplies its own headers; the
        /// public constructor always passes an empty collection. A default(HttpStatus) has null
        /// Headers.
        /// </summary>
        private HttpStatus(HttpStatusCode statusCode, string statusDescription, NameValueCollection headers)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            Headers = headers;
        }

        public HttpStatus(HttpStatusCode statusCode, string statusDescription) : this(statusCode, statusDescription, new NameValueCollection())
        {
        }

        public HttpStatusCode StatusCode { get; }

        public string StatusDescription { get; }

        public NameValueCollection Headers { get; }

        /// <summary>
        /// Treats 100 through 399 inclusive as success, so 101 and redirects such as 302 pass while
        /// 400 and 500 fail.
        /// </summary>
        public bool IsSuccess()
        {
            var status = (int)StatusCode;
            return status >= 100 && status <= 399;
        }

        public static readonly HttpStatus Success = new HttpStatus(HttpStatusCode.OK, string.Empty);

        /// <summary>
        /// A 426 response that sends the Connection and Upgrade headers and names WebSocket
        /// protocol version 13 in Sec-WebSocket-Version.
        /// </summary>
        public static HttpStatus UpgradeRequired = new HttpStatus(
            HttpStatusCode.UpgradeRequired,
            string.Empty,
            new NameValueCollection
            {
                {"Connection", "Upgrade"},
                {"Upgrade", "websocket"},
                {"Sec-WebSocket-Version", "13"}
            });
    }
}
