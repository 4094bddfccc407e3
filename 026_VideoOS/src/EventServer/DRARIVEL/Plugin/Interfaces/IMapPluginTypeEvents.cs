namespace VideoOS.EventServer.DRARIVEL.Plugin.Interfaces
{
    /// <summary>
    /// Call-Back interface implemented by the event server.
    /// A reference to interface is given to MAP plugin in Initialize method.
    /// </summary>
    public interface IMapPluginTypeEvents
    {
        // add all items for plugin - 
        // thus new item is similar to loaded items
        void ItemAdded(IMapPluginItem item);

        // update item
        void ItemUpdated(IMapPluginItem item);

        // stop showing item
        void ItemDeleted(string itemId);
    }
}
