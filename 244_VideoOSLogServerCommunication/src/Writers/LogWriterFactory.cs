/*
 * Builds ILogWriter instances wired with both a plain and a token log writer service client, each
 * wrapped in a ClientWrapper that shares the caller's logger. The two overloads differ only in
 * whether the client factories receive an explicit log server URI.
 */
using System;

using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.CommunicationFactory;
using VideoOS.LogServer.Communication.LogWriterServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.Writers
{
    public static class LogWriterFactory
    {
        public static ILogWriter Create(ILog logger)
        {
            // An environment is created only once EnvironmentWrapper reports it is initialized;
            // otherwise LogWriter gets null.
            var environment = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper() : null;
            var serviceClientFactory = new LogWriterServiceClientFactory(logger);
            var tokenServiceClientFactory = new LogWriterTokenServiceClientFactory(logger);
            var clientWrapper = new ClientWrapper<LogWriterServiceClient>(serviceClientFactory, logger);
            var tokenClientWrapper = new ClientWrapper<LogWriterTokenServiceClient>(tokenServiceClientFactory, logger);

            return new LogWriter(clientWrapper, tokenClientWrapper, environment, logger);
        }

        public static ILogWriter Create(ILog logger, Uri logServerUri)
        {
            var environment = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper() : null;
            // The same URI goes to both factories, so the plain and token clients target one
            // server.
            var serviceClientFactory = new LogWriterServiceClientFactory(logger, logServerUri);
            var tokenServiceClientFactory = new LogWriterTokenServiceClientFactory(logger, logServerUri);
            var clientWrapper = new ClientWrapper<LogWriterServiceClient>(serviceClientFactory, logger);
            var tokenClientWrapper = new ClientWrapper<LogWriterTokenServiceClient>(tokenServiceClientFactory, logger);

            return new LogWriter(clientWrapper, tokenClientWrapper, environment, logger);
        }
    }
}
