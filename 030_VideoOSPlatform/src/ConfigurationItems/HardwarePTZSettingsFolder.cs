using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwarePtzSettingsFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwarePtzSettingsFolder : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwarePtzSettingsFolder' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwarePtzSettingsFolder">The parent 'HardwarePtzSettings' item.</param>        
        public HardwarePtzSettingsFolder(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwarePtzSettingsFolder) : base(serverId, hardwarePtzSettingsFolder)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwarePtzSettingsFolder' item using the provided 'serverId' item and the path
        /// to the 'HardwarePtzSettings' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwarePtzSettings' item's path is defined as: "HardwarePtzSettingsFolder[HardwarePtzSettings.Path='<HardwarePtzSettings.Path>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwarePtzSettings' item in the configuration hierarchy.</param>
        public HardwarePtzSettingsFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwarePtzSettingsFolder' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwarePtzSettings' item.</param>
        public HardwarePtzSettingsFolder(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwarePtzSettings'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwarePtzSettings> HardwarePtzSettings
        {
            get
            {
                // A fresh request for the children each time the property is read.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwarePtzSettings> list = new List<HardwarePtzSettings>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Only exact "HardwarePtzSettings" children are wrapped.
                    if (item.ItemType == "HardwarePtzSettings")
                    {
                        // Each entry is a standalone item, not tied to this folder's wrapper.
                        list.Add(new HardwarePtzSettings(ServerId, item));
                    }
                }
                // An empty list, not null, when nothing matches.
                return list;
            }
        }

        #endregion
    }
}
