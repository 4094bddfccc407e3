using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item type SystemAddressFolder from Management Server
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SystemAddressFolder : IConfigurationItem
    {
        /// <summary>
        /// Create a SystemAddressFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="systemAddressFolder">Configuration item retrieved from another item</param>
        public SystemAddressFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem systemAddressFolder) : base(serverId, systemAddressFolder)
        {
        }

        /// <summary>
        /// Create a SystemAddressFolder configuration item
        /// </summary>
        /// <param name="serverId">The server id to where this instance should point.</param>
        /// <param name="path">Configuration item path</param>
        public SystemAddressFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a SystemAddressFolder configuration item
        /// </summary>
        /// <param name="fqid">The fqid to where this instance should point.</param>
        public SystemAddressFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Create a SystemAddressFolder configuration item    
        /// </summary>
        public SystemAddressFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, @"/SystemAddressFolder")
        {
        }

        /// <summary>
        /// Childs of type SystemAddress
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<SystemAddressChildItem> SystemAddressChildItems
        {
            get
            {
                // Queried from the server on every access.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = Wrapper.Children();
                List<SystemAddressChildItem> systemAddressChildItems = new List<SystemAddressChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
                {
                    // Only children of type "SystemAddress" are wrapped, each with this folder's
                    // wrapper as its parent.
                    if (item.ItemType == "SystemAddress")
                    {
                        systemAddressChildItems.Add(new SystemAddressChildItem(ServerId, item, Wrapper));
                    }
                }
                return systemAddressChildItems;
            }
        }
    }
}
