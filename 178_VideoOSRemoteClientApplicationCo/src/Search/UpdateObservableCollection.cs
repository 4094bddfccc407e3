using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    internal static class UpdateObservableCollection
    {
        /// <summary>
        /// Makes the itemCount rows of items from offset on hold newItems, sorted by comparer,
        /// keeping the rows that stay (so their views are kept) and removing or inserting the
        /// others; itemCount becomes the new number of rows.
        /// </summary>
        public static void Update<T>(ObservableCollection<T> items, IEnumerable<T> newItems, IComparer<T> comparer, int offset, ref int itemCount)
        {
            var wanted = newItems.ToList();
            wanted.Sort(comparer);
            var keep = new HashSet<T>(wanted);
            for (int i = offset + itemCount - 1; i >= offset; i--)
            {
                if (!keep.Contains(items[i]))
                {
                    items.RemoveAt(i);
                    itemCount--;
                }
            }
            for (int i = 0; i < wanted.Count; i++)
            {
                if (i < itemCount && Equals(items[offset + i], wanted[i]))
                    continue;
                int existing = items.IndexOf(wanted[i], offset + i, itemCount - i);
                if (existing >= 0)
                {
                    items.Move(existing, offset + i);
                }
                else
                {
                    items.Insert(offset + i, wanted[i]);
                    itemCount++;
                }
            }
        }

        private static int IndexOf<T>(this ObservableCollection<T> items, T item, int start, int count)
        {
            for (int i = start; i < start + count && i < items.Count; i++)
            {
                if (Equals(items[i], item)) return i;
            }
            return -1;
        }

        /// <summary>
        /// Drops repeats from an ordered sequence (a repeat follows its first).
        /// </summary>
        public static IEnumerable<T> DistinctOrdered<T>(this IEnumerable<T> @this)
        {
            bool first = true;
            T last = default(T);
            foreach (var item in @this)
            {
                if (first || !Equals(item, last)) yield return item;
                first = false;
                last = item;
            }
        }

        public static void ForEach<T>(this IEnumerable<T> @this, Action<T> action)
        {
            foreach (var item in @this) action(item);
        }

        public static void ForEach<T>(this IEnumerable<T> @this, Action<T, int> action)
        {
            int index = 0;
            foreach (var item in @this) action(item, index++);
        }
    }
}
