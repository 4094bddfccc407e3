/*
 * Item client for non-OAuth connections, which signs in with the cached Windows network credential
 * for the server. Over https it uses TransportWithMessageCredential, otherwise message security.
 * The endpoint identity is the SPN derived from the final URI.
 */
using System;
using System.ServiceModel;

using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Item.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication.Item
{
    public class ItemClientCredentials : ItemClientBase
    {
        public ItemClientCredentials(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// The mode depends only on the URI scheme. An https address gets
        /// TransportWithMessageCredential; an http address, for example, gets Message.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode => Uri.Scheme == Uri.UriSchemeHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;

        protected override WSMessageEncoding CurrentMessageEncoding => WSMessageEncoding.Text;

        protected override GisItemCommandClient CreateClient()
        {
            var client = new GisItemCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(VideoOS.Platform.Util.SpnFactory.GetSpn(FinalUri))));
            // Settings are read when each client is created, so missing settings surface as
            // LoginSettingsNotFoundException at that point.
            var loginSettings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSettings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }
            if (loginSettings.IsOAuthIdentity)
            {
                // An OAuth identity is rejected here; only NetworkCredential logins are supported
                // by this client.
                throw new NotImplementedException("MAP: ItemClientCredential missing implementtion for OAuth");
            }
            else
            {
                client.ClientCredentials.Windows.ClientCredential = loginSettings.NetworkCredential;
            }
            EnsureLargeObjectGraphsAllowed(client);
            return client;
        }
    }
}
