/*
 * Builds repository proxies that authenticate with the Windows credential from the server's login
 * settings, using message security and MTOM encoding over a WSHttpBinding.
 */
using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Repository.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.GisMapCommunication.Repository
{
    public class RepositoryClientCredentials : RepositoryClientBase
    {
        public RepositoryClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        /// <summary>
        /// HTTPS selects transport security with message credentials and plain HTTP selects message
        /// security; both make CreateWSHttpBindingCredentials set up Windows message credentials.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            get
            {
                return Uri.Scheme == Uri.UriSchemeHttps
                    ? SecurityMode.TransportWithMessageCredential
                    : SecurityMode.Message;
            }
        }

        protected override WSMessageEncoding CurrentMessageEncoding
        {
            get
            {
                // MTOM sends binary content as raw MIME parts rather than base64 text.
                return WSMessageEncoding.Mtom;
            }
        }

        /// <summary>
        /// Creates a client that authenticates with Windows credentials.
        /// </summary>
        /// <returns>GisRepositoryCommandClient.</returns>
        protected override GisRepositoryCommandClient CreateClient()
        {
            System.ServiceModel.Channels.Binding binding = CreateWSHttpBindingCredentials();

            // The SPN from FinalUri is set as the endpoint identity, naming the service principal
            // that Windows negotiation authenticates to.
            string spn = SpnFactory.GetSpn(FinalUri);

            var endpointAddress = new EndpointAddress(FinalUri, CreateSpnIdentity(spn));
            var client = new GisRepositoryCommandClient(binding, endpointAddress);
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);

            if (settings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }

            if (settings.IsOAuthIdentity)
            {
                // Not implemented yet
                throw new NotImplementedException("MAP: RepositoryClientCredential missing implementtion for OAuth");
            }
            else
            {
                // This NetworkCredential from the login settings is what the Windows message
                // credentials present.
                client.ClientCredentials.Windows.ClientCredential = settings.NetworkCredential;
            }

            // Applied before returning, so the graph limit is in place before the proxy's first
            // call.
            EnsureLargeObjectGraphsAllowed(client);

            return client;
        }
    }
}
