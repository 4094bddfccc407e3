namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A configuration item defined by a plugin.
    /// </summary>
    public interface IMIPItem
    {
        /// <summary>
        /// Whether the item is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Geographic position of the item.
        /// </summary>
        string GisPoint { get; set; }

        /// <summary>
        /// Id of the item.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Time of the last modification.
        /// </summary>
        string LastModified { get; set; }

        /// <summary>
        /// The folder holding the item.
        /// </summary>
        DRARIVELItemFolder DRARIVELItemFolder { get; }

        /// <summary>
        /// Properties of the item.
        /// </summary>
        ConfigurationApiProperties Properties { get; }

        /// <summary>
        /// Save the item.
        /// </summary>
        void Save();
    }
}
