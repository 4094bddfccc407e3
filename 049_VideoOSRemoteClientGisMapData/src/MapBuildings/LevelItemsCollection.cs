/*
 * Keeps a map level's item list observable while flagging the level as changed. The base class
 * sets the host level's IsDirty before each clear, insert, replace, remove or move is passed on to
 * the standard collection logic. The derived class also keeps a set of item ids in step with the
 * list, so checking by id is a set lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
	/// <summary>
	/// http://stackoverflow.com/questions/670577/observablecollection-doesnt-support-addrange-method-so-i-get-notified-for-each
	/// </summary>
	public class LevelItemsCollection : BulkObservableCollection<MapItem>
	{
		/// <summary>
		/// Level that every mutation override marks dirty; it must be non-null before the first
		/// change.
		/// </summary>
		private readonly MapLevel _host;

		public LevelItemsCollection(MapLevel host)
		{
			_host = host;
		}

		protected override void ClearItems()
		{
			_host.IsDirty = true;
			base.ClearItems();
		}

		protected override void InsertItem(int index, MapItem item)
		{
			_host.IsDirty = true;
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, MapItem item)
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


	public class LevelItemsCollectionWithIdSupport : LevelItemsCollection
	{
		/// <summary>
		/// Ids of the items held, updated by the overrides below so that Contains(Guid) needs no
		/// linear scan.
		/// </summary>
		private readonly HashSet<Guid> _itemIds = new HashSet<Guid>();

		public LevelItemsCollectionWithIdSupport(MapLevel host) : base(host)
		{
		}

		public bool Contains(MapItem item)
		{
			return Contains(item.Id);
		}

		public bool Contains(Guid id)
		{
			return _itemIds.Contains(id);
		}

		public void Remove(MapItem itemToRemove)
		{
			var id = itemToRemove.Id;
			if (!_itemIds.Contains(id)) return;

			// Looks the item up by Id rather than by reference, so a different instance with the
			// same Id still removes the stored one.
			var itemFound = this.FirstOrDefault(s => s.Id == id);
			if (itemFound != null)
			{
				base.Remove(itemFound);
				return;
			}
			// This should generally not happen, but safe to remove
			_itemIds.Remove(id);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			_itemIds.Clear();
		}

		protected override void InsertItem(int index, MapItem item)
		{
			base.InsertItem(index, item);
			_itemIds.Add(item.Id);
		}

		protected override void SetItem(int index, MapItem item)
		{
			var oldId = this[index].Id;
			base.SetItem(index, item);
			// The old id is removed before the new one is added, so replacing an item with one
			// that has the same Id keeps that id in the set.
			_itemIds.Remove(oldId);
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
