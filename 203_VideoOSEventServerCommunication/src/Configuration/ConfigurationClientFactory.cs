using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.Configuration
{
    /// <summary>
    /// Chooses the client implementation from the server type reported for the target server.
    /// </summary>
    public class ConfigurationClientFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationClientFactory"/> class.
        /// </summary>
        public ConfigurationClientFactory()
        {
        }

        /// <summary>
        /// Creates a configuration client for the specified server.
        /// </summary>
        /// <param name="serverId">Server id.</param>
        /// <param name="addr">The addr.</param>
        /// <param name="eventServerVersion">The event server version.</param>
        /// <returns></returns>
        public ConfigurationClient Create(ServerId serverId, string addr, int eventServerVersion)
        {
            switch (serverId.ServerType)
            {
                // Only this exact server type string gets the token-based client. Any other value,
                // including a different letter case, falls through to the Windows-credential
                // client.
                case "XPE":
                    return new ConfigurationClientToken(serverId, addr, eventServerVersion);
                default:
                    return new ConfigurationClientCredentials(serverId, addr, eventServerVersion);
            }
        }
    }
}
