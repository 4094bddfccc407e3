using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An UserFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the UserFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="configurationItem">Wrapped configuration item</param>
        public UserFolder(ServerId serverId, ConfigurationItem configurationItem) : base(serverId, configurationItem) { }

        /// <summary>
        /// Creates an instance of the UserFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public UserFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Gets all instances of type User as a list.
        /// </summary>
        public ICollection<User> Users
        {
            get
            {
                List<User> list = new List<User>();
                foreach (ConfigurationItem subItem in Wrapper.Children())
                {
                    if (subItem.ItemType == "User")
                        list.Add(new User(ServerId, subItem));
                }
                return list;
            }
        }
    }
}
