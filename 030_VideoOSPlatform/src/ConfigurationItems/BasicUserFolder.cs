using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An BasicUserFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BasicUserFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the BasicUserFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="configurationItem">Wrapped configuration item</param>
        public BasicUserFolder(ServerId serverId, ConfigurationItem configurationItem) : base(serverId, configurationItem) { }

        /// <summary>
        /// Creates an instance of the BasicUserFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public BasicUserFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Gets all instances of type BasicUser as a list.
        /// </summary>
        public ICollection<BasicUser> BasicUsers
        {
            get
            {
                List<BasicUser> list = new List<BasicUser>();
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "BasicUser")
                        list.Add(new BasicUser(ServerId, subItem));
                }
                return list;
            }
        }
    }
}
