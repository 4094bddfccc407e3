using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
	/// <summary>
	/// Contains extension methods for the ObservableCollection class.
	/// </summary>
	public static class ObservableCollectionExtensions
	{
		/// <summary>
		/// Update the items to mirror the given items, reusing the current items if they are still present
		/// </summary>
		/// <typeparam name="T">Collection item type.</typeparam>
		/// <param name="this">The current <see cref="ObservableCollection{T}" /></param>
		/// <param name="newItems">The new items in the desired order.</param>
		/// <param name="key">The key function, to be used for item mapping.</param>
		public static void UpdateKeyedItems<T>(this ObservableCollection<T> @this, IEnumerable<T> newItems, Func<T, Object> key)
		{
			// A null update callback means retained items are kept as they are, with only
			// removals, additions and reordering applied.
			UpdateKeyedItems(@this, newItems, key, null);
		}

		/// <summary>
		/// Update the items to mirror the given items, reusing the current items if they are still present
		/// </summary>
		/// <typeparam name="T">Collection item type.</typeparam>
		/// <param name="this">The current <see cref="ObservableCollection{T}" /></param>
		/// <param name="newItems">The new items in the desired order.</param>
		/// <param name="key">The key function, to be used for item mapping.</param>
		/// <param name="update">The update function, called for each mapped item pair.</param>
		public static void UpdateKeyedItems<T>(this ObservableCollection<T> @this, IEnumerable<T> newItems, Func<T, Object> key, Action<T, T> update)
		{
			if (@this == null)
				throw new ArgumentNullException("this");
			if (newItems == null)
				throw new ArgumentNullException("newItems");
			if (key == null)
				throw new ArgumentNullException("key");

			// ToDictionary throws if two items share a key, so keys must be unique in both the
			// current and the new sequence; a null key also throws.
			var oldDict = @this.ToDictionary(key);
			var newDict = newItems.ToDictionary(key);

			int i;

			// first, remove all removed items
			foreach (var oldItem in oldDict.Where(item => !newDict.ContainsKey(item.Key)))
				@this.Remove(oldItem.Value);

			// then, insert all added items
			foreach (var added in newDict.Where(item => !oldDict.ContainsKey(item.Key)))
				@this.Add(added.Value);

			// then update all retained items
			foreach (var retained in oldDict.Where(item => newDict.ContainsKey(item.Key)))
			{
				// The retained item stays in the collection and receives the fresh data; the new
				// instance with the same key is discarded.
				if (update != null)
					update(retained.Value, newDict[retained.Key]);
			}

			// then, transform the collection to the proper order by moving the misplaced items
			i = 0;
			// Invariant: after each step, positions 0..i-1 hold the wanted items in order. For
			// example, current [B, A] and wanted [A, B]: A is found at 1 and moved to 0, then B is
			// already at 1.
			foreach (var wantedItem in newItems)
			{
				var key1 = key(wantedItem);

				T currentItem;
				// Keys in the old dictionary map to the retained instance, which is the one
				// actually in the collection, not the new one.
				if (!oldDict.TryGetValue(key1, out currentItem))
					currentItem = newDict[key1];

				var j = @this.IndexOf(currentItem);
				if (j != i)
					@this.Move(j, i);
				i++;
			}


		}
	}
}
