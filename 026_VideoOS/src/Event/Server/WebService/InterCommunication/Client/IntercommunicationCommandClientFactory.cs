/*
 * Builds a WCF client for another event server's intercommunication endpoint. The server address
 * gets the Central/InterCommunication path, the binding's security follows the URI scheme, and the
 * client presents this server's intercommunication certificate. It checks the other side's
 * certificate by peer trust. When a non-empty server id is given, every outgoing message also
 * carries that id in a client-session-id header.
 */
namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System;
    using System.Globalization;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Security;
    using VideoOS.EventServer.Shared.SessionHeader;
    using VideoOS.EventServer.Utils;
    using MapsClient = VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;

    /// <summary>
    /// Creates the clients of another event server's intercommunication service
    /// (Central/InterCommunication), which authenticates this server by its intercommunication
    /// client certificate, as the intercommunication web service hosts it.
    /// </summary>
    internal sealed class IntercommunicationCommandClientFactory : MapsClient.IIntercommunicationCommandClientFactory
    {
        public MapsClient.InterCommunicationCommandClient Create(string serverAddress, TimeSpan timeout, Guid wcfServerId)
        {
            var serverUri = new Uri(
                string.Format(CultureInfo.InvariantCulture, "{0}/Central/InterCommunication", serverAddress.TrimEnd('/')));
            // The service's identity must match this fixed SPN for the message-security handshake
            // to succeed.
            var serverEndpoint = new EndpointAddress(serverUri, EndpointIdentity.CreateSpnIdentity("CalbeviaCentralServerSide"));

            // Over https the transport encrypts and the certificate travels in the message; any
            // other scheme, such as http, relies on message security alone.
            var binding = new WSHttpBinding(serverUri.Scheme == Uri.UriSchemeHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message);
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
            // One timeout value governs opening, sending, receiving and closing alike.
            binding.CloseTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            binding.SendTimeout = timeout;

            var wcfClient = new MapsClient.InterCommunicationCommandClient(binding, serverEndpoint);
            wcfClient.ClientCredentials.ClientCertificate.Certificate = X509CertificatesTools.IntercommunicationPrivateClientCertificate;
            // PeerTrust accepts the server's certificate only if it is present in the Trusted
            // People store of the current user's store location.
            wcfClient.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.PeerTrust;
            wcfClient.ClientCredentials.ServiceCertificate.Authentication.TrustedStoreLocation = StoreLocation.CurrentUser;

            // An empty Guid means no session header is added at all.
            if (wcfServerId != Guid.Empty)
            {
                // The lambda captures wcfServerId and builds an untyped header named
                // client-session-id, in namespace csid, holding the id as a string.
                wcfClient.ChannelFactory.Endpoint.Behaviors.Add(
                    new CustomHeaderEndpointBehavior(
                        new MessageHeaderFactoryMethod(() =>
                            new MessageHeader<string>(wcfServerId.ToString()).GetUntypedHeader("client-session-id", "csid"))));
            }

            // The client is returned unopened; the caller owns it and must close or abort it.
            return wcfClient;
        }
    }
}
