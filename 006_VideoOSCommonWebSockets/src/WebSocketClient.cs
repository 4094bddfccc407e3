/*
 * Client side of a WebSocket connection: it connects the injected client socket and then relies on
 * WebSocketConnection for the read loop, sending and closing. Once RunAsync or DisconnectAsync has
 * finished, it records why the socket closed in CloseStatus, which stays null until then.
 * SendAsync is the base class's write path unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketClient<TIncoming, TOutgoing> : WebSocketConnection<TIncoming, TOutgoing>, IWebSocketClient<TOutgoing>
    {
        private readonly IClientWebSocket _webSocket;

        public CloseStatus CloseStatus { get; private set; }

        public WebSocketClient(IMessageProcessor<TIncoming> messageProcessor, IClientWebSocket webSocket, IWebSocketReader<TIncoming> reader, IWebSocketWriter<TOutgoing> writer, long id, ILogger logger) : base(messageProcessor, webSocket, reader, writer, id, logger)
        {
            _webSocket = webSocket;
        }

        /// <summary>
        /// Always returns null; only the socket's own connect outcome or exception reaches the
        /// caller.
        /// </summary>
        public async Task<IHttpResponseMessage> ConnectAsync(Uri uri, CancellationToken cancellationToken)
        {
            await _webSocket.ConnectAsync(uri, cancellationToken).ConfigureAwait(false);
            return null;
        }

        public async Task<IHttpResponseMessage> ConnectAsync(Uri uri, IEnumerable<KeyValuePair<string, string>> headers, CancellationToken cancellationToken)
        {
            // Headers are set on the socket options before this delegates to the plain overload,
            // so they are in place when the connect starts.
            foreach (KeyValuePair<string, string> header in headers)
            {
                _webSocket.Options.SetRequestHeader(header.Key, header.Value);
            }
            return await ConnectAsync(uri, cancellationToken);
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            await base.RunAsync(cancellationToken).ConfigureAwait(false);
            SetCloseStatus();
        }

        /// <summary>
        /// Sends a normal-closure frame and waits up to millisecondsTimeout for the read loop to
        /// end. It then records the resulting close status.
        /// </summary>
        public async Task DisconnectAsync(int millisecondsTimeout)
        {
            await CloseAsync(CloseStatus.NormalClosure, millisecondsTimeout).ConfigureAwait(false);
            SetCloseStatus();
        }

        public async Task SendAsync(TOutgoing message, CancellationToken cancellationToken)
        {
            await ProcessMessageAsync(message, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Picks the status in this order: the code and reason the socket reports, else
        /// EndpointUnavailable if the socket was aborted, else InternalServerError. For example, a
        /// peer that closed with GoingAway is recorded as GoingAway with its description.
        /// </summary>
        private void SetCloseStatus()
        {
            var webSocketCloseStatus = _webSocket.CloseStatus.GetValueOrDefault(WebSocketCloseStatus.Empty);
            if (webSocketCloseStatus != WebSocketCloseStatus.Empty)
            {
                string closeDescription = _webSocket.CloseStatusDescription;
                CloseStatus = new CloseStatus(webSocketCloseStatus, closeDescription);
            }
            else if (_webSocket.State == WebSocketState.Aborted)
            {
                CloseStatus = new CloseStatus(WebSocketCloseStatus.EndpointUnavailable, "Aborted connection");
            }
            else
            {
                CloseStatus = new CloseStatus(WebSocketCloseStatus.InternalServerError, "Connection lost for unknonw reasons");
            }
        }
    }
}
