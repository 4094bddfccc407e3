namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Shared names for the configuration API. Folder is the item type string used for folder
    /// nodes.
    /// </summary>
    internal static class Constants
    {
        public const string ConfigApiEntityName = "ConfigAPI";
        public const string Folder = "Folder";
    }
}
