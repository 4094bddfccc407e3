using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using VideoOS.Common.WebSockets;
using VideoOS.Common.WebSockets.AspHttp;
using VideoOS.WebRTC.DataModels;

namespace VideoOS.WebRTC.Websocket
{
    /// <summary>
    /// Used to initialize a websocket connection and then handle all
    /// incomming and outgoing messages through the websocket.
    /// </summary>
    public class OnvifSignalingConnectionHandler : IOnvifSignalingConnectionHandler
    {
        /// <summary>
        /// One handler serves every incoming websocket connection.
        /// </summary>
        WebSocketConnectionHandler<string, string> _connection;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sessionHandler">The sessionhandler that will be used to handle a session.</param>
        public OnvifSignalingConnectionHandler(
            ISessionHandler sessionHandler,
            ILoggerFactory loggerFactory)
        {
            // The connection factory and the message processor factory together decide how each
            // accepted socket is wrapped and how its messages are processed.
            var factory = new WebSocketConnectionFactory<string, string>(loggerFactory.CreateLogger<WebSocketConnection<string, string>>());
            var processorFactory = new IncomingSignalingMessageProcessorFactory(sessionHandler, loggerFactory);
            var logger = loggerFactory.CreateLogger<WebSocketConnectionHandler<string, string>>();
            _connection = new WebSocketConnectionHandler<string, string>(factory, processorFactory, logger);
        }

        /// <inheritdoc/>
        public async Task<WebSocketHttpResult> HandleConnection(Microsoft.AspNetCore.Http.HttpContext context, CancellationToken cancellationToken)
        {
            // The ASP.NET context is wrapped in the websocket library's own HttpContext. A new
            // token is passed rather than the caller's, so the caller's cancellation does not
            // reach the connection.
            HttpStatus status = await _connection.HandleConnection(new VideoOS.Common.WebSockets.AspHttp.HttpContext(context), new CancellationToken());
            // The library's HTTP status is converted into a result the endpoint can return.
            return new WebSocketHttpResult(status.StatusCode, status.StatusDescription);

        }
    }
}
