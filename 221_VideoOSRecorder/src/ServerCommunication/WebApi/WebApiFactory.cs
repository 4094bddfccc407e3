/*
 * Supplies the web API layer with concrete implementations behind its interfaces: connection
 * status tracking, HTTP communicators, a web API server, message processors and persisters, ping
 * managers and loggers. Each method builds a new object from its arguments, and the class keeps no
 * state of its own.
 */
using System;
using System.Net;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Telemetry;
using VideoOS.Recorder.WebApi;

namespace VideoOS.Recorder.ServerCommunication.WebApi
{
    internal sealed class WebApiFactory : IWebApiFactory
    {
        public IServiceConnectionStatus CreateServiceConnectionStatus(Guid serviceId, TimeSpan timeout, IServerConnectionProvider serverConnectionProvider)
        {
            return new ServiceConnectionStatus(serviceId, timeout, serverConnectionProvider);
        }

        public ICommunicator CreateCommunicator(Uri baseAddress, ILogger logger, IAccessTokenHandler accessTokenHandler, DecompressionMethods decompressionMethod, TimeSpan connectionTimeout)
        {
            // The fourth constructor argument is passed as null. All other arguments go through
            // from the caller unchanged.
            return new HttpClientCommunicator(baseAddress, logger, accessTokenHandler, null, decompressionMethod, connectionTimeout);
        }

        public IWebApiServer CreateWebApiServer(int port)
        {
            return new WebApiServer(port);
        }

        public IBundleMessageProcessor<T> CreateBundleMessageProcessor<T>(BundleMessageProcessor<T>.ProcessDelegate processDelegate, IMessagePersister<T> messagePersister)
        {
            return new BundleMessageProcessor<T>(processDelegate, messagePersister);
        }

        public ISimpleMessageProcessor<T> CreateSimpleMessageProcessor<T>(SimpleMessageProcessor<T>.ProcessDelegate processDelegate, bool ignoreSendErrors)
        {
            return new SimpleMessageProcessor<T>(processDelegate, ignoreSendErrors);
        }

        /// <summary>
        /// The file name is handed to the persister as given. Each call creates a separate
        /// persister, even for the same file name.
        /// </summary>
        public IMessagePersister<T> CreateFileMessagePersister<T>(string fileName)
        {
            return new FileMessagePersister<T>(fileName);
        }

        public IPingManager CreatePingManager(Action pingAction)
        {
            return new PingManager(pingAction);
        }

        public ILogger GetLogger(string loggerName)
        {
            // Loggers come from the process-wide telemetry logger factory, not from a factory held
            // by this class.
            return Telemetry.ProcessLoggerFactoryInstance.CreateLogger(loggerName);
        }
    }
}
