using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An BasicOwnerInformationFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BasicOwnerInformationFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the BasicOwnerInformationFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="configurationItem">Wrapped configuration item</param>
        public BasicOwnerInformationFolder(ServerId serverId, ConfigurationItem configurationItem) : base(serverId, configurationItem) { }

        /// <summary>
        /// Creates an instance of the BasicOwnerInformationFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public BasicOwnerInformationFolder(ServerId serverId, string path) : base(serverId, path) { }
    }
}
