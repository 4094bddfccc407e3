/*
 * Lets map code look up items by Guid in the event server's item status, wrapping each item found
 * as a GisMapBaseItem that carries its id.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using VideoOS.EventServer.GisMap.BusinessObjects.Status.Data;
    using VideoOS.EventServer.GisMap.Environment.Data;
    using VideoOS.EventServer.GisMap.Interface;

    public class GisMapItemStatus : ItemStatus
    {
        private VideoOS.Event.Server.Items.ItemStatus _itemStatus;

        public GisMapItemStatus(VideoOS.Event.Server.Items.ItemStatus itemStatus)
        {
            _itemStatus = itemStatus; 
        }

        /// <summary>
        /// Returns null when the server has no item for the id. The check is needed because
        /// GisMapBaseItem throws ArgumentNullException on a null item.
        /// </summary>
        public override BaseItem GetItemById(System.Guid id)
        {
            VideoOS.Event.Server.Items.BaseItem item = _itemStatus.Item(id);
            if (item != null)
                return new GisMapBaseItem(item);
            return null;
        }

        public static void Initialize(VideoOS.Event.Server.Items.ItemStatus itemStatus)
        {
            if (Instance == null)
                Instance = new GisMapItemStatus(itemStatus);
        }
    }
}
