/*
 * Builds WebSocketConnection instances for one TIncoming/TOutgoing pair, choosing reader and
 * writer by message type through their Create methods and giving each connection the same logger.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketConnectionFactory<TIncoming, TOutgoing> : IWebSocketConnectionFactory<TIncoming, TOutgoing>
    {
        private readonly ILogger _logger;

        /// <summary>
        /// A null logger is accepted here, but then every Create throws ArgumentNullException from
        /// the WebSocketConnection constructor.
        /// </summary>
        public WebSocketConnectionFactory(ILogger logger)
        {
            _logger = logger;
        }

        public IWebSocketConnection<TOutgoing> Create(IMessageProcessor<TIncoming> messageProcessor, IWebSocket webSocket, long id)
        {
            return new WebSocketConnection<TIncoming, TOutgoing>(messageProcessor, webSocket, WebSocketReader<TIncoming>.Create(webSocket), WebSocketWriter<TOutgoing>.Create(webSocket), id, _logger);
        }
    }
}
