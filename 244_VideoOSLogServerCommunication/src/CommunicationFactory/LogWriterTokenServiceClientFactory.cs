/*
 * Unlike the plain writer factory, it binds with GetTokenBinding instead of configured binding
 * parameters and passes true for the insecure argument of the address lookup. It always sets the
 * process's default network credentials. When neither an initialized environment nor a constructor
 * address is available, Create throws InvalidOperationException. A client whose endpoint update or
 * credential assignment throws is closed before the exception is rethrown.
 */
using System;
using System.Net;
using System.ServiceModel;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogWriterServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    /// <summary>
    /// Creates clients of the token writer service, at the environment's log server or, without
    /// an environment, below the given log server address.
    /// </summary>
    internal class LogWriterTokenServiceClientFactory : LogServiceClientFactoryBase<LogWriterTokenServiceClient>
    {
        private readonly Uri _logServerUri;

        public LogWriterTokenServiceClientFactory(ILog logger) : base(logger)
        {
        }

        public LogWriterTokenServiceClientFactory(ILog logger, Uri logServerUri) : base(logger)
        {
            _logServerUri = logServerUri ?? throw new ArgumentNullException(nameof(logServerUri));
        }

        public override LogWriterTokenServiceClient Create()
        {
            EndpointAddress serverAddress;
            // The environment is tested before the stored address, so it takes precedence even
            // when the address constructor was used.
            if (EnvironmentWrapper.IsInitialized)
            {
                serverAddress = LookupServerAddress(new EnvironmentWrapper(), "LogWriterToken", true);
            }
            else if (_logServerUri != null)
            {
                serverAddress = LookupServerAddress(_logServerUri, "LogWriterToken", true);
            }
            else
            {
                throw new InvalidOperationException(
                    "Couldn't create the instance of LogWriterTokenServiceClient without DRARIVEL environment being initialized or Uri being provided.");
            }

            var client = new LogWriterTokenServiceClient(GetTokenBinding(), serverAddress);

            try
            {
                UpdateEndPoint(client.Endpoint);
                client.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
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
