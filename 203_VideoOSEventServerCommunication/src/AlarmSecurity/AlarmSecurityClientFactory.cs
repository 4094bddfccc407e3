/*
 * Chooses the kind of alarm security client for a server. Servers of type "XPE" and basic users
 * get the token-based client; everyone else gets the Windows-credential client.
 */
using VideoOS.EventServer.Communication.AlarmSecurity.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class AlarmSecurityClientFactory
    {
        public AlarmSecurityClientFactory()
        {
        }

        public AlarmSecurityClient Create(ServerId serverId, string address, int eventServerVersion)
        {
            // XPE servers get the token client without consulting the login cache.
            if (serverId.ServerType == "XPE")
            {
                return new AlarmSecurityClientToken(serverId, address, eventServerVersion);
            }
            else
            {
                LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
                // Basic users authenticate with a per-call token instead of a Windows credential,
                // so they get the token client as well.
                if (loginSettings.IsBasicUser)
                {
                    return new AlarmSecurityClientToken(serverId, address, eventServerVersion);
                }
                else
                {
                    return new AlarmSecurityClientCredentials(serverId, address, eventServerVersion);
                }
            }
        }
    }
}
