using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Shared.AlarmSecurity
{
    /// <summary>
    /// An alarm security client factory is used to create alarm security clients. 
    /// It creates a client that uses client tokens when the server type is "XPE",
    /// and a client that uses client credentials otherwise.
    /// </summary>
    public class AlarmSecurityClientFactory
    {
        /// <summary>
        /// Only the exact, case-sensitive server type "XPE" gets the token client; every other
        /// type, including null, falls back to the credentials client.
        /// </summary>
        public IAlarmSecurityClient Create(ServerId serverId, string address)
        {
            string serverType = serverId.ServerType;

            switch (serverType)
            {
                case "XPE":
                    return new AlarmSecurityClientToken(serverId, address);
            }

            return new AlarmSecurityClientCredentials(address);
        }
    }
}
