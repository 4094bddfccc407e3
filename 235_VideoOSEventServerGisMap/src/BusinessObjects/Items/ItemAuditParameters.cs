using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    /// <summary>
    /// Context passed with an item audit call. Item.AuditLogAsync requires that it is not null, and
    /// it reads Map when the action is Changed.
    /// </summary>
    public class ItemAuditParameters
    {
        /// <summary>
        /// The map the item belongs to. When an update is made, this is the map <b>after</b> the update.
        /// </summary>
        public IBrowseMap Map { get; set; }

        /// <summary>
        /// The previous version of the item. This is only provided when an item is updated.
        /// </summary>
        public IItem OldItem { get; set; }
    }
}
