/*
 * Picks the map client for an event server. Versions 1 and below are rejected. Servers of type XPE
 * get the token client without any login settings lookup. For other servers, the cached login
 * settings decide: basic users get the token client and everyone else gets the Windows-credential
 * client.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Map
{
    public class MapClientFactory
    {
        public MapClientFactory()
        {
        }

        public MapClient Create(ServerId serverId, string address, int eventServerVersion)
        {
            if (eventServerVersion <= 1)
                throw new Exception("This version of the event server is not supported in the plugin");

            if (serverId.ServerType == "XPE")
                return new MapClientToken2(serverId, address, eventServerVersion);

            LoginSettings settings = LoginSettingsCache.GetLoginSettings(serverId);

            if (settings.IsBasicUser)
                return new MapClientToken2(serverId, address, eventServerVersion);
            else
                return new MapClientCredentials(serverId, address, eventServerVersion);
        }
    }
}
