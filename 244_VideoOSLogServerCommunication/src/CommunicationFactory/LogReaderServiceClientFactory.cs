/*
 * Builds a ready reader client by choosing an endpoint, binding it with the reader's configured
 * parameters, adjusting the endpoint and then setting the Windows credential. Which constructor
 * ran decides where the endpoint comes from: one sets only the wrapper and the other only the
 * address, and Create tests the address first. If the endpoint update or the credential assignment
 * throws, the half-built client is closed before the exception propagates. A caller therefore only
 * ever holds clients that Create actually returned.
 */
using System;
using System.Net;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.DRARIVEL;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    /// <summary>
    /// Creates clients of the plain reader service, which authenticates the login's Windows
    /// credential (the process's default credentials on a given log server address); the token
    /// reader has its own factory.
    /// </summary>
    internal class LogReaderServiceClientFactory : LogServiceClientFactoryBase<LogReaderServiceClient>
    {
        /// <summary>
        /// Read once per factory from ConfigSettings, so every client this factory creates shares
        /// the same binding parameters.
        /// </summary>
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly Uri _logServerUri;
        private readonly LogServiceClientBindingParameters _bindingParameters = ConfigSettings.LogReaderServiceClientBindingParameters;

        public LogReaderServiceClientFactory(IEnvironmentWrapper environmentWrapper, ILog logger) : base(logger)
        {
            _environmentWrapper = environmentWrapper;
        }

        public LogReaderServiceClientFactory(ILog logger, Uri logServerUri) : base(logger)
        {
            _logServerUri = logServerUri ?? throw new ArgumentNullException(nameof(logServerUri));
        }

        public override LogReaderServiceClient Create()
        {
            var client = new LogReaderServiceClient(GetBinding(_bindingParameters),
                _logServerUri != null ? LookupServerAddress(_logServerUri, "LogReader", insecure: false) : LookupServerAddress(_environmentWrapper, "LogReader", insecure: false));

            try
            {
                UpdateEndPoint(client.Endpoint);
                // With the address constructor the wrapper is null, so the null-conditional chain
                // falls back to the process's default network credentials; it does the same when
                // the login settings or their credential are null.
                client.ClientCredentials.Windows.ClientCredential =
                    _environmentWrapper?.LoginSettings?.NetworkCredential ?? CredentialCache.DefaultNetworkCredentials;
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
