using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDriverSettings
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDriverSettings : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDriverSettings' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareDriverSettings">The parent 'HardwareDriverSettings' item.</param>        
        public HardwareDriverSettings(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDriverSettings) : base(serverId, hardwareDriverSettings)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriverSettings' item using the provided 'serverId' item and the path
        /// to the 'HardwareDriverSettings' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwareDriverSettings' item's path is defined as: "HardwareDriverSettingsFolder[HardwareDriverSettings.Path='<HardwareDriverSettings.Path>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwareDriverSettings' item in the configuration hierarchy.</param>
        public HardwareDriverSettings(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriverSettings' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwareDriverSettings' item.</param>
        public HardwareDriverSettings(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwareDriverSettingsChildItem'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwareDriverSettingsChildItem> HardwareDriverSettingsChildItems
        {
            get
            {
                // Both collection properties on this item fetch the children again on each read.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwareDriverSettingsChildItem> list = new List<HardwareDriverSettingsChildItem>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Children of type "HardwareDriverSettings" are wrapped as child items, not as
                    // this class.
                    if (item.ItemType == "HardwareDriverSettings")
                    {
                        // The parent wrapper is passed along, so the child's values are reached
                        // through this item.
                        list.Add(new HardwareDriverSettingsChildItem(ServerId, item, Wrapper));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Collection of builtin child items 'PTZChildItem'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PTZChildItem> PTZChildItems
        {
            get
            {
                // A separate fetch; reading both collections calls for the children twice.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<PTZChildItem> list = new List<PTZChildItem>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Only children whose type is exactly "PTZ" become PTZ child items.
                    if (item.ItemType == "PTZ")
                    {
                        // Shares this item's wrapper as parent, as the settings children do.
                        list.Add(new PTZChildItem(ServerId, item, Wrapper));
                    }
                }
                return list;
            }
        }
        #endregion
    }
}
