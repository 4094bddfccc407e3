using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwarePtzSettings
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwarePtzSettings : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwarePtzSettings' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwarePtzSettings">The parent 'HardwarePtzSettings' item.</param>        
        public HardwarePtzSettings(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwarePtzSettings) : base(serverId, hardwarePtzSettings)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwarePtzSettings' item using the provided 'serverId' item and the path
        /// to the 'HardwarePtzSettings' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwarePtzSettings' item's path is defined as: "HardwarePtzSettingsFolder[HardwarePtzSettings.Path='<HardwarePtzSettings.Path>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwarePtzSettings' item in the configuration hierarchy.</param>
        public HardwarePtzSettings(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwarePtzSettings' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwarePtzSettings' item.</param>
        public HardwarePtzSettings(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwarePtzDeviceSettingChildItem'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwarePtzDeviceSettingChildItem> HardwarePtzDeviceSettingChildItems
        {
            get
            {
                // Children are fetched again on each read.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwarePtzDeviceSettingChildItem> list = new List<HardwarePtzDeviceSettingChildItem>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // The server type is "HardwarePtzDeviceSetting", without the ChildItem suffix.
                    if (item.ItemType == "HardwarePtzDeviceSetting")
                    {
                        // The parent wrapper is passed so each setting is reached through this
                        // item.
                        list.Add(new HardwarePtzDeviceSettingChildItem(ServerId, item, Wrapper));
                    }
                }
                // Empty when the hardware has no PTZ device settings.
                return list;
            }
        }
        #endregion
    }
}
