/*
 * Builds a WCF LogConfigurationServiceClient whose address and credentials come from one of two
 * sources. Create first checks whether the DRARIVEL environment is initialized. If it is, Create
 * resolves the address through a new EnvironmentWrapper and uses the login's NetworkCredential,
 * refusing OAuth identities. Otherwise it falls back to the Uri given at construction and uses the
 * process's default credentials. CreateClient then applies the shared binding parameters, updates
 * the endpoint and sets Windows credentials, closing the client if that setup fails.
 */
using System;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    internal class LogConfigurationServiceClientFactory : LogServiceClientFactoryBase<LogConfigurationServiceClient>
    {
        private readonly Uri _logServerUri;
        /// <summary>
        /// Read from ConfigSettings once, when the factory is constructed, so every client this
        /// instance creates gets the same timeouts.
        /// </summary>
        private readonly LogServiceClientBindingParameters _bindingParameters = ConfigSettings.LogConfigurationServiceClientBindingParameters;

        /// <summary>
        /// Leaves _logServerUri null, so Create only succeeds while the environment is initialized
        /// and throws InvalidOperationException otherwise.
        /// </summary>
        public LogConfigurationServiceClientFactory(ILog logger) : base(logger)
        {
        }

        public LogConfigurationServiceClientFactory(ILog logger, Uri logServerUri) : base(logger)
        {
            _logServerUri = logServerUri ?? throw new ArgumentNullException(nameof(logServerUri));
        }

        public override LogConfigurationServiceClient Create()
        {
            Logger.LogDebug(string.Format(CultureInfo.InvariantCulture, "Creating LogConfigurationServiceClient with binding parameters: {0}", _bindingParameters));
            // The environment takes precedence: when it is initialized, any Uri passed to the
            // constructor is ignored.
            if (EnvironmentWrapper.IsInitialized)
            {
                var environmentWrapper = new EnvironmentWrapper();
                var serverAddress = LookupServerAddress(environmentWrapper, "LogConfiguration", insecure: false);
                // This path needs a Windows NetworkCredential from the login settings, so an OAuth
                // identity is rejected with NotSupportedException before any client is built.
                if (environmentWrapper.LoginSettings.IsOAuthIdentity)
                {
                    throw new NotSupportedException("LogConfigurationServiceClientFactory beging called for an OAuth user - should not happen");
                }
                return CreateClient(environmentWrapper.LoginSettings.NetworkCredential, serverAddress, _bindingParameters);
            }

            if (_logServerUri != null)
            {
                var serverAddress = LookupServerAddress(_logServerUri, "LogConfiguration", insecure: false);
                // DefaultNetworkCredentials carries the security context of the running process,
                // not a user-supplied login.
                return CreateClient(CredentialCache.DefaultNetworkCredentials, serverAddress, _bindingParameters);
            }

            throw new InvalidOperationException(
                "Couldn't create the instance of LogRetentionServiceClient without DRARIVEL environment being initialized or Uri being provided.");
        }

        private static LogConfigurationServiceClient CreateClient(NetworkCredential networkCredential,
            EndpointAddress serverAddress, LogServiceClientBindingParameters bindingParameters)
        {
            var client = new LogConfigurationServiceClient(GetBinding(bindingParameters), serverAddress);

            // If endpoint setup or credential assignment throws, the client is closed before the
            // bare throw rethrows the original exception with its stack trace.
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
