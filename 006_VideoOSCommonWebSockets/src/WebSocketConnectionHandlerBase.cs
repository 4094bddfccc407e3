/*
 * Server-side steps shared by accepted WebSocket connections. ValidateConnectionAsync asks the
 * message processor whether to accept the client's handshake headers and disposes the processor on
 * rejection. RunConnectionAsync then wraps an accepted socket in a connection, links the processor
 * to it, runs the connection until it ends and disposes both. Running connections are tracked by
 * id in a concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public abstract class WebSocketConnectionHandlerBase<TIncoming, TOutgoing>
    {
        private readonly IWebSocketConnectionFactory<TIncoming, TOutgoing> _webSocketConnectionFactory;
        internal readonly ILogger _logger;

        /// <summary>
        /// Keyed by connection id; TryAdd keeps the first entry if an id repeats.
        /// </summary>
        private readonly ConcurrentDictionary<long, IWebSocketConnection<TOutgoing>> _openConnections = new ConcurrentDictionary<long, IWebSocketConnection<TOutgoing>>();

        protected internal WebSocketConnectionHandlerBase(
            IWebSocketConnectionFactory<TIncoming, TOutgoing> webSocketConnectionFactory,
            IIncomingMessageProcessorFactory<TIncoming, TOutgoing> messageProcessorFactory,
            ILogger logger)
        {
            _webSocketConnectionFactory = webSocketConnectionFactory ?? throw new ArgumentNullException(nameof(webSocketConnectionFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }



        /// <summary>
        /// Returns the processor's verdict, or 500 with the exception message if validation throws.
        /// Any result outside 100–399 disposes the processor, so the caller must not use it
        /// afterwards.
        /// </summary>
        protected internal async Task<HttpStatus> ValidateConnectionAsync(IIncomingServerMessageProcessor<TIncoming, TOutgoing> messageProcessor, NameValueCollection headers, CancellationToken cancellationToken)

        {
            HttpStatus httpStatus;
            try
            {
                httpStatus = await messageProcessor.ValidateClientAsync(headers, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogError("Unexpected error in validating client: {Exception}", e);
                httpStatus = new HttpStatus(HttpStatusCode.InternalServerError, $"Unexpected error in validating client: {e.Message}");
            }
            if (!httpStatus.IsSuccess())
            {
                messageProcessor.Dispose();
            }

            return httpStatus;
        }

        /// <summary>
        /// Takes ownership of the processor, which is disposed together with the connection when
        /// the connection ends. Exceptions are logged and not rethrown, so the returned task
        /// completes normally.
        /// </summary>
        protected internal async Task RunConnectionAsync(
            IIncomingServerMessageProcessor<TIncoming, TOutgoing> messageProcessor,
            IWebSocket webSocket,
            long id,
            CancellationToken cancellationToken)
        {
            try
            {
                // The inner using disposes the processor first, then the connection.
                using (var connection = _webSocketConnectionFactory.Create(messageProcessor, webSocket, id))
                using (messageProcessor)
                {
                    _logger.LogInformation("Connection {Id} created", id);
                    _openConnections.TryAdd(id, connection);

                    // set a back reference to the connection object. This way the messageProcessor can send data
                    // to the client over that connection without having to wait for an incoming signal. 
                    messageProcessor.SetResponseMessageProcessor(connection);

                    // give the message processor a function which closes the connection from the server side.
                    // This can be used to e.g. to drop bad clients or if the service is about to stop
                    messageProcessor.SetServerDisconnect(closeStatus => connection.CloseAsync(closeStatus, 1000));

                    await connection.RunAsync(cancellationToken).ConfigureAwait(false);

                    // Runs only after RunAsync returns, once the connection has stopped reading.
                    await messageProcessor.ClientDisconnectedAsync().ConfigureAwait(false);

                    _openConnections.TryRemove(id, out IWebSocketConnection<TOutgoing> _);
                    _logger.LogInformation("Connection {Id} closed", id);
                }
            }
            catch (Exception e)
            {
                _logger.LogError("Unexpected error in connection {Id}: {Exception}", id, e);
            }
        }
    }
}
