/*
 * Picks the notification client class from the server's cached login settings: an OAuth connection
 * gets NotificationClientToken and anything else NotificationClientCredentials. If the server has
 * no settings, it throws LoginSettingsNotFoundException, so the manager caches nothing for that
 * request.
 */
using System;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication.Notification
{
    internal static class NotificationClientFactory
    {
        internal static INotificationClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);

            if (settings == null)
            {
                throw new LoginSettingsNotFoundException(serverId);
            }

            if (settings.IsOAuthConnection)
            {
                return new NotificationClientToken(serverId, requestTimeout, uri);
            }
            else
            {
                return new NotificationClientCredentials(serverId, requestTimeout, uri);
            }
        }
    }
}
