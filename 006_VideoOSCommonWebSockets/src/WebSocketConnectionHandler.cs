/*
 * Handles one server-side WebSocket upgrade request in a fixed order. It numbers the connection,
 * asks a factory for a message processor, and validates the request headers through the base class
 * with that processor. It then checks any requested sub-protocol against an allow-list, accepts
 * the socket and hands it to the base class's RunConnectionAsync. A failure in processor creation
 * or validation comes back as a non-success HttpStatus before any upgrade happens. An
 * InvalidOperationException while accepting disposes the processor and yields UpgradeRequired.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

using VideoOS.Common.WebSockets.AspHttp;

namespace VideoOS.Common.WebSockets
{
    public interface IWebSocketConnectionHandler
    {
        Task<HttpStatus> HandleConnection(IHttpContext context, CancellationToken cancellationToken);
    }

    /// <summary>
    /// This is a class that handles a single server web socket connection.
    /// </summary>
    /// <typeparam name="TIncoming">The Incoming RequestMessage type.</typeparam>
    /// <typeparam name="TOutgoing">The Outgoing ResponseMessage type.</typeparam>
    public sealed class WebSocketConnectionHandler<TIncoming, TOutgoing> : WebSocketConnectionHandlerBase<TIncoming, TOutgoing>, IWebSocketConnectionHandler
    {
        private readonly IIncomingMessageProcessorFactory<TIncoming, TOutgoing> _messageProcessorFactory;
        /// <summary>
        /// Static, so one counter is shared by all handlers of the same closed generic type.
        /// </summary>
        private static int _connectionId = 0;

        public WebSocketConnectionHandler(IWebSocketConnectionFactory<TIncoming, TOutgoing> webSocketConnectionFactory,
            IIncomingMessageProcessorFactory<TIncoming, TOutgoing> messageProcessorFactory,
            ILogger logger)
            : base(webSocketConnectionFactory, messageProcessorFactory, logger)
        {
            _messageProcessorFactory = messageProcessorFactory;
        }

        /// <summary>
        /// The only sub-protocol a client may negotiate. It is matched case-insensitively in
        /// ValidateProtocols.
        /// </summary>
        private static readonly System.Collections.Generic.List<string> _allowedSubProtocols = new System.Collections.Generic.List<string> { "webrtc.onvif.org" };

        public async Task<HttpStatus> HandleConnection(IHttpContext context, CancellationToken cancellationToken)
        {
            int connectionId;
            lock (this)
            {
                // This is not critical, but want it to be reset after a while.
                _connectionId = _connectionId < Int32.MaxValue ? _connectionId + 1 : 1;
                connectionId = _connectionId;
            }

            // Stays null if the factory throws. It is disposed explicitly only on the
            // accept-failure path.
            IIncomingServerMessageProcessor<TIncoming, TOutgoing> messageProcessor = null;
            var result = HttpStatus.Success;
            IWebSocket webSocket;
            try
            {
                messageProcessor = await _messageProcessorFactory.CreateAsync(connectionId, cancellationToken).ConfigureAwait(false);
            }
            catch (HttpResponseException hrex)
            {
                _logger?.LogError("{Exception}", hrex.Message);
                // The status code and message from the HttpResponseException become the handler's
                // result, so the factory can choose the HTTP error.
                result = new HttpStatus(hrex.HttpStatusCode, hrex.Message);
            }
            catch (Exception e)
            {
                _logger.LogError("Unexpected error creating message processor: {Exception}", e);
                result = new HttpStatus(HttpStatusCode.InternalServerError, "Unexpected error creating message processor");
            }
            // Validation runs only after a processor exists, because it takes that processor as an
            // argument.
            if (result.IsSuccess())
            {
                try
                {
                    // Headers are flattened first, so a multi-valued header reaches validation as
                    // one comma-joined string.
                    result = await ValidateConnectionAsync(messageProcessor, context.Request.Headers.ToNameValueCollection(), cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    _logger.LogError("Unexpected error in validating client: {Exception}", e);
                    result = new HttpStatus(HttpStatusCode.InternalServerError, $"Unexpected error in validating client: {e.Message}");
                }
            }
            // Any failure so far is returned before the upgrade, so no socket is accepted.
            if (!result.IsSuccess())
            {
                return result;
            }
            try
            {
                // Handling WebSocket sub-protocol header if present
                StringValues extensions;
                // Sec-WebSocket-Protocol carries the sub-protocols the client asked for. Its
                // values are held in extensions.
                var hasExtensionHeader = context.Request.Headers.TryGetValue("Sec-WebSocket-Protocol", out extensions);
                if (hasExtensionHeader)
                {
                    string subProtocol;
                    // The first value in the client's order that is on the allow-list is chosen.
                    var valid = ValidateProtocols(extensions, out subProtocol);
                    if (valid)
                    {
                        webSocket = await context.AcceptWebSocketAsync(subProtocol).ConfigureAwait(false);
                    }
                    else
                    {
                        // Thrown so that the catch below handles it like an accept failure, which
                        // gives UpgradeRequired.
                        throw new InvalidOperationException("Invalid subprotocols requested.");
                    }
                }
                else
                {
                    // Without the header the socket is accepted with no sub-protocol.
                    webSocket = await context.AcceptWebSocketAsync(null).ConfigureAwait(false);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only the exception type and message are logged here, not the stack trace.
                var details = ex.GetType().FullName + ": " + ex.Message;
                _logger.LogWarning("Failed to accept web socket request: {Exception}", details);
                // Disposed here because RunConnectionAsync, which would otherwise receive the
                // processor, will not run.
                messageProcessor?.Dispose();
                return HttpStatus.UpgradeRequired;
            }

            // Awaited, so HandleConnection completes only when the connection run ends. The
            // returned result is then the earlier success.
            await RunConnectionAsync(messageProcessor, webSocket, connectionId, cancellationToken).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Walks the requested values in order and stops at the first allowed one. When none match,
        /// the out value is an empty string and the method returns false.
        /// </summary>
        private static bool ValidateProtocols(StringValues subProtocols, out string validProtocol)
        {
            foreach (var protocol in subProtocols)
            {
                if (_allowedSubProtocols.Contains(protocol, StringComparer.OrdinalIgnoreCase))
                {
                    validProtocol = protocol;
                    return true;
                }
            }

            validProtocol = "";
            return false;
        }
    }
}
