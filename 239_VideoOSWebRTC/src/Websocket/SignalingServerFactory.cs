/*
 * Hands each new websocket connection its own ONVIF signaling processor, all sharing the one
 * session handler and logger given to the factory.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.WebSockets;

namespace VideoOS.WebRTC.Websocket
{
    /// <summary>
    /// Factory for creating new signaling message processors.
    /// </summary>
    public class SignalingServerFactory : IIncomingMessageProcessorFactory<string, string>
    {
        private ISessionHandler _sessionHandler;
        private ILogger _logger;

        public SignalingServerFactory(ISessionHandler sessionHanlder, ILogger logger)
        {
            _sessionHandler = sessionHanlder;
            _logger = logger;
        }
        #region IMessageProcessorFactory
        /// <summary>
        /// The connection id and token are unused; a processor is built synchronously and returned
        /// as a completed task, so each connection starts with an empty message-id map.
        /// </summary>
        public Task<IIncomingServerMessageProcessor<string, string>> CreateAsync(int connectionId, CancellationToken cancellationToken)
        {
            return Task.FromResult(
                (IIncomingServerMessageProcessor<string, string>)
                new OnvifSignalingMessageProcessor(_sessionHandler, _logger));
        }
        #endregion
    }
}
