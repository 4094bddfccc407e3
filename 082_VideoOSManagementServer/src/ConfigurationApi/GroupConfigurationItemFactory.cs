using System;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Builds the group items of the Configuration API: folders and groups, named by their
    /// ConfigurationApiResources text (ItemType + the folder's item type for a folder).
    /// </summary>
    internal static class GroupConfigurationItemFactory
    {
        /// <summary>
        /// The folder of the type given under the item or system path given, without methods.
        /// </summary>
        internal static ConfigurationItem CreateFolderItem(string folderItemType, ConfigurationItemPath parentPath, params Property[] properties)
        {
            return new ConfigurationItem
            {
                ItemType = folderItemType,
                ItemCategory = ItemCategories.Group,
                UIHint = UIHints.DirectionHorizontal,
                DisplayName = ConfigurationApiResources.ResourceManager.GetString("ItemType" + folderItemType) ?? folderItemType,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateFolderPath(parentPath, folderItemType).Text,
                Properties = properties ?? new Property[0],
                MethodIds = new string[0],
                ChildrenFilled = false,
            };
        }

        /// <summary>
        /// A group item with the id given, named by the resource text of resourceId.
        /// </summary>
        internal static ConfigurationItem CreateGroupItem(string itemType, Guid id, string resourceId, ConfigurationItemPath parentPath)
        {
            return new ConfigurationItem
            {
                ItemType = itemType,
                ItemCategory = ItemCategories.Group,
                UIHint = UIHints.DirectionHorizontal,
                DisplayName = ConfigurationApiResources.ResourceManager.GetString(resourceId) ?? resourceId,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateItemPath(itemType, id.ToString()).Text,
                Properties = new Property[0],
                MethodIds = new string[0],
                ChildrenFilled = false,
            };
        }
    }
}
