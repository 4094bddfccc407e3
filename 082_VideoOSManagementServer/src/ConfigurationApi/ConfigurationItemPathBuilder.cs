namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Builds a ConfigurationItemPath from its parts: an item (ItemType and Id) or a folder
    /// (ParentItemType and Id of its owner, ItemType of the folder).
    /// </summary>
    public class ConfigurationItemPathBuilder
    {
        public ConfigurationItemPathBuilder()
        {
        }

        public ConfigurationItemPathBuilder(ConfigurationItemPath path)
        {
            IsFolder = path.IsFolder;
            ParentItemType = path.ParentItemType;
            ItemType = path.ItemType;
            Id = path.Id;
        }

        /// <summary>
        /// The item of the type and id given.
        /// </summary>
        public ConfigurationItemPathBuilder(string itemType, string id)
        {
            ItemType = itemType;
            Id = id;
        }

        /// <summary>
        /// The folder of the type given under the item (parent type and id) given.
        /// </summary>
        public ConfigurationItemPathBuilder(string folderItemType, string parentId, string parentItemType)
        {
            IsFolder = true;
            ItemType = folderItemType;
            Id = parentId;
            ParentItemType = parentItemType;
        }

        /// <summary>
        /// The folder of the type given under the item or system path given.
        /// </summary>
        public ConfigurationItemPathBuilder(ConfigurationItemPath parentPath, string folderItemType)
            : this(ConfigurationItemPath.CreateFolderPath(parentPath, folderItemType))
        {
        }

        public bool IsFolder { get; set; }

        public string ParentItemType { get; set; }

        public string ItemType { get; set; }

        public string Id { get; set; }

        public ConfigurationItemPath CreatePath()
        {
            if (IsFolder)
            {
                return ParentItemType == ConfigurationItemPath.ItemTypes.System && string.IsNullOrEmpty(Id)
                    ? ConfigurationItemPath.CreateSystemFolderPath(ItemType)
                    : ConfigurationItemPath.CreateFolderPath(ParentItemType, Id, ItemType);
            }
            return ItemType == ConfigurationItemPath.ItemTypes.System && string.IsNullOrEmpty(Id)
                ? ConfigurationItemPath.CreateSystemPath()
                : ConfigurationItemPath.CreateItemPath(ItemType, Id);
        }
    }
}
