/*
 * Adapts a System.Net.WebSockets socket to IWebSocket, forwarding state, sends and closes
 * unchanged and wrapping each receive result.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    /// <summary>
    /// Wraps a framework socket as an IWebSocket; disposing the wrapper disposes the socket.
    /// </summary>
    public class WebSocket : IWebSocket
    {
        private readonly System.Net.WebSockets.WebSocket _inner;

        public WebSocket(System.Net.WebSockets.WebSocket webSocket)
        {
            // A null socket is refused at construction, so every member uses the inner socket
            // without checks.
            _inner = webSocket ?? throw new ArgumentNullException(nameof(webSocket));
        }

        public WebSocketState State => _inner.State;

        public async Task<IWebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the wrapping run without returning to the caller's
            // context. The framework result is wrapped as this namespace's WebSocketReceiveResult.
            return new WebSocketReceiveResult(await _inner.ReceiveAsync(buffer, cancellationToken).ConfigureAwait(false));
        }

        public Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken)
        {
            return _inner.SendAsync(buffer, messageType, endOfMessage, cancellationToken);
        }

        public Task CloseAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            return _inner.CloseAsync(closeStatus, statusDescription, cancellationToken);
        }

        /// <summary>
        /// Sends the close frame without waiting for the peer's, unlike CloseAsync, which completes
        /// the full close handshake.
        /// </summary>
        public Task CloseOutputAsync(WebSocketCloseStatus closeStatus, string statusDescription, CancellationToken cancellationToken)
        {
            return _inner.CloseOutputAsync(closeStatus, statusDescription, cancellationToken);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
