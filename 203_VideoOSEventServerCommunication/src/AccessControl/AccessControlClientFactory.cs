using System;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Creates the access control client for a server: token based for XPE servers and basic
    /// users, Windows credentials otherwise (as the alarm and map client factories choose).
    /// </summary>
    public static class AccessControlClientFactory
    {
        public static AccessControlClient Create(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
        {
            if (serverId.ServerType == "XPE")
                return new AccessControlClientToken(serverId, eventServerVersion, uri, requestTimeout);

            LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);

            if (settings.IsBasicUser)
                return new AccessControlClientToken(serverId, eventServerVersion, uri, requestTimeout);

            return new AccessControlClientCredentials(serverId, eventServerVersion, uri, requestTimeout);
        }
    }
}
