/*
 * Builds notification proxies that authenticate with the Windows credential from the server's
 * login settings, using message security and text encoding over a WSHttpBinding.
 */
using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Notification.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.GisMapCommunication.Notification
{
    public class NotificationClientCredentials : NotificationClientBase
    {
        public NotificationClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        /// <summary>
        /// HTTPS selects transport security with message credentials and plain HTTP selects message
        /// security; both make the base binding use Windows message credentials.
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
                return WSMessageEncoding.Text;
            }
        }

        /// <summary>
        /// Creates a client that authenticates with Windows credentials.
        /// </summary>
        /// <returns>GisNotificationCommandClient.</returns>
        protected override GisNotificationCommandClient CreateClient()
        {
            System.ServiceModel.Channels.Binding binding = CreateWSHttpBindingCredentials();

            // The SPN derived from FinalUri becomes the endpoint identity, which Windows
            // negotiation uses to name the service principal it authenticates to.
            string spn = SpnFactory.GetSpn(FinalUri);

            var endpointAddress = new EndpointAddress(FinalUri, CreateSpnIdentity(spn));
            var client = new GisNotificationCommandClient(binding, endpointAddress);
            // Settings are read from the cache again here; a missing entry throws
            // LoginSettingsNotFoundException before the proxy is returned.
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);

            if (settings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }

            if (settings.IsOAuthIdentity)
            {
                // Not implemented yet
                throw new NotImplementedException("MAP: NotificationClientCredential missing implementtion for OAuth");
            }
            else
            {
                client.ClientCredentials.Windows.ClientCredential = settings.NetworkCredential;
            }

            // Applied before returning, so the graph limit is in place before the proxy's first
            // call.
            EnsureLargeObjectGraphsAllowed(client);

            return client;
        }
    }
}
