/*
 * Notifications about a plug-in type's items; a deletion reports only the item id.
 */
namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginTypeEvents
    {
        void ItemAdded(IMapPluginItem item);

        void ItemUpdated(IMapPluginItem item);

        void ItemDeleted(string itemId);
    }
}
