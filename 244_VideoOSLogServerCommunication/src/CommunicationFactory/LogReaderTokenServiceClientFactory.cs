/*
 * Creates LogReaderTokenServiceClient instances over the base class's token binding. The address
 * is resolved through the injected environment wrapper on every Create call, with no Uri fallback.
 * Each client runs under the process's default network credentials.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    internal class
        LogReaderTokenServiceClientFactory : LogServiceClientFactoryBase<LogReaderTokenServiceClient>
    {
        private readonly IEnvironmentWrapper _environmentWrapper;

        /// <summary>
        /// The wrapper is required because Create has no other way to resolve the "LogReaderToken"
        /// address.
        /// </summary>
        public LogReaderTokenServiceClientFactory(IEnvironmentWrapper environmentWrapper, ILog logger) : base(logger)
        {
            if (environmentWrapper == null)
            {
                throw new ArgumentNullException(nameof(environmentWrapper));
            }

            _environmentWrapper = environmentWrapper;
        }

        public override LogReaderTokenServiceClient Create()
        {
            var client = new LogReaderTokenServiceClient(GetTokenBinding(),
                LookupServerAddress(_environmentWrapper, "LogReaderToken", true));

            // Setup failures close the new client and then rethrow the original exception.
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
