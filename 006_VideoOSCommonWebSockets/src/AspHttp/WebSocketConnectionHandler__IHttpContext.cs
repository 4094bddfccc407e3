/*
 * Adapts ASP.NET Core's HttpContext, request and response to small interfaces that the connection
 * handler works against. The request and response wrappers are created on first access and cached,
 * and each property reads or writes the framework object directly. AcceptWebSocketAsync completes
 * the upgrade and wraps the framework socket in the library's WebSocket type. WriteBody encodes a
 * string as UTF-8 and blocks until the bytes are written to the response body.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;
using Microsoft.AspNetCore.Http;

namespace VideoOS.Common.WebSockets.AspHttp
{
    public class HttpContext : IHttpContext
    {
        private Microsoft.AspNetCore.Http.HttpContext _context;
        private IHttpRequest _request;
        private IHttpResponse _response;

        public HttpContext(Microsoft.AspNetCore.Http.HttpContext responseMessage)
        {
            _context = responseMessage;
        }

        /// <summary>
        /// The wrapper is built on the first read and reused afterwards, so every later read
        /// returns the same instance.
        /// </summary>
        public IHttpRequest Request => _request ?? (_request = new HttpRequest(_context.Request));

        public IHttpResponse Response => _response ?? (_response = new HttpResponse(_context.Response));

        public async Task<IWebSocket> AcceptWebSocketAsync(string subProtocol)
        {
            System.Net.WebSockets.WebSocket webSocket = null;
            // A null or empty sub-protocol accepts the upgrade without naming one. Any other value
            // is passed on so the handshake reply carries it.
            if (string.IsNullOrEmpty(subProtocol))
            {
                webSocket = await _context.WebSockets.AcceptWebSocketAsync().ConfigureAwait(false);
            }
            else
            {
                webSocket = await _context.WebSockets.AcceptWebSocketAsync(subProtocol).ConfigureAwait(false);
                return new WebSocket(webSocket);
            }

            return new WebSocket(webSocket);
        }
    }

    public interface IHttpContext
    {
        IHttpRequest Request { get; }
        IHttpResponse Response { get; }
        Task<IWebSocket> AcceptWebSocketAsync(string subProtocol);
    }

    public class HttpRequest : IHttpRequest
    {
        private Microsoft.AspNetCore.Http.HttpRequest _request;

        public HttpRequest(Microsoft.AspNetCore.Http.HttpRequest request)
        {
            _request = request;
        }

        /// <summary>
        /// Returns the framework's own header collection, so changes made through it affect the
        /// live request.
        /// </summary>
        public IHeaderDictionary Headers => _request.Headers;
    }

    public interface IHttpRequest
    {
        IHeaderDictionary Headers { get; }
    }

    public class HttpResponse : IHttpResponse
    {
        private Microsoft.AspNetCore.Http.HttpResponse _response;

        public HttpResponse(Microsoft.AspNetCore.Http.HttpResponse response)
        {
            _response = response;
        }

        public IHeaderDictionary Headers => _response.Headers;
        /// <summary>
        /// Status code and body pass straight through to the framework response, so whatever is set
        /// here is what the client receives.
        /// </summary>
        public int StatusCode { get => _response.StatusCode; set => _response.StatusCode = value; }
        public System.IO.Stream Body { get => _response.Body; set => _response.Body = value; }
    }

    public interface IHttpResponse
    {
        IHeaderDictionary Headers { get; }
        int StatusCode { get; set; }
        System.IO.Stream Body { get; set; }
    }

    public static class HttpResponseExtensions
    {
        public static void WriteBody(this IHttpResponse httpResponse, string bodyString)
        {
            // Writes the UTF-8 bytes of the string to the current body stream, which may be the
            // framework's own response stream, so they are sent to the client.
            var bytes = Encoding.UTF8.GetBytes(bodyString);
            // A null body is skipped silently. Otherwise the call waits on the asynchronous write,
            // so the bytes have been handed to the stream when the method returns.
            httpResponse.Body?.WriteAsync(bytes, 0, bytes.Length).GetAwaiter().GetResult();
        }
    }
}
