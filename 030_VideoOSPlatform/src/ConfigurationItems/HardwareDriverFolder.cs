using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Configuration item for HardwareDrivers
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDriverFolder : IConfigurationItem
    {
        #region Private fields

        #endregion

        #region Public Constructors

        /// <summary>
        /// Class constructor, creating an instance of a 'HardwareDrivers' item that represents the parent item in the configuration hierarchy.
        /// </summary>
        /// <param name="serverId">The parent 'serverId' item.</param>
        /// <param name="hardwareDriverFolder">The parent 'HardwareDriver' item.</param>        
        public HardwareDriverFolder(ServerId serverId, ConfigurationApi.ClientService.ConfigurationItem hardwareDriverFolder) : base(serverId, hardwareDriverFolder)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDrivers' item using the provided 'serverId' item and the path
        /// to the 'HardwareDriver' item. The path is structured as a sequence of item type / item path pairs, with each
        /// pair separated by a slash. For instance, the 'HardwareDriver' item's path is defined as: "HardwareDriverFolder[HardwareDriver.Id='<HardwareDriver.Id>']".
        /// </summary>
        /// <param name="serverId">The Parent 'serverId' item.</param>
        /// <param name="path">The path to the 'HardwareDriver' item in the configuration hierarchy.</param>
        public HardwareDriverFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Class constructor, instantiating the 'HardwareDrivers' item using a Fully Qualified Identifier
        /// </summary>
        /// <param name="fqid">The FQID addressing a 'HardwareDriver' item.</param>
        public HardwareDriverFolder(FQID fqid) : base(fqid)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Collection of builtin child items 'HardwareDriver'
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwareDriver> HardwareDrivers
        {
            get
            {
                // Every read makes a new call for the children; cache the result if it is used in
                // a loop.
                ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwareDriver> list = new List<HardwareDriver>();
                foreach (ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // The type name is compared case-sensitively, so only exact "HardwareDriver"
                    // entries are kept.
                    if (item.ItemType == "HardwareDriver")
                    {
                        // Each driver gets its own wrapper, not tied to this folder's wrapper.
                        list.Add(new HardwareDriver(ServerId, item));
                    }
                }
                // The returned list is a snapshot; adding to it changes nothing on the server.
                return list;
            }
        }

        #endregion
    }
}
