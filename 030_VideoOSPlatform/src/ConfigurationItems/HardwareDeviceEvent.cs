using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item definition for HardwareDeviceEvent.
    /// This item is read only - it is not possible to add or remove this item, or to modify any properties.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareDeviceEvent : IConfigurationItem
    {
        /// <summary>
        /// Create instance of <see cref="HardwareDeviceEvent"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="hardwareDeviceEvent">The underlying ConfigurationItem object, created by the caller.</param>
        public HardwareDeviceEvent(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem hardwareDeviceEvent) : base(serverId, hardwareDeviceEvent)
        { }

        /// <summary>
        /// Create instance of <see cref="HardwareDeviceEvent"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="path">The unique path to this item - that is "ItemType/ItemId".</param>
        public HardwareDeviceEvent(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Create instance of <see cref="HardwareDeviceEvent"/>
        /// </summary>
        /// <param name="fqid">Must be set and point to an existing item.</param>
        public HardwareDeviceEvent(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Retrieve the possible HardwareDeviceEventChildItem items - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<HardwareDeviceEventChildItem> HardwareDeviceEventChildItems
        {
            get
            {
                // Children are fetched anew on every access, and a new list is built each time.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                List<HardwareDeviceEventChildItem> returnMe = new List<HardwareDeviceEventChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // Children are matched by the "HardwareDeviceEvent" item type, not a
                    // child-item type name. Each one is wrapped together with this item's wrapper
                    // as its parent.
                    if (item.ItemType == "HardwareDeviceEvent") // HardwareDeviceEventChildItem.ItemTypeName
                    {
                        returnMe.Add(new HardwareDeviceEventChildItem(ServerId, item, Wrapper));
                    }
                }
                // The result is empty, not null, when no child matches.
                return returnMe;
            }
        }
    }
}
