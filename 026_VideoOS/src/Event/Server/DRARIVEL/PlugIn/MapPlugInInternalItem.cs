/*
 * Keeps server-side state for one map plug-in item. Type, parent, id and name are captured when
 * the item is wrapped, while the selected icon, operational state, menu and DrarivelItem are read
 * from the current plug-in item. A local timestamp is set on creation, Update and Touch. Update
 * swaps in a newer plug-in item only if its identity fields match. ToServiceItem joins these
 * values with the converted menu into a MapPlugInItem.
 */
using System;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInInternalItem : IMapPlugInInternalItem
    {
        #region Private fields

        private Guid _type;
        private string _parentItemId;
        private string _itemId;
        private string _name;

        private IMapPluginItem _item;

        private DateTime _timestamp;
        private bool _folder;

        #endregion Private fields

        #region Public methods

        /// <summary>
        /// These fields are a snapshot, so later changes on the plug-in item do not reach Type,
        /// ItemId or Name until Update. Folder starts false and the timestamp starts at local now.
        /// </summary>
        public MapPlugInInternalItem(IMapPluginItem item)
        {
            if(item == null)
                throw new ArgumentNullException(nameof(item));

            _item = item;
            _type = item.Type;
            _parentItemId = item.ParentItemId;
            _itemId = item.ItemId;
            _name = item.Name;
            _timestamp = DateTime.Now;
            _folder = false;
        }

        /// <summary>
        /// The plug-in-item constructor runs first and throws on null before the check here is
        /// reached. The timestamp and folder flag are then overwritten with the source's values, so
        /// a copy keeps them. The new instance wraps the source itself, so its live properties are
        /// read through the source.
        /// </summary>
        public MapPlugInInternalItem(IMapPlugInInternalItem item)
            : this((IMapPluginItem)item)
        {
            if(item == null)
                throw new ArgumentNullException(nameof(item));

            _timestamp = item.Timestamp;
            _folder = item.Folder;
        }

        public Guid Type => _type;

        /// <summary>
        /// This is the only writable identity field. Update compares against its current value, so
        /// once it changes, a refreshed item must carry the new parent.
        /// </summary>
        public string ParentItemId
        {
            get => _parentItemId;
            set => _parentItemId = value;
        }

        public string ItemId => _itemId;

        public string Name => _name;

        public Guid SelectedIcon => _item.SelectedIcon;

        public MapPluginOperationalState OperationalState => _item.OperationalState;

        /// <summary>
        /// Each plug-in entry is wrapped in MapPlugInInternalContextMenuItem, and a null menu
        /// becomes an empty array.
        /// </summary>
        public IMapPluginContextMenuItem[] ContextMenu(IUser[] userIds)
        {
            var contextMenuItems = _item.ContextMenu(userIds);
            if(contextMenuItems != null)
            {
                return contextMenuItems.ToList()
                    .ConvertAll(x => new MapPlugInInternalContextMenuItem(x))
                    .ToArray();
            }

            return new MapPlugInInternalContextMenuItem[0];
        }

        public System.Collections.Generic.IEnumerable<IMapPluginContextMenuItem> ContextMenu(IUser[] userIds, string language)
        {
            // The language is not used, so this returns the same menu as the one-argument
            // overload.
            return ContextMenu(userIds);
        }
        
        public Item DrarivelItem => _item.DrarivelItem;


        public DateTime Timestamp => _timestamp;

        /// <summary>
        /// Move timestamp to now, should be called when sent to client
        /// </summary>
        public void Touch()
        {
            _timestamp = DateTime.Now;
        }

        /// <summary>
        /// Update internal state with new state
        /// </summary>
        public void Update(IMapPluginItem item)
        {
            if(item == null) throw new ArgumentNullException(nameof(item));

            if(item.Type != Type) throw new ArgumentException("Value Type has changed");
            if(item.ParentItemId != ParentItemId) throw new ArgumentException("Value ParentItemId has changed");
            if(item.ItemId != ItemId) throw new ArgumentException("Value ItemId has changed");

            // Name is the only snapshot field refreshed here; Folder keeps its value.
            _item = item;
            _name = item.Name;
            _timestamp = DateTime.Now;
        }

        public bool Folder => _folder;

        public IMapPlugInInternalItem Clone()
        {
            return new MapPlugInInternalItem(this);
        }

        public MapPlugInItem ToServiceItem(IUser[] userIds)
        {
            // The cast holds because ContextMenu returns only MapPlugInInternalContextMenuItem
            // entries.
            var contextMenuItems = ContextMenu(userIds).ToList()
                .ConvertAll(x => (IMapPlugInInternalContextMenuItem)x);

            //convert to service items
            var menu = contextMenuItems.Select(x => x.ToServiceContextMenu()).ToList();

            var item = new MapPlugInItem(Type, ParentItemId, ItemId, Name, SelectedIcon, menu.ToArray(), Timestamp, Folder);

            return item;
        }


        #endregion Public methods
    }
}
