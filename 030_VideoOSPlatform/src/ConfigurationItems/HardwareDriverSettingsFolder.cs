using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDriverSettingsFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDriverSettingsFolder : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDriverSettingsFolder' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareDriverSettingsFolder">The parent 'HardwareDriverSettings' item.</param>        
        public HardwareDriverSettingsFolder(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDriverSettingsFolder) : base(serverId, hardwareDriverSettingsFolder)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriverSettingsFolder' item using the provided 'serverId' item and the path
        /// to the 'HardwareDriverSettings' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwareDriverSettings' item's path is defined as: "HardwareDriverSettingsFolder[HardwareDriverSettings.Path='<HardwareDriverSettings.Path>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwareDriverSettings' item in the configuration hierarchy.</param>
        public HardwareDriverSettingsFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDriverSettingsFolder' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwareDriverSettings' item.</param>
        public HardwareDriverSettingsFolder(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwareDriverSettings'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwareDriverSettings> HardwareDriverSettings
        {
            get
            {
                // Fetched again on every read; the result is not cached.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwareDriverSettings> list = new List<HardwareDriverSettings>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Only exact "HardwareDriverSettings" children are listed; other types are
                    // ignored.
                    if (item.ItemType == "HardwareDriverSettings")
                    {
                        // Built as a standalone top-level item, without the folder wrapper as
                        // parent.
                        list.Add(new HardwareDriverSettings(ServerId, item));
                    }
                }
                // Empty when the folder has no settings children.
                return list;
            }
        }

        #endregion
    }
}
