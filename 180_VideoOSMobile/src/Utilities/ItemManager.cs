using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

	/// <summary>
	/// Base class for entry managers
	/// </summary>
	public class ItemManager<TKey, TItem> : IItemManagerAddRemove<TKey, TItem>
	{
        /// <summary>
        /// Raised after each Add, RemoveItem, UpdateItems and non-empty ClearItems, outside the
        /// lock; exceptions from the handler are logged and swallowed.
        /// </summary>
        public Action OnChange { get; set; }

		private readonly Dictionary<TKey, TItem> _items = new Dictionary<TKey, TItem>();
		private readonly object _itemsLocker = new object();
		
		public ItemManager()
		{
		}

        private void ChangeHappened()
        {
            try
            {
                if (OnChange != null)
                    OnChange();
            }
            catch (Exception e)
            {
                Log.Error("ItemManager<TKey, TItem>.ChangeHappened()", e.Message);
            }
        }

		/// <summary>
		/// Clears the entries. If action is specified, it is called with each previously stored item before the clearing.
		/// </summary>
		/// <param name="action"></param>
		public void ClearItems(Action<TKey, TItem> action = null)
		{
            int count = 0;
			// The action runs inside the lock for each item before the clear, so it must not call
			// back into this manager.
			lock (_itemsLocker)
			{
				count = _items.Count;
				if (action != null)
				{
					foreach (var item in _items)
					{
						action(item.Key, item.Value);
					}
				}
				_items.Clear();
			}
            // No notification when the store was already empty.
            if (count > 0)
                ChangeHappened();
		}

		public void Add(TKey key, TItem item)
		{
			lock (_itemsLocker)
			{
				// Indexer assignment, so a duplicate key replaces the stored item instead of
				// throwing.
				_items[key] = item;
			}
            ChangeHappened();
		}

		public TItem RemoveItem(TKey key)
		{
			// The removal runs under the lock inside GetItem, so lookup and removal are atomic.
			var item = GetItem(key, (keyT, itemT) =>
			{
				_items.Remove(keyT);
			});
            // Raised even when the key was absent; the return value is then default(TItem).
            ChangeHappened();
            return item;
		}

		public TItem GetItem(TKey key)
		{
			return GetItem(key, null);
		}

		private TItem GetItem(TKey key, Action<TKey, TItem> action)
		{
			var entry = default(TItem);
			lock (_itemsLocker)
			{
				if (_items.ContainsKey(key))
				{
					entry = _items[key];
					if (action != null)
					{
						action(key, entry);
					}
				}
			}

			return entry;
		}

		/// <summary>
		/// Iterates a copy of the items and executes the callback with each item.
		/// The iteration is done synchronously.
		/// </summary>
		/// <param name="callback">The callback.</param>
		public void IterateItems(Action<TKey, TItem> callback)
		{
            Dictionary<TKey, TItem> items;
			lock (_itemsLocker)
			{
				// A snapshot is taken so callbacks run outside the lock and may call other methods
				// of the manager; a failing callback is logged and the rest still run.
				items = new Dictionary<TKey, TItem>(_items);
			}

			foreach (var item in items)
			{
			    try
			    {
                    callback(item.Key, item.Value);
			    }
			    catch (Exception e)
			    {
			        Log.Error("ItemsManager.IterateEntries", e.Message);
			    }
			}
		}

		/// <summary>
		/// Updates the items with specified action inside a lock. The dictionary is mutable.
		/// Do not call other methods of the manager from the action.
		/// </summary>
		/// <param name="updater">The updater.</param>
		public void UpdateItems(Action<Dictionary<TKey, TItem>> updater)
		{
			lock (_itemsLocker)
			{
			    try
			    {
			        // The updater gets the live dictionary; if it throws midway, earlier changes
			        // stay and OnChange is still raised.
			        updater(_items);
			    }
			    catch (Exception e)
			    {
			        Log.Error("ItemManager.UpdateItems", e.Message);
			    }
			}
            ChangeHappened();
		}

        public void UpdateItems(IDictionary<TKey, TItem> other, Action<Dictionary<TKey, TItem>, IDictionary<TKey, TItem>> updater)
        {
            UpdateItems(items => updater(items, other));
        }
    }
}
