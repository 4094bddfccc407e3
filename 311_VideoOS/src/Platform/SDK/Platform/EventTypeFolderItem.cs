using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// User-defined folder for an event type group: its non-empty subgroups, then its events as
    /// trigger events (site events under the system's server, recorder events under their recorder's).
    /// </summary>
    internal class EventTypeFolderItem : Item
    {
        private IEventTypeGroupInfo _group;
        private ISystemInfo _systemInfoEx;

        public EventTypeFolderItem(ISystemInfo systemInfoEx, Guid parentId, IEventTypeGroupInfo group, string name)
            : base(systemInfoEx.ServerId, parentId, group.GroupId, name, FolderType.UserDefined, Kind.Folder)
        {
            _group = group;
            _systemInfoEx = systemInfoEx;
        }

        public override List<Item> GetChildren()
        {
            List<Item> items = new List<Item>();

            foreach (IEventTypeGroupInfo eventTypeGroup in _group.EventTypeGroups)
            {
                if (eventTypeGroup.EventTypeGroups.Length > 0 || eventTypeGroup.EventTypes.Length > 0)
                {
                    items.Add(new EventTypeFolderItem(_systemInfoEx, _group.GroupId, eventTypeGroup, eventTypeGroup.Name));
                }
            }
            foreach (Guid eventTypeId in _group.EventTypes)
            {
                // The same lookup as ConfigurationAsync's for a trigger event.
                Item item = _systemInfoEx.UserContext.Configuration.GetItem(_systemInfoEx.ServerId, eventTypeId, Kind.TriggerEvent);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }
}
