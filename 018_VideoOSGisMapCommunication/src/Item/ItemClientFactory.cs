/*
 * Picks the item client type from the server's cached login settings: the token client for OAuth
 * connections, the credentials client otherwise.
 */
using System;

using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication.Item
{
    internal static class ItemClientFactory
    {
        internal static IItemClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
            if (loginSettings == null)
            {
                // Missing settings fail early, before any client is built.
                throw new LoginSettingsNotFoundException(serverId);
            }
            if (loginSettings.IsOAuthConnection)
            {
                return new ItemClientToken(serverId, requestTimeout, uri);
            }
            else
            {
                return new ItemClientCredentials(serverId, requestTimeout, uri);
            }
        }
    }
}
