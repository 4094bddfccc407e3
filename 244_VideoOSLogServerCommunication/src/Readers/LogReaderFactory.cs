using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.CommunicationFactory;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.Readers
{
    /// <summary>
    /// Public factory to create instances of the ILogReader interface.
    /// </summary>
    public static class LogReaderFactory
    {
        /// <summary>
        /// Create a LogReader using the PRIBEZO framework to determine the LogServer end point 
        /// and login token. The LogServer end point is discovered and a token is acquired at log-in and cached. 
        /// In the case of change the end point info is updated automatically in the background. DualAuth tokens
        /// are requested again on invocation of the service when they have expired
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <returns>The LogReader.</returns>
        /// <exception cref="VideoOS.LogServer.Communication.LogServerDiscoveryException">Thrown when LogServer cannot be discovered.</exception>
        /// <exception cref="VideoOS.Platform.PlatformException">Thrown when there's any problem with API connection.</exception>
        /// <exception cref="VideoOS.Platform.ConfigurationConnectionException">Thrown when the API cannot be accessed.</exception>
        /// <exception cref="DRARIVELEnvironmentNotInitializedException">Thrown when PRIBEZO environment wasn't initialized properly.</exception>
        /// <exception cref="UnhealthyEndpointException">Thrown when specified LogServer's endpoint (FQDN) is unhealthy.</exception>
        public static ILogReader Create(ILog logger)
        {
            // Checking IsInitialized first stops the EnvironmentWrapper constructor from throwing.
            // Without DRARIVEL, null is passed on to both client factories and to the reader.
            EnvironmentWrapper environmentWrapper = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper() : null;

            // Both client factories receive the same environment wrapper, possibly null, and the
            // same logger.
            ClientWrapper<LogReaderServiceClient> client =
                new ClientWrapper<LogReaderServiceClient>(new LogReaderServiceClientFactory(environmentWrapper, logger), logger);
            ClientWrapper<LogReaderTokenServiceClient> tokenClient =
                new ClientWrapper<LogReaderTokenServiceClient>(new LogReaderTokenServiceClientFactory(environmentWrapper, logger), logger);

            // The reader gets the same wrapper instance, so its choice between the token client
            // and the plain client follows the same login state.
            return new LogReader(client, tokenClient, environmentWrapper);
        }

        /// <summary>
        /// Create a LogReader for the log server of the given server of the PRIBEZO environment,
        /// with that server's login token.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="serverId">The server whose log server is read.</param>
        /// <returns>The LogReader.</returns>
        public static ILogReader Create(ILog logger, VideoOS.Platform.ServerId serverId)
        {
            EnvironmentWrapper environmentWrapper = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper(serverId) : null;

            ClientWrapper<LogReaderServiceClient> client =
                new ClientWrapper<LogReaderServiceClient>(new LogReaderServiceClientFactory(environmentWrapper, logger), logger);
            ClientWrapper<LogReaderTokenServiceClient> tokenClient =
                new ClientWrapper<LogReaderTokenServiceClient>(new LogReaderTokenServiceClientFactory(environmentWrapper, logger), logger);

            return new LogReader(client, tokenClient, environmentWrapper);
        }

        /// <summary>
        /// A reader on the given log server address (a service without the DRARIVEL environment).
        /// </summary>
        public static ILogReader Create(ILog logger, System.Uri logServerUri)
        {
            ClientWrapper<LogReaderServiceClient> client =
                new ClientWrapper<LogReaderServiceClient>(new LogReaderServiceClientFactory(logger, logServerUri), logger);
            ClientWrapper<LogReaderTokenServiceClient> tokenClient =
                new ClientWrapper<LogReaderTokenServiceClient>(new LogReaderTokenServiceClientFactory(null, logger), logger);

            return new LogReader(client, tokenClient, null);
        }
    }
}
