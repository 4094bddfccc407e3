using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An LoginProviderFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LoginProviderFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the LoginProviderFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="configurationItem">Wrapped configuration item</param>
        public LoginProviderFolder(ServerId serverId, ConfigurationItem configurationItem) : base(serverId, configurationItem) { }

        /// <summary>
        /// Creates an instance of the LoginProviderFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public LoginProviderFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Gets all instances of type LoginProvider as a list.
        /// </summary>
        public ICollection<LoginProvider> LoginProviders
        {
            get
            {
                List<LoginProvider> list = new List<LoginProvider>();
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "LoginProvider")
                        list.Add(new LoginProvider(ServerId, subItem));
                }
                return list;
            }
        }
    }
}
