/*
 * Chooses the alarm client variant for a server: XPE servers always get the token client, and
 * other servers get it only when their cached login settings mark a basic user, otherwise the
 * Windows-credential client.
 */
namespace VideoOS.EventServer.Communication.AlarmClient
{
    using VideoOS.Platform;
    using VideoOS.Platform.Login;

    public class AlarmClientFactory
    {
        public AlarmClientFactory()
        {
        }

        public AlarmClient Create(ServerId serverId, string eventServerAddress, int eventServerVersion)
        {
            if (serverId.ServerType == "XPE") return new AlarmClientToken(serverId, eventServerAddress, eventServerVersion);

            var loginSetting = LoginSettingsCache.GetLoginSettings(serverId);

            return loginSetting.IsBasicUser ? (AlarmClient)new AlarmClientToken(serverId, eventServerAddress, eventServerVersion) : new AlarmClientCredentials(serverId, eventServerAddress, eventServerVersion);
        }
    }
}
