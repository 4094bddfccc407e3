namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// Defines the drarivel plugin events handlers that are available for a given type of PlugIn.
    /// </summary>
    public interface IMapPlugInTypeEvents
    {
        /// <summary>
        /// Indicates that the underlying subsystem detected a new item of this type. The item
        /// is now shown in the DRARIVEL video system.
        /// </summary>
        void ItemAdded(IMapPlugInItem item);

        /// <summary>
        /// Indicates that an item has been updated in the underlying subsystem. This typically
        /// causes a refresh of the visual representation of the item.
        /// </summary>
        void ItemUpdated(IMapPlugInItem item);

        /// <summary>
        /// The item has been removed in the GIS. The DRARIVEL video system will be
        /// updated to reflect the removal of the item.
        /// </summary>
        void ItemDeleted(string itemID);
    }
}
