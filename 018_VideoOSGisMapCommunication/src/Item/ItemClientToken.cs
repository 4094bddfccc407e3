/*
 * Item client for OAuth connections. It uses transport security over https and none over http,
 * takes its endpoint identity from the service Name rather than from the URI, and adds a client
 * header behavior before the large-object-graph setting is applied.
 */
using System;
using System.ServiceModel;

using VideoOS.GisMapCommunication.Item.Client;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Item
{
    public class ItemClientToken : ItemClientBase
    {
        public ItemClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// Transport security only for https; an http URI runs with SecurityMode.None.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode => Uri.Scheme == Uri.UriSchemeHttps ? SecurityMode.Transport : SecurityMode.None;

        protected override WSMessageEncoding CurrentMessageEncoding => WSMessageEncoding.Text;

        protected override GisItemCommandClient CreateClient()
        {
            // The SPN identity comes from Name ("GisItemService"), not from FinalUri as in the
            // credentials client.
            GisItemCommandClient client = new GisItemCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
            AddClientHeaderBehavior(client);
            EnsureLargeObjectGraphsAllowed(client);
            return client;
        }
    }
}
