/*
 * Creates LogConfigurationTokenServiceClient instances over the token binding supplied by the base
 * class. Like the non-token configuration factory, Create prefers an initialized DRARIVEL
 * environment for the address lookup and falls back to the Uri given at construction. Both paths
 * pass true as the third lookup argument and use the process's default network credentials rather
 * than the login settings, so no OAuth check is needed.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    internal class LogConfigurationTokenServiceClientFactory :
        LogServiceClientFactoryBase<LogConfigurationTokenServiceClient>
    {
        private readonly Uri _logServerUri;

        public LogConfigurationTokenServiceClientFactory(ILog logger) : base(logger)
        {
        }

        /// <summary>
        /// A null Uri is rejected here because this overload exists to provide the fallback
        /// address. The logger-only overload leaves the Uri null instead.
        /// </summary>
        public LogConfigurationTokenServiceClientFactory(ILog logger, Uri logServerUri) : base(logger)
        {
            if (logServerUri == null)
            {
                throw new ArgumentNullException(nameof(logServerUri));
            }

            _logServerUri = logServerUri;
        }

        public override LogConfigurationTokenServiceClient Create()
        {
            // When the environment is initialized, the constructor Uri is never consulted.
            if (EnvironmentWrapper.IsInitialized)
            {
                var environmentWrapper = new EnvironmentWrapper();
                var serverAddress = LookupServerAddress(environmentWrapper, "LogConfigurationToken", true);
                return CreateClient(CredentialCache.DefaultNetworkCredentials, serverAddress);
            }

            if (_logServerUri != null)
            {
                var serverAddress = LookupServerAddress(_logServerUri, "LogConfigurationToken", true);
                return CreateClient(CredentialCache.DefaultNetworkCredentials, serverAddress);
            }

            throw new InvalidOperationException(
                "Couldn't create the instance of LogRetentionServiceClient without DRARIVEL environment being initialized or Uri being provided.");
        }

        /// <summary>
        /// Both callers pass CredentialCache.DefaultNetworkCredentials, so every client gets the
        /// running process's Windows identity.
        /// </summary>
        private static LogConfigurationTokenServiceClient CreateClient(NetworkCredential networkCredential,
            EndpointAddress serverAddress)
        {
            var client = new LogConfigurationTokenServiceClient(GetTokenBinding(), serverAddress);

            // On any failure during setup, the client is closed before the original exception
            // propagates to the caller.
            try
            {
                UpdateEndPoint(client.Endpoint);
                client.ClientCredentials.Windows.ClientCredential = networkCredential;
            }
            catch (Exception)
            {
                client.Close();
                throw;
            }

            return client;
        }
    }
}
