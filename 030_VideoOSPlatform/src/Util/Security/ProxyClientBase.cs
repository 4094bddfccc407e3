/*
 * Base for WCF proxy wrappers that take the binding, transport address and Windows credentials
 * from one shared ConnectionSettings. Subclasses supply the communication object, service name and
 * logical address, and build their client in Initialize. ConfigureEndpoint and
 * ConfigureCredentials apply these settings to a client. Dispose closes the channel and clears
 * IsInitialized so that a later Initialize can rebuild it.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace VideoOS.Platform.Util.Security
{
    internal abstract class ProxyClientBase
    {
        private ConnectionSettings _connectionSettings;
        private bool _isInitialized;

        protected ConnectionSettings ConnectionSettings
        {
            [DebuggerStepThrough]
            get => _connectionSettings;
        }

        internal bool IsInitialized
        {
            [DebuggerStepThrough]
            get => _isInitialized;
            [DebuggerStepThrough]
            set => _isInitialized = value;
        }

        internal abstract ICommunicationObject CommunicationObject { get; }
        internal abstract string ServiceName { get; }
        internal abstract Uri ServiceAddress { get; }
        internal ProxyClientBase(ConnectionSettings connectionSettings)
        {
            _connectionSettings = connectionSettings;
        }

        protected Binding GetBinding()
        {
            return _connectionSettings.GetBinding();
        }

        protected EndpointAddress GetEndpointAddress()
        {
            // The endpoint identity is always the fixed SPN "host/localhost", whatever host
            // ServiceAddress names.
            return new EndpointAddress(ServiceAddress,
                                   EndpointIdentity.CreateSpnIdentity("host/localhost"));
        }

        protected Uri GetServerAddress()
        {
            UriBuilder uriBuilder = new UriBuilder(_connectionSettings.ServerUri);
            uriBuilder.Path = "/ManagementServer/" + ServiceName;
            return uriBuilder.Uri;
        }

        protected NetworkCredential GetClientCredentials()
        {
            return _connectionSettings.NetworkCredential;
        }

        internal void ConfigureEndpoint(ServiceEndpoint serviceEndpoint)
        {
            // ClientViaBehavior sends messages to the management server URI while the endpoint
            // keeps ServiceAddress as its logical address.
            serviceEndpoint.Behaviors.Add(new ClientViaBehavior(GetServerAddress()));
        }

        internal void ConfigureCredentials(ClientCredentials clientCredentials)
        {
            clientCredentials.Windows.ClientCredential = GetClientCredentials();
        }

        protected Exception HandleException(Exception ex)
        {
            // The wrapped exception keeps the original message and carries the original as its
            // inner exception.
            return new NotAuthorizedDRARIVELException(ex.Message, ex);
        }

        internal abstract void Initialize();
        public void Dispose()
        {
            try
            {
                CommunicationObject.Close();
            }
            catch
            {
                // Close can throw on a faulted channel, and Abort tears the channel down without
                // the closing handshake.
                CommunicationObject.Abort();
            }
            IsInitialized = false;
        }
    }
}
