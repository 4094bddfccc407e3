using System;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.EnvironmentServices.WebSockets;
using HttpResponseMessage = System.Net.Http.HttpResponseMessage;
using ClientWebSocket = System.Net.WebSockets.ClientWebSocket;
using ClientWebSocketOptions = System.Net.WebSockets.ClientWebSocketOptions;

namespace VideoOS.Common.WebSockets
{
    /// <summary>
    /// Wrapper for the <see cref="ClientWebSocketOptions"/> as the .NET standard type can not be overridden
    /// and we need the SetRequestHeader method to be used in a shim situation.
    /// </summary>
    internal class ClientWebSocketOptionsWrapper : IClientWebSocketOptions
    {
        private readonly ClientWebSocketOptions _inner;

        public ClientWebSocketOptionsWrapper(ClientWebSocketOptions options)
        {
            _inner = options;
        }

        /// <summary>
        /// This method can be used by an application to add a custom HTTP request header (in the WebSocket handshake) other than a request
        /// header defined in the WebSocket protocol or extensions i.e. it is not recommended to add headers
        /// such as Host, Upgrade, Connection, Sec-WebSocket-Key, Sec-WebSocket-Version, Sec-WebSocket-Protocol,
        /// Sec-WebSocket-Extensions.
        /// </summary>
        /// <remarks>
        /// Some web servers require the <cide>Origin</cide> header to be added to perform the WebSocket handshake. E.g. <cide>wscat.exe</cide> needs the
        /// <cide>Origin</cide> header.
        /// </remarks>
        /// <param name="headerName">The header name.</param>
        /// <param name="headerValue">The header value.</param>
        /// <exception cref="ArgumentNullException">The header name is null, empty string or a string consisting of only whitespaces. -or-
        /// the header value is null.</exception>
        /// <exception cref="ArgumentException">The header name or value is invalid per RFC specification or an attempt is made to set an unsupported header WebSocket header (e.g. host) using this method.</exception>
        /// <exception cref="InvalidOperationException">An attempt is made to set a request header after the web socket is already connected.</exception>
        public void SetRequestHeader(string headerName, string headerValue)
        {
            _inner.SetRequestHeader(headerName, headerValue);
        }
    }

    /// <summary>
    /// Wraps a ClientWebSocket so that, after a connection attempt, the server's handshake response
    /// and any WebSocketException stay available for diagnosis instead of being lost with the
    /// failed connect.
    /// </summary>
    public class ClientWebSocketWithConnectionResponse : IClientWebSocketWithConnectionResponse
    {
        private ClientWebSocket _inner;
        private HttpMessageInvokerWrapper _invoker;
        private IClientWebSocketOptions _options;

        /// <summary>
        /// Gets the WebSocket options for the ClientWebSocket.
        /// </summary>
        public IClientWebSocketOptions Options => _options ??= new ClientWebSocketOptionsWrapper(_inner.Options);

        /// <summary>
        /// Gets WebSocket state of the ClientWebSocket.
        /// </summary>
        public WebSocketState State => _inner.State;

        /// <summary>
        /// Holds the WebSocketException from the last ConnectAsync, which is caught rather than
        /// rethrown; stays null when the connect succeeded.
        /// </summary>
        public WebSocketException Exception { get; private set; }

        /// <summary>
        /// Gets the WebSocket close status for the ClientWebSocket.
        /// The initial value is null.
        /// </summary>
        public WebSocketCloseStatus? CloseStatus => _inner.CloseStatus;

        /// <summary>
        /// Gets a description of the reason why a ClientWebSocket is closing.
        /// </summary>
        public string CloseStatusDescription => _inner.CloseStatusDescription;

        /// <summary>
        /// Gets the supported WebSocket sub-protocol for a ClientWebSocket.
        /// The initial value is null if the server did not agree to use a sub-protocol. (Either SUT or VMS does not support it)
        /// </summary>
        public string SubProtocol => _inner.SubProtocol;

        /// <summary>
        /// Get the HTTP response from the server from the WebSocket connection attempt. This shows which may be
        /// required to understand the server's response to the connection attempt. Can be null until the connection
        /// attempt is made.
        /// </summary>
        public IHttpResponseMessage ConnectionResponse { get; private set; }

        public ClientWebSocketWithConnectionResponse() : this(new ClientWebSocket())
        {
        }

        /// <summary>
        /// Takes ownership of the socket: Dispose disposes it together with the private invoker and
        /// its captured response.
        /// </summary>
        public ClientWebSocketWithConnectionResponse(ClientWebSocket webSocket)
        {
            _inner = webSocket;
            // Create an invoker to be able to use the HttpMessageInvoker-based ConnectAsync method to be able to capture the HTTP response.
            var handler = new SocketsHttpHandler();
            // Each instance owns its own handler and invoker, so the captured ConnectionResponse
            // belongs to this socket only.
            _invoker = new HttpMessageInvokerWrapper(handler);
        }

        /// <summary>
        /// Connects to a WebSocket server as an asynchronous operation.
        /// </summary>
        /// <param name="uri">The URI of the WebSocket server to connect to.</param>
        /// <param name="cancellationToken">The cancellation token. Must be <cide>CancellationToken.None</cide> because SendAsync and ReceiveAsync calls on the same <cide>WebSocket</cide> instance cannot be canceled.</param>
        public async Task ConnectAsync(Uri uri, CancellationToken cancellationToken)
        {
            try
            {
                // Passing the invoker routes the upgrade request through
                // HttpMessageInvokerWrapper, which is what lets the response be captured.
                await _inner.ConnectAsync(uri, _invoker, cancellationToken).ConfigureAwait(false);
            }
            catch (WebSocketException wse)
            {
                // Only WebSocketException is swallowed; cancellation and other exceptions still
                // propagate, in which case ConnectionResponse is not updated.
                Exception = wse;
            }
            // Runs after both success and a caught failure, so a rejected handshake (for example a
            // 401 or 404) leaves its status, headers and body here; stays null if no response was
            // received.
            ConnectionResponse = _invoker.ConnectionResponse;
        }

        /// <summary>
        /// Receives data from the WebSocket as an asynchronous operation.
        /// </summary>
        /// <param name="buffer">The buffer to copy data into.</param>
        /// <param name="cancellationToken">The cancellation token. Must be <cide>CancellationToken.None</cide> because SendAsync and ReceiveAsync calls on the same <cide>WebSocket</cide> instance cannot be canceled.</param>
        /// <returns>Task that will complete when the WebSocket connection has received the requested data.</returns>
        public async Task<IWebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken)
        {
            return new VideoOS.Common.EnvironmentServices.WebSockets.WebSocketReceiveResult(await _inner.ReceiveAsync(buffer, cancellationToken).ConfigureAwait(false));
        }

        public Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken)
        {
            return _inner.SendAsync(buffer, messageType, endOfMessage, cancellationToken);
        }

        public Task CloseAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            return _inner.CloseAsync(closeStatus, statusDescription, cancellationToken);
        }

        public Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            return _inner.CloseOutputAsync(closeStatus, statusDescription, cancellationToken);
        }

        /// <summary>
        /// Disposes the managed members even when called from the finalizer with disposing false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _inner.Dispose();
            _invoker.Dispose();
            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        // Override the destructor to ensure resources are released
        ~ClientWebSocketWithConnectionResponse()
        {
            // Call Dispose(false)
            Dispose(false);
        }

        // Wrapper class around the HttpMessageInvoker, that captures the HttpResponseMessage before releasing it back to the client creating the shim request
        private class HttpMessageInvokerWrapper : HttpMessageInvoker
        {
            /// <summary>
            /// Get the latest response message, or null if no response has been received yet
            /// </summary>
            public virtual IHttpResponseMessage ConnectionResponse { get; private set; } = null;

            public HttpMessageInvokerWrapper(HttpMessageHandler handler) : base(handler) { }

            /// <summary>
            /// The synchronous path blocks on the capture task with .Result.
            /// </summary>
            public override HttpResponseMessage Send(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                return CaptureResponse(base.Send(request, cancellationToken)).Result;
            }

            public override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // The caller gets the original response back, so the upgraded connection keeps its
                // stream; only the copy is exposed.
                return await CaptureResponse(response);
            }

            /// <summary>
            /// Builds a detached copy so the response can be inspected after the socket has taken
            /// over the original or has been disposed.
            /// </summary>
            private async Task<HttpResponseMessage> CaptureResponse(HttpResponseMessage response)
            {
                var clone = new HttpResponseMessage(response.StatusCode);

                var ms = new System.IO.MemoryStream();

                // A 101 response carries the upgraded connection stream, so its content must not
                // be read; copying it would consume or block on the socket's data. For other
                // statuses the body is buffered in memory and can be read again.
                if (response.Content != null && response.StatusCode != System.Net.HttpStatusCode.SwitchingProtocols)
                {
                    await response.Content.CopyToAsync(ms).ConfigureAwait(false);
                    ms.Position = 0;
                    clone.Content = new StreamContent(ms);

                    foreach (var header in response.Content.Headers)
                    {
                        clone.Content.Headers.Add(header.Key, header.Value);
                    }
                }

                clone.Version = response.Version;
                clone.ReasonPhrase = response.ReasonPhrase;
                // The copy shares the request object with the original rather than duplicating it.
                clone.RequestMessage = response.RequestMessage;

                // Copy headers, including TrailingHeaders.
                foreach (var header in response.TrailingHeaders)
                {
                    // TryAddWithoutValidation keeps header values exactly as the server sent them
                    // and does not throw on malformed ones.
                    clone.TrailingHeaders.TryAddWithoutValidation(header.Key, header.Value);
                }
                foreach (var header in response.Headers)
                {
                    clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }

                // Overwritten on every send, so it holds the latest response only.
                ConnectionResponse = new VideoOS.Common.EnvironmentServices.Web.HttpResponseMessage(clone);
                return response;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    ConnectionResponse?.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
