/*
 * Builds repository proxies that identify the user by the login token sent in a message header
 * instead of Windows message credentials, with MTOM encoding.
 */
using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Repository.Client;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Repository
{
    public class RepositoryClientToken : RepositoryClientBase
    {
        public RepositoryClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        /// <summary>
        /// HTTPS gives transport security and plain HTTP none. Neither mode triggers the Windows
        /// credential setup in CreateWSHttpBindingCredentials, and FinalUri's path ends in
        /// Transport or None.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            get
            {
                return Uri.Scheme == Uri.UriSchemeHttps
                    ? SecurityMode.Transport
                    : SecurityMode.None;
            }
        }

        protected override WSMessageEncoding CurrentMessageEncoding
        {
            get
            {
                return WSMessageEncoding.Mtom;
            }
        }

        /// <summary>
        /// Creates a client that sends the login token in a message header.
        /// </summary>
        /// <returns>GisRepositoryCommandClient.</returns>
        protected override GisRepositoryCommandClient CreateClient()
        {
            System.ServiceModel.Channels.Binding binding = CreateWSHttpBindingCredentials();

            // The endpoint identity is an SPN built from Name. AddClientHeaderBehavior then adds
            // the Token header, whose value is read from the cached login settings each time the
            // header is built.
            var client = new GisRepositoryCommandClient(binding, new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
            AddClientHeaderBehavior(client);

            EnsureLargeObjectGraphsAllowed(client);

            return client;
        }
    }
}
