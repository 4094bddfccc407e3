/*
 * Creates the Web API building blocks so callers don't construct them directly. These are
 * file-backed message persisters, bundle and simple message processors, communicators with timeout
 * and decompression settings, service connection status trackers, the Web API server, ping
 * managers and named loggers.
 */
using System;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Recorder.WebApi;

namespace VideoOS.Recorder.ServerCommunication.WebApi
{
    internal interface IWebApiFactory
    {
        IMessagePersister<T> CreateFileMessagePersister<T>(string fileName);

        /// <summary>
        /// The bundle processor is given a persister for the same T, such as one from
        /// CreateFileMessagePersister.
        /// </summary>
        IBundleMessageProcessor<T> CreateBundleMessageProcessor<T>(BundleMessageProcessor<T>.ProcessDelegate processDelegate, IMessagePersister<T> messagePersister);

        ICommunicator CreateCommunicator(Uri baseAddress, ILogger logger, IAccessTokenHandler accessTokenHandler, DecompressionMethods decompressionMethod, TimeSpan connectionTimeout);

        IServiceConnectionStatus CreateServiceConnectionStatus(Guid serviceId, TimeSpan timeout, IServerConnectionProvider serverConnectionProvider);

        /// <summary>
        /// Unlike the bundle processor, the simple processor takes no persister, only a flag for
        /// ignoring send errors.
        /// </summary>
        ISimpleMessageProcessor<T> CreateSimpleMessageProcessor<T>(SimpleMessageProcessor<T>.ProcessDelegate processDelegate, bool ignoreSendErrors);

        IWebApiServer CreateWebApiServer(int port);

        IPingManager CreatePingManager(Action pingAction);

        ILogger GetLogger(string loggerName);
    }
}
