using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDeviceEvents
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDeviceEventFolder : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDeviceEvents' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareDeviceEventFolder">The parent 'HardwareDeviceEvent' item.</param>        
        public HardwareDeviceEventFolder(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDeviceEventFolder) : base(serverId, hardwareDeviceEventFolder)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDeviceEvents' item using the provided 'serverId' item and the path
        /// to the 'HardwareDeviceEvent' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwareDeviceEvent' item's path is defined as: "HardwareDeviceEventFolder[HardwareDeviceEvent.Id='<HardwareDeviceEvent.Id>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwareDeviceEvent' item in the configuration hierarchy.</param>
        public HardwareDeviceEventFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDeviceEvents' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwareDeviceEvent' item.</param>
        public HardwareDeviceEventFolder(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwareDeviceEvent'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwareDeviceEvent> HardwareDeviceEvents
        {
            get
            {
                // Children are fetched on every read, so each call may reach the server and
                // returns a fresh list.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwareDeviceEvent> list = new List<HardwareDeviceEvent>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Only children of type "HardwareDeviceEvent" are kept; other child types are
                    // skipped.
                    if (item.ItemType == "HardwareDeviceEvent")
                    {
                        // Built without a parent wrapper, so each entry is a standalone item on
                        // the same server.
                        list.Add(new HardwareDeviceEvent(ServerId, item));
                    }
                }
                // An empty list comes back when there are no matching children; null is never
                // returned here.
                return list;
            }
        }

        #endregion
    }
}
