using VideoOS.ConfigurationApi.ClientService;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An LayoutGroupFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LayoutGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the LayoutGroupFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="layoutGroupFolder">Wrapped configuration item</param>
        public LayoutGroupFolder(ServerId serverId, ConfigurationItem layoutGroupFolder) : base(serverId, layoutGroupFolder) { }

        /// <summary>
        /// Creates an instance of the LayoutGroupFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public LayoutGroupFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the LayoutGroupFolder class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public LayoutGroupFolder(FQID fqid) : base(fqid) { }

        /// <summary>
        /// Creates an instance of the LayoutGroupFolder class for creation of new child items
        /// </summary>
        public LayoutGroupFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/LayoutGroupFolder") { }

        #region Child Item Lists
        /// <summary>
        /// Gets all instances of type LayoutGroup as a list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<LayoutGroup> LayoutGroups
        {
            get
            {
                // A fresh list on every read; it is empty, not null, when there are no layout
                // groups.
                ConfigurationItem[] subItems = Wrapper.Children();
                List<LayoutGroup> list = new List<LayoutGroup>();
                foreach (ConfigurationItem subItem in subItems)
                {
                    if (subItem.ItemType == "LayoutGroup")
                        list.Add(new LayoutGroup(ServerId, subItem));
                }
                return list;
            }
        }
        #endregion Child Item Lists
    }
}
