/*
 * Asks a unit's connection service for the unit itself and its known peers. The client is built on
 * the shared wrapper with the fault-detail behavior and the stored credentials.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Communication.Clients
{
    public class ConnectionClientWrapper : ClientWrapper<ConnectionPortClient, ConnectionPort>
    {
        public ConnectionClientWrapper(Uri baseUri, String userName, String password) : base(baseUri, userName, password) { }
        protected override ConnectionPortClient CreateClient()
        {
            ConnectionPortClient client = new ConnectionPortClient(new VapixBinding(), new VapixEndpoint(this.BaseUri));

            client.ChannelFactory.Endpoint.Behaviors.Add(new FaultDetailBehavior());
            client.ClientCredentials.UserName.UserName = this.UserName;
            client.ClientCredentials.UserName.Password = this.Password;
            return client;
        }

        /// <summary>
        /// Makes one retried call. The unit's own entry comes first and the peers follow. The list
        /// is empty when the response has neither.
        /// </summary>
        public async Task<IEnumerable<Peer>> GetPeersAsync()
        {
            GetPeerListRequest request = new GetPeerListRequest();

            GetPeerListResponse response = await this.CallWithRetryAsync<GetPeerListResponse>(
                (client) => (callback, state) => client.BeginGetPeerList(request, callback, state),
                (client) => (result) => client.EndGetPeerList(result));

            List<Peer> peers = new List<Peer>();

            if (response.Self != null)
            {
                response.Self.LastKnownAddress = this.BaseUri.Host; // Get rid of garbage and/or unknown.  We will never believe what the unit says about itself.
                response.Self.ExpectedAddress = this.BaseUri.Host; // Ignore any thing the unit reports about itself. 
                peers.Add(response.Self);
            }

            if (response.Peer != null)
            {
                peers.AddRange(response.Peer);
            }

            return peers;
        }
    }
}
