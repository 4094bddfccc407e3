/*
 * Picks the repository client class from the server's cached login settings: an OAuth connection
 * gets RepositoryClientToken and anything else RepositoryClientCredentials. If the server has no
 * settings, it throws LoginSettingsNotFoundException, so the manager caches nothing.
 */
using System;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.GisMapCommunication.Repository
{
    internal static class RepositoryClientFactory
    {
        internal static IRepositoryClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);

            if (settings == null)
            {
                throw new LoginSettingsNotFoundException(serverId);
            }

            if (settings.IsOAuthConnection)
            {
                return new RepositoryClientToken(serverId, requestTimeout, uri);
            }
            else
            {
                return new RepositoryClientCredentials(serverId, requestTimeout, uri);
            }
        }
    }
}
