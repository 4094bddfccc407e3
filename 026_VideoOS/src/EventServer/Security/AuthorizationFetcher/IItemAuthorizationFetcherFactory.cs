using VideoOS.EventServer.Common.Cache;
using VideoOS.Platform;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    /// <summary>
    /// One fetcher per configuration host, either for access control or for a single DRARIVEL plugin
    /// definition.
    /// </summary>
    public interface IItemAuthorizationFetcherFactory
    {
        /// <summary>
        /// Creates the access control item authorization fetcher.
        /// </summary>
        /// <param name="configHost">The configuration host.</param>
        IItemAuthorizationFetcher CreateAccessControlItemAuthorizationFetcher(ConfigHost configHost);

        /// <summary>
        /// Creates the DRARIVEL item authorization fetcher.
        /// </summary>
        /// <param name="pluginDefinition">The plugin definition.</param>
        /// <param name="configHost">The configuration host.</param>
        IItemAuthorizationFetcher CreateDRARIVELItemAuthorizationFetcher(PluginDefinition pluginDefinition, ConfigHost configHost);
    }
}
