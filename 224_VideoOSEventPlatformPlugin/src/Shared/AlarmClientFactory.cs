/*
 * Chooses the alarm client for a server: a server type equal to "XPE" gives AlarmClientToken, and
 * any other type gives AlarmClientCredentials, both built from the same server id and address.
 */
using System;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    public class AlarmClientFactory
    {
        public AlarmClientFactory()
        {
        }

        public IAlarmClient Create(ServerId serverId, String eventServerAddr)
        {
            if (serverId.ServerType == "XPE")
            {
                return new AlarmClientToken(serverId, eventServerAddr);
            }
            return new AlarmClientCredentials(serverId, eventServerAddr);
        }
    }
}
