/*
 * Maps device item types to device searches and maps devices to configuration items, using the
 * pairs in DeviceTypeRelation.Relations. Each direction looks up the first matching relation and
 * throws ArgumentException when there is none.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The devices' item types ("Camera", "InputEvent", ...) as device searches, after <see cref="DeviceTypeRelation"/>.
    /// </summary>
    internal static class DeviceConfigurationApi
    {
        internal static DeviceTypeSearch ConvertItemTypeToDeviceTypeSearch(string itemType)
        {
            // The item type is compared exactly (ordinal, case-sensitive).
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.ItemType == itemType);
            if (relation == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid ItemType: {0}", itemType), nameof(itemType));
            // The device type is converted by enum name, so DeviceTypeSearch needs a member with
            // the same name; otherwise Enum.Parse throws.
            return (DeviceTypeSearch)Enum.Parse(typeof(DeviceTypeSearch), relation.DeviceType.ToString());
        }

        /// <summary>
        /// A device as the item of its type (after <see cref="DeviceTypeRelation"/>) under the given parent path:
        /// its id, name, description and enabled state.
        /// </summary>
        internal static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, Device device)
        {
            // The first relation for the device type decides the item type, which is used both for
            // ItemType and for the path.
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == device.DeviceType);
            if (relation == null)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid DeviceType: {0}", device.DeviceType), nameof(device));

            return new ConfigurationItem
            {
                ItemType = relation.ItemType,
                ItemCategory = ItemCategories.Item,
                DisplayName = device.Name,
                Path = ConfigurationItemPath.CreateItemPath(relation.ItemType, device.Id).Text,
                ParentPath = parentPath.Text,
                EnableProperty = new EnablePropertyInfo { Enabled = device.Enabled },
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetIdPropertyGuid(device.Id),
                    GeneralPropertyDefinitions.GetNameProperty(device.Name, false),
                    GeneralPropertyDefinitions.GetDescriptionProperty(device.Description, false)
                }
            };
        }
    }
}
