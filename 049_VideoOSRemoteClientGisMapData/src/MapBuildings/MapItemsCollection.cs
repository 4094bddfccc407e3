/*
 * Observable collections of map items that mark their owning container dirty on every change.
 * MapItemsCollection sets the host's IsDirty before each clear, insert, replace, remove or move
 * and then lets the base collection do the work. MapItemsCollectionWithIdSupport also keeps a set
 * of item Ids in step with its contents, so Contains by Id is a hash lookup instead of a scan.
 */
namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Common;

    using Interfaces;
    
    public class MapItemsCollection : BulkObservableCollection<IMapItem>
    {
        private readonly IMapItemsContainer _host;

        public MapItemsCollection(IMapItemsContainer host)
        {
            // The host must not be null, because every change writes its IsDirty.
            _host = host;
        }

        protected override void ClearItems()
        {
            _host.IsDirty = true;
            base.ClearItems();
        }

        protected override void InsertItem(int index, IMapItem item)
        {
            _host.IsDirty = true;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IMapItem item)
        {
            _host.IsDirty = true;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            _host.IsDirty = true;
            base.RemoveItem(index);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            _host.IsDirty = true;
            base.MoveItem(oldIndex, newIndex);
        }
    }

    public class MapItemsCollectionWithIdSupport : MapItemsCollection
    {
        // Lets create a HashSet for the keys
        readonly HashSet<Guid> _itemIds = new HashSet<Guid>();
        public MapItemsCollectionWithIdSupport(IMapItemsContainer host) : base(host) { }

        public bool Contains(IMapItem item) { return Contains(item.Id); }
        public bool Contains(Guid id) { return _itemIds.Contains(id); }

        /// <summary>
        /// An Id missing from the set returns at once. Otherwise a linear scan finds the first item
        /// with that Id, and the cast calls the base Remove, which goes through RemoveItem so the
        /// dirty flag and the set are both updated. If no item has the Id, the leftover Id is
        /// dropped from the set.
        /// </summary>
        public void Remove(IMapItem itemToRemove)
        {
            var id = itemToRemove.Id;

            if (!_itemIds.Contains(id))
            {
                return;
            }
            var itemInCollection = this.FirstOrDefault(s => s.Id == id);
            if (itemInCollection != null)
                ((Collection<IMapItem>)this).Remove(itemInCollection);
            else
                _itemIds.Remove(id);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _itemIds.Clear();
        }
        protected override void InsertItem(int index, IMapItem item)
        {
            base.InsertItem(index, item);
            _itemIds.Add(item.Id);
        }

        protected override void SetItem(int index, IMapItem item)
        {
            // The old Id is read before the slot is replaced. Removing it before adding the new
            // one means that replacing an item with one of the same Id keeps that Id in the set.
            var replacedId = this[index].Id;
            base.SetItem(index, item);
            _itemIds.Remove(replacedId);
            _itemIds.Add(item.Id);
        }
        protected override void RemoveItem(int index)
        {
            var id = this[index].Id;
            base.RemoveItem(index);
            _itemIds.Remove(id);
        }
    }
}
