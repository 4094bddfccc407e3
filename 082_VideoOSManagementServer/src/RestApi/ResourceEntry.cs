namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// A REST resource: the Configuration API item type, its folder type and the plural name in
    /// the URL.
    /// </summary>
    internal class ResourceEntry
    {
        public ResourceEntry(string itemType, string itemTypeFolder, string resourceNamePlural)
        {
            ItemType = itemType;
            ItemTypeFolder = itemTypeFolder;
            ResourceNamePlural = resourceNamePlural;
        }

        public string ItemType { get; }
        public string ItemTypeFolder { get; }
        public string ResourceNamePlural { get; }
    }
}
