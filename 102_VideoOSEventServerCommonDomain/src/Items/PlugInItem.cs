/*
 * A BaseItem for plug-in entries that also records a plug-in type GUID and an associated platform
 * Item, both exposed as read-only properties.
 */
using System;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public class PlugInItem : BaseItem
    {
        private Guid _type;
        private Item _drarivelItem;

        public PlugInItem(Guid parentId, Guid type, string id, string name, Guid guidId, Item drarivelItem, IAuditLogger auditLogger, IConfigFilterManager configFilterManager)
            : base(parentId, ItemType.PlugIn, id, name, guidId, auditLogger, configFilterManager)
        {
            _type = type;
            _drarivelItem = drarivelItem;
        }

        /// <summary>
        /// Reports a change when the base comparison does, or when the other item is a PlugInItem
        /// with a different type; _type itself is not reassigned here.
        /// </summary>
        public override bool Update(BaseItem baseItem)
        {
            var result = base.Update(baseItem);

            if (baseItem is PlugInItem pi && PlugInType != pi.PlugInType)
            {
                result = true;
            }

            return result;
        }

        public Guid PlugInType => _type;

        public Item DrarivelItem => _drarivelItem;
    }
}
