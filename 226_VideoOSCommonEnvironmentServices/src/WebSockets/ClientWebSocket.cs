/*
 * Wraps a client WebSocket. The native socket is passed to the base WebSocket and also kept here
 * for connecting, options, close status and subprotocol, which all read straight through.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public class ClientWebSocket : WebSocket, IClientWebSocket
    {
        private System.Net.WebSockets.ClientWebSocket _inner;
        private IClientWebSocketOptions _options;

        /// <summary>
        /// The options wrapper is built once and reused. Headers must be set on it before
        /// ConnectAsync, because the native options can no longer change once the connection
        /// starts.
        /// </summary>
        public IClientWebSocketOptions Options => _options ?? 
            (_options = new ClientWebSocketOptions(_inner.Options));
        public WebSocketCloseStatus? CloseStatus => _inner.CloseStatus;
        public string CloseStatusDescription => _inner.CloseStatusDescription;
        public string SubProtocol => _inner.SubProtocol;

        public ClientWebSocket()
            : this(new System.Net.WebSockets.ClientWebSocket())
        {
        }

        public ClientWebSocket(System.Net.WebSockets.ClientWebSocket webSocket) : base(webSocket)
        {
            _inner = webSocket;
        }

        public async Task ConnectAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The connect is awaited without resuming on the caller's context, and a failed
            // connect throws straight to the caller.
            await _inner.ConnectAsync(uri, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
