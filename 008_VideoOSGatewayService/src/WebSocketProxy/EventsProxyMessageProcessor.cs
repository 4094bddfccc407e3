/*
 * Proxies a client's WebSocket on the gateway to the event server's WebSocket, with one processor
 * per client connection. During the client's handshake, ValidateClientAsync checks for a bearer
 * header, resolves the event server address with the gateway's own token, and opens the upstream
 * connection carrying the client's Authorization header. The upstream connection must be open
 * before the handshake succeeds. After that, client messages go to SendAsync, and upstream
 * messages reach the client through ForwardToClient. _stop records that the client side ended
 * first, so that an upstream close closes the client only when the client has not already gone.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using VideoOS.GatewayService.Common.Token;

namespace VideoOS.GatewayService.WebSocketProxy
{
    /// <summary>
    /// Creates one proxy processor per client connection on /ws/events/v1.
    /// </summary>
    public class EventsProxyMessageProcessorFactory : IIncomingMessageProcessorFactory<string, string>
    {
        private readonly IVmsTokenProvider _tokenProvider;
        private readonly IVmsAddressResolver _addressResolver;
        private readonly ILoggerFactory _loggerFactory;

        public EventsProxyMessageProcessorFactory(IVmsTokenProvider tokenProvider, IVmsAddressResolver addressResolver, ILoggerFactory loggerFactory)
        {
            _tokenProvider = tokenProvider;
            _addressResolver = addressResolver;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Builds the processor synchronously and gives it its own logger; connectionId is kept for
        /// log entries and for the upstream client.
        /// </summary>
        public Task<IIncomingServerMessageProcessor<string, string>> CreateAsync(int connectionId, CancellationToken cancellationToken)
        {
            return Task.FromResult<IIncomingServerMessageProcessor<string, string>>(
                new EventsProxyMessageProcessor(connectionId, _tokenProvider, _addressResolver, _loggerFactory.CreateLogger<EventsProxyMessageProcessor>()));
        }
    }

    /// <summary>
    /// Relays one client's events-and-state WebSocket to the event server: the client's handshake
    /// must carry a bearer token, which is handed on to the event server's own handshake; then
    /// every text message goes through unchanged in both directions.
    /// </summary>
    public class EventsProxyMessageProcessor : IIncomingServerMessageProcessor<string, string>
    {
        private readonly int _connectionId;
        private readonly IVmsTokenProvider _tokenProvider;
        private readonly IVmsAddressResolver _addressResolver;
        private readonly ILogger _logger;
        /// <summary>
        /// Cancelled when the client disconnects or the processor is disposed; RunEventServerAsync
        /// reads it to tell who ended the session.
        /// </summary>
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private IMessageProcessor<string> _client;
        private Func<CloseStatus, Task> _disconnectClient;
        /// <summary>
        /// Null until a handshake succeeds; the message and disconnect methods depend on it being
        /// set.
        /// </summary>
        private WebSocketClient<string, string> _eventServer;

        public EventsProxyMessageProcessor(int connectionId, IVmsTokenProvider tokenProvider, IVmsAddressResolver addressResolver, ILogger logger)
        {
            _connectionId = connectionId;
            _tokenProvider = tokenProvider;
            _addressResolver = addressResolver;
            _logger = logger;
        }

        /// <summary>
        /// Only the "Bearer " prefix is checked, case-insensitively, so both "Bearer abc" and
        /// "bearer abc" pass. The token itself is not validated here; it is forwarded for the event
        /// server to judge.
        /// </summary>
        public async Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
        {
            var authorization = headers["Authorization"];
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return new HttpStatus(HttpStatusCode.Unauthorized, "A bearer token is required");
            }

            try
            {
                // The gateway's token is used only to resolve the address; the event server
                // receives the client's header unchanged.
                var gatewayToken = await _tokenProvider.GetTokenAsync(false).ConfigureAwait(false);
                var address = await _addressResolver.ResolveEventServerWebSocketAddressAsync(gatewayToken, cancellationToken).ConfigureAwait(false);
                var webSocket = new ClientWebSocket();
                _eventServer = new WebSocketClient<string, string>(
                    new ForwardToClient(this), webSocket,
                    new WebSocketTextReader(webSocket, Encoding.UTF8), new WebSocketTextWriter(webSocket, Encoding.UTF8),
                    _connectionId, _logger);
                // Connecting inside the handshake means an unreachable event server fails the
                // client with 502 before any client socket is opened.
                await _eventServer.ConnectAsync(address, new[] { new KeyValuePair<string, string>("Authorization", authorization) }, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogWarning("Events connection {ConnectionId}: the event server could not be reached: {Error}", _connectionId, e.Message);
                return new HttpStatus(HttpStatusCode.BadGateway, "The event server could not be reached");
            }

            // Started without awaiting, so the handshake completes at once; the loop catches its
            // own exceptions.
            _ = RunEventServerAsync();
            return HttpStatus.Success;
        }

        private async Task RunEventServerAsync()
        {
            try
            {
                await _eventServer.RunAsync(_stop.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogDebug("Events connection {ConnectionId}: event server connection ended: {Error}", _connectionId, e.Message);
            }

            // The event server went away first: the client is closed with the same status.
            if (!_stop.IsCancellationRequested && _disconnectClient != null)
            {
                // A missing close status, for example after a read exception, is reported to the
                // client as a normal closure.
                await _disconnectClient(_eventServer.CloseStatus ?? CloseStatus.NormalClosure).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Client-to-server direction: each text message is sent upstream unchanged.
        /// </summary>
        public Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
        {
            return _eventServer.SendAsync(message, cancellationToken);
        }

        public void SetResponseMessageProcessor(IMessageProcessor<string> responseMessageProcessor)
        {
            _client = responseMessageProcessor;
        }

        public async Task ClientDisconnectedAsync()
        {
            // Cancelled before disconnecting, so the ending run loop sees the request and does not
            // try to close the client again.
            _stop.Cancel();
            if (_eventServer != null)
            {
                await _eventServer.DisconnectAsync(1000).ConfigureAwait(false);
            }
        }

        public void SetServerDisconnect(Func<CloseStatus, Task> requestDisconnect)
        {
            _disconnectClient = requestDisconnect;
        }

        public void Dispose()
        {
            _stop.Cancel();
            _eventServer?.Dispose();
            _stop.Dispose();
        }

        /// <summary>Hands the event server's messages to the client's connection.</summary>
        private sealed class ForwardToClient : IMessageProcessor<string>
        {
            private readonly EventsProxyMessageProcessor _owner;

            public ForwardToClient(EventsProxyMessageProcessor owner)
            {
                _owner = owner;
            }

            public Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
            {
                // Messages that arrive before SetResponseMessageProcessor has been called are
                // dropped by returning a completed task.
                return _owner._client?.ProcessMessageAsync(message, cancellationToken) ?? Task.CompletedTask;
            }

            public void Dispose()
            {
            }
        }
    }
}
