/*
 * Decides afresh on every Create call where the address and credential come from, rather than at
 * construction. With neither an initialized environment nor a constructor address, Create throws
 * InvalidOperationException. Both successful paths end in CreateClient, which binds the configured
 * writer parameters, updates the endpoint and assigns the credential. If either of those two steps
 * throws, CreateClient closes the client before rethrowing.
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
    /// Creates clients of the plain writer service. An initialized environment gives the address
    /// and the login's Windows credential; otherwise the given log server address and the
    /// process's default credentials are used.
    /// </summary>
    internal class LogWriterServiceClientFactory : LogServiceClientFactoryBase<LogWriterServiceClient>
    {
        private readonly Uri _logServerUri;
        private readonly LogServiceClientBindingParameters _bindingParameters = ConfigSettings.LogWriterServiceClientBindingParameters;

        public LogWriterServiceClientFactory(ILog logger) : base(logger)
        {
        }

        public LogWriterServiceClientFactory(ILog logger, Uri logServerUri) : base(logger)
        {
            _logServerUri = logServerUri ?? throw new ArgumentNullException(nameof(logServerUri));
        }

        public override LogWriterServiceClient Create()
        {
            // This process-wide flag is checked before the stored address, so an environment
            // initialized after this factory was built wins even when an address was given.
            if (EnvironmentWrapper.IsInitialized)
            {
                // A new wrapper is made on each call; if its login settings or their credential
                // are null, the default network credentials are used instead.
                var environmentWrapper = new EnvironmentWrapper();
                return CreateClient(environmentWrapper.LoginSettings?.NetworkCredential ?? CredentialCache.DefaultNetworkCredentials,
                    LookupServerAddress(environmentWrapper, "LogWriter", insecure: false));
            }

            if (_logServerUri != null)
            {
                return CreateClient(CredentialCache.DefaultNetworkCredentials, LookupServerAddress(_logServerUri, "LogWriter", insecure: false));
            }

            throw new InvalidOperationException(
                "Couldn't create the instance of LogWriterServiceClient without DRARIVEL environment being initialized or Uri being provided.");
        }

        /// <summary>
        /// This is the shared tail of both Create paths, and the returned client is the caller's to
        /// use and close.
        /// </summary>
        private LogWriterServiceClient CreateClient(NetworkCredential networkCredential, EndpointAddress serverAddress)
        {
            var client = new LogWriterServiceClient(GetBinding(_bindingParameters), serverAddress);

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
