/*
 * Fetches configuration items from a server's Configuration API, obtaining the client for each
 * call through that server's configuration manager.
 */
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Reads configuration items straight from the Configuration API of a server.
    /// </summary>
    internal static class ConfigurationService
    {
        internal static ConfigurationItem GetItem(ServerId serverId, string path)
        {
            return Client(serverId).GetItem(path);
        }

        internal static ConfigurationItem[] GetChildren(ServerId serverId, string path)
        {
            // A null result becomes an empty array, so callers can enumerate children without a
            // null check.
            return Client(serverId).GetChildItems(path) ?? new ConfigurationItem[0];
        }

        private static IConfigurationClientDecorator Client(ServerId serverId)
        {
            return ConfigurationApiUtil.GetConfiguration(serverId).ConfigurationApiManager.GetConfigurationClient(serverId, "ConfigAPI");
        }
    }
}
