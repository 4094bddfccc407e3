/*
 * Builds a client for the inter-communication command service at a given server address. The
 * client gets the shared binding, one timeout applied to all four binding timeouts, and an
 * unlimited object-graph size for every serialized operation. If a server id is given, it also
 * carries a session header.
 */
namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
    using VideoOS.EventServer.Shared.SessionHeader;

    internal sealed class IntercommunicationCommandTokenClientFactory : IIntercommunicationCommandTokenClientFactory
    {
        #region Constants

        /// <summary>
        /// Applied to each operation's DataContractSerializer behavior, which lifts the item-count
        /// limit on large responses.
        /// </summary>
        private readonly int MAX_ITEMS_IN_OBJECT_GRAPH = int.MaxValue;
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;

        #endregion

        public InterCommunicationCommandTokenClient Create(
            string serverAddress,
            TimeSpan timeout,
            Guid wcfServerId)
        {
            // The endpoint identity is a fixed SPN that is passed to the EndpointAddress with the
            // URI.
            var clientIdentity =
                EndpointIdentity.CreateSpnIdentity("CalbeviaCentralServerSide");

            var serverUri = new Uri(
                string.Format(CultureInfo.InvariantCulture, "{0}/Central/InterCommCommandToken", serverAddress.TrimEnd('/')));

            var serverEndpoint = new EndpointAddress(serverUri, clientIdentity);
            var binding = Configuration.BindingFactory.CreateBasicHttpBindingToken(serverUri.Scheme == Uri.UriSchemeHttps);

            // Open, close, send and receive all use the caller's single timeout value.
            binding.CloseTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            binding.SendTimeout = timeout;

            binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            
            var wcfClient =
                new InterCommunicationCommandTokenClient(binding, serverEndpoint);
            foreach (var operation in wcfClient.Endpoint.Contract.Operations)
            {
                // Operations without a DataContractSerializer behavior are left as they are.
                var operationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (operationBehavior != null)
                {
                    operationBehavior.MaxItemsInObjectGraph = MAX_ITEMS_IN_OBJECT_GRAPH;
                }
            }

            // Guid.Empty means no session header. Any other id is written as a string header named
            // "client-session-id" in namespace "csid" by the factory method given to
            // CustomHeaderEndpointBehavior.
            if (wcfServerId != Guid.Empty)
            {
                wcfClient.ChannelFactory.Endpoint.Behaviors.Add(
                    new CustomHeaderEndpointBehavior(
                        new MessageHeaderFactoryMethod(() =>
                            new MessageHeader<string>(wcfServerId.ToString()).GetUntypedHeader("client-session-id", "csid"))));
            }

            return wcfClient;
        }
    }
}
