/*
 * Chooses the map client for an event server. Versions 1 and below are rejected with an exception,
 * a server type of "XPE" gets the token-based client, and any other type gets the credentials
 * client.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Shared.MapClient
{
    public class MapClientFactory
    {
        public MapClientFactory()
        {            
        }

        public IMapClient Create(ServerId serverId, string address, int eventServerVersion)
        {
            if (eventServerVersion <= 1)
            {
                throw new Exception("This version of the event server is not supported in the plugin");
            }
            // Switch on a string uses exact, case-sensitive matching, so "xpe" falls through to
            // the credentials client.
            switch (serverId.ServerType)
            {
                case "XPE":
                    return new MapClientToken2(serverId, address, eventServerVersion);
            }
            return new MapClientCredentials(serverId, address, eventServerVersion);
        }
    }
}
