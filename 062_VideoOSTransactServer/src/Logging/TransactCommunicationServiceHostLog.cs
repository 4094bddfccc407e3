/*
 * Adapts an ILog to the service host's logging interface, passing each Debug, Info and Error call
 * straight to the wrapped logger.
 */
using VideoOS.ServiceHost.Common;

namespace VideoOS.Transact.Server.Logging
{
    internal class TransactCommunicationServiceHostLog : ICommunicationServiceHostLog
    {
        private readonly ILog _logger;

        public TransactCommunicationServiceHostLog(ILog logger)
        {
            _logger = logger;
        }

        public void Debug(string service, string text)
        {
            // Casts the service name to object so the call binds to ILog's object-taking overload,
            // matching Info and Error.
            _logger.Debug((object)service, text);
        }

        public void Info(object service, string text)
        {
            _logger.Info(service, text);
        }

        public void Error(object service, string text, System.Exception error)
        {
            _logger.Error(service, text, error);
        }
    }
}
