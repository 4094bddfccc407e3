/*
 * Represents a folder whose only property lists its DeviceDriverSettings children. On each read it
 * calls Wrapper.Children(), keeps children whose ItemType is exactly "DeviceDriverSettings", and
 * builds each one with the folder's ServerId. The list is new each time and is empty when no child
 * matches.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The class represents an VideoOS.AddOn.Link AddOn.DeviceDriverSettingsFolder Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DeviceDriverSettingsFolder : IConfigurationItem
    {
        #region Public constructors section
        public DeviceDriverSettingsFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem deviceDriverSettingsFolder)
            : base(serverId, deviceDriverSettingsFolder)
        {

        }
        public DeviceDriverSettingsFolder(ServerId serverId, string path)
            : base(serverId, path)
        {

        }
        public DeviceDriverSettingsFolder(FQID fqid)
            : base(fqid)
        {

        }
        #endregion

        #region Public properties section
        /// <summary>
        /// Gets a list of all DeviceDriverSettings child nodes
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<DeviceDriverSettings> DeviceDriverSettings
        {
            get
            {
                var childs = Wrapper.Children();
                List<DeviceDriverSettings> childItems = new List<DeviceDriverSettings>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in childs)
                {
                    // Unlike the child items in DeviceDriverSettings, these entries use the
                    // two-argument constructor and get no parent wrapper.
                    if (childItem.ItemType == "DeviceDriverSettings")
                        childItems.Add(new DeviceDriverSettings(ServerId, childItem));
                }
                // The returned list is detached from the tree, so adding or removing entries
                // changes nothing on the server.
                return childItems;
            }
        }
        #endregion
    }
}
