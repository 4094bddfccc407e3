/*
 * Presents a device driver settings node as typed children, found by scanning Wrapper.Children()
 * and matching each child's ItemType against a fixed string. The single-child getters return a new
 * object for the first match, or null when none matches. StreamChildItems instead gathers every
 * "Stream" child into a new list, which is empty when there are none. Every getter calls
 * Children() again and builds fresh objects, so two reads return distinct instances. Child items
 * receive the parent Wrapper, and DeviceDriverSettingsChildItem builds its Properties view once
 * per instance in each constructor.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The class represents an VideoOS.AddOn.Link AddOn.DeviceDriverSettings Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DeviceDriverSettings : IConfigurationItem
    {
        #region Public constructors section
        public DeviceDriverSettings(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem deviceDriverSettings)
            : base(serverId, deviceDriverSettings)
        {
        }
        public DeviceDriverSettings(ServerId serverId, string path)
            : base(serverId, path)
        {
        }
        public DeviceDriverSettings(FQID fqid)
            : base(fqid)
        {
        }
        #endregion

        #region Public properties section
        /// <summary>
        /// Gets a new DeviceDriverSettingChildItem child node
        /// </summary>
        public DeviceDriverSettingsChildItem DeviceDriverSettingsChildItem
        {
            // A child of type "DeviceDriverSettings" sits under this DeviceDriverSettings node,
            // but it is returned as the separate DeviceDriverSettingsChildItem class.
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    // String == is an ordinal, case-sensitive match, so the ItemType must equal
                    // "DeviceDriverSettings" exactly.
                    if (childItem.ItemType == "DeviceDriverSettings")
                        return new DeviceDriverSettingsChildItem(ServerId, childItem, Wrapper);
                }
                // Reached when no child has the type; the same holds for the PTZ and
                // PTZSessionTimeout getters.
                return null;
            }
        }
        /// <summary>
        /// Gets a new PTZChildItem child node
        /// </summary>
        public PTZChildItem PTZChildItem
        {
            get
            {
                // Only the first child of type "PTZ" is used; any later ones are ignored.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "PTZ")
                        return new PTZChildItem(ServerId, childItem, Wrapper);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets a new PTZSessionTimeoutChildItem child node
        /// </summary>
        public PTZSessionTimeoutChildItem PTZSessionTimeoutChildItem
        {
            get
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in Wrapper.Children())
                {
                    if (childItem.ItemType == "PTZSessionTimeout")
                        return new PTZSessionTimeoutChildItem(ServerId, childItem, Wrapper);
                }
                return null;
            }
        }
        /// <summary>
        /// Gets a new StreamChildItem child node
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public System.Collections.Generic.ICollection<StreamChildItem> StreamChildItems
        {
            get
            {
                var childs = Wrapper.Children();
                // A new list is built on each read, so changing it does not alter the
                // configuration tree.
                List<StreamChildItem> childItems = new List<StreamChildItem>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem childItem in childs)
                {
                    // Children of other types are skipped; for example, three Stream children and
                    // one PTZ child give a list of three.
                    if (childItem.ItemType == "Stream")
                        childItems.Add(new StreamChildItem(ServerId, childItem, Wrapper));
                }
                return childItems;
            }
        }

        #endregion
    }

    [ExcludeFromCodeCoverage]
    public class DeviceDriverSettingsChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// This view is assigned in every constructor and never replaced, so Properties returns the
        /// same object for the life of the item.
        /// </summary>
        private ConfigurationApiProperties _properties;

        internal DeviceDriverSettingsChildItem(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem deviceDriverSettingsChildItem, VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper parentWrapper)
            : base(serverId, deviceDriverSettingsChildItem, parentWrapper)
        {
            // This line uses the Wrapper that is available once the base constructor has run; the
            // other two constructors repeat the same step.
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        public DeviceDriverSettingsChildItem(ServerId serverId, string path)
            : base(serverId, path)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }
        public DeviceDriverSettingsChildItem(FQID fqid)
            : base(fqid)
        {
            _properties = new ConfigurationApiProperties(Wrapper);
        }

        /// <summary>
        /// Gets the list of available device properties
        /// </summary>
        public ConfigurationApiProperties Properties
        {
            get { return _properties; }
        }
    }
}
