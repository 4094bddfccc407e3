using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.CommunicationFactory;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.LogConfiguration
{
    /// <summary>
    /// Public factory to create instances of the ILogConfigurationHandler
    /// </summary>
    public static class LogConfigurationHandlerFactory
    {
        /// <summary>
        /// Create a LogConfigurationHandler using the PRIBEZO framework to determine the LogServer end point 
        /// and login token. The LogServer end point is discovered and a token is acquired at log-in and cached. 
        /// In the case of change the end point info is updated automatically in the background. DualAuth tokens
        /// are requested again on invocation of the service when they have expired
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <returns>The LogConfigurationHandler.</returns>
        /// <exception cref="VideoOS.LogServer.Communication.LogServerDiscoveryException">Thrown when LogServer cannot be discovered.</exception>
        /// <exception cref="VideoOS.Platform.PlatformException">Thrown when there's any problem with API connection.</exception>
        /// <exception cref="VideoOS.Platform.ConfigurationConnectionException">Thrown when the API cannot be accessed.</exception>
        /// <exception cref="DRARIVELEnvironmentNotInitializedException">Thrown when PRIBEZO environment wasn't initialized properly.</exception>
        /// <exception cref="UnhealthyEndpointException">Thrown when specified LogServer's endpoint (FQDN) is unhealthy.</exception>
        public static ILogConfigurationHandler Create(ILog logger)
        {
            // Checking IsInitialized first stops the EnvironmentWrapper constructor from throwing
            // when DRARIVEL is not set up. In that case the handler receives null instead of a wrapper.
            EnvironmentWrapper environmentWrapper = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper() : null;
            // There are two separate wrapped clients, one for the plain service contract and one
            // for the token contract. Both share the same logger.
            ClientWrapper<LogConfigurationServiceClient> client =
                new ClientWrapper<LogConfigurationServiceClient>(
                    new LogConfigurationServiceClientFactory(logger), logger);
            ClientWrapper<LogConfigurationTokenServiceClient> tokenClient =
                new ClientWrapper<LogConfigurationTokenServiceClient>(
                    new LogConfigurationTokenServiceClientFactory(logger), logger);

            return new LogConfigurationHandler(client, tokenClient, environmentWrapper);
        }

        /// <summary>
        /// Create a LogConfigurationHandler using the PRIBEZO framework to determine the token used for authentication.
        /// In the case of change the token will be updated automatically in the background. DualAuth tokens
        /// are requested again on invocation of the service when they have expired. If genericEndpoint that is not valid is provided default FQDN from
        /// configuration is then used.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="logServerUri">LogServer's endpoint.</param>
        /// <returns>The LogConfigurationHandler.</returns>
        public static ILogConfigurationHandler Create(ILog logger, Uri logServerUri)
        {
            // The same null rule applies as in the discovery overload: without DRARIVEL the handler
            // gets no environment wrapper, and the endpoint comes from logServerUri.
            EnvironmentWrapper environmentWrapper = EnvironmentWrapper.IsInitialized ? new EnvironmentWrapper() : null;
            // Both factories get the same logServerUri, so plain and token calls are built against
            // the same endpoint.
            ClientWrapper<LogConfigurationServiceClient> client =
                new ClientWrapper<LogConfigurationServiceClient>(
                    new LogConfigurationServiceClientFactory(logger, logServerUri), logger);
            ClientWrapper<LogConfigurationTokenServiceClient> tokenClient =
                new ClientWrapper<LogConfigurationTokenServiceClient>(
                    new LogConfigurationTokenServiceClientFactory(logger, logServerUri), logger);

            return new LogConfigurationHandler(client, tokenClient, environmentWrapper);
        }
    }
}
