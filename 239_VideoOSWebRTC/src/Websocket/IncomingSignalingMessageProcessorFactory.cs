using Microsoft.Extensions.Logging;
using VideoOS.Common.WebSockets;

namespace VideoOS.WebRTC.Websocket
{
    /// <summary>
    /// This class supplies the SignalingMessageProcessor with the necessary objects.
    /// </summary>
    /// <param name="sessionHanlder">The sessionhandler that will be used to handle a session.</param>
    public class IncomingSignalingMessageProcessorFactory : IIncomingMessageProcessorFactory<string, string>
    {
        /// <summary>
        /// The same session handler is shared by every processor this factory creates.
        /// </summary>
        private ISessionHandler _sessionHandler;
        private ILogger _logger;

        public IncomingSignalingMessageProcessorFactory(ISessionHandler sessionHanlder, ILoggerFactory loggerFactory)
        {
            _sessionHandler = sessionHanlder;
            // The logger is created once and shared by every connection's processor.
            _logger = loggerFactory.CreateLogger<OnvifSignalingMessageProcessor>();
        }

        /// <inheritdoc/>
        public Task<IIncomingServerMessageProcessor<string, string>> CreateAsync(int connectionId, CancellationToken cancellationToken)
        {
            return Task.FromResult(
                (IIncomingServerMessageProcessor<string, string>)new OnvifSignalingMessageProcessor(_sessionHandler, _logger)
            );
        }
    }
}
