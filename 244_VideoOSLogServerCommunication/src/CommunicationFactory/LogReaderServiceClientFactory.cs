using System;
using System.Net;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    /// <summary>
    /// Creates clients of the plain reader service, which authenticates the login's Windows
    /// credential; the token reader has its own factory.
    /// </summary>
    internal class LogReaderServiceClientFactory : LogServiceClientFactoryBase<LogReaderServiceClient>
    {
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly LogServiceClientBindingParameters _bindingParameters = ConfigSettings.LogReaderServiceClientBindingParameters;

        public LogReaderServiceClientFactory(IEnvironmentWrapper environmentWrapper, ILog logger) : base(logger)
        {
            _environmentWrapper = environmentWrapper;
        }

        public override LogReaderServiceClient Create()
        {
            var client = new LogReaderServiceClient(GetBinding(_bindingParameters),
                LookupServerAddress(_environmentWrapper, "LogReader", insecure: false));

            try
            {
                UpdateEndPoint(client.Endpoint);
                client.ClientCredentials.Windows.ClientCredential =
                    _environmentWrapper.LoginSettings?.NetworkCredential ?? CredentialCache.DefaultNetworkCredentials;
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
