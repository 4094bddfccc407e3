/*
 * Chooses a configuration client for a server: token-based when the server type is "XPE",
 * credential-based for every other type.
 */
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    public class ConfigurationClientFactory
    {
        public ConfigurationClientFactory()
        {
        }

        public IConfigurationClient Create(ServerId serverId, string addr, int eventServerVersion)
        {
            // The comparison is exact and case-sensitive, so "xpe" falls through to the
            // credentials client.
            switch (serverId.ServerType)
            {
                case "XPE":
                    return new ConfigurationClientToken(serverId, addr, eventServerVersion);
                default:
                    return new ConfigurationClientCredentials(serverId, addr, eventServerVersion);
            }
        }
    }
}
