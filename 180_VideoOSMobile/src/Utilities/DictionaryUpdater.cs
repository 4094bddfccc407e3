using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Merges a newly read set of items into the held one: the checkers decide for each new key
    /// whether it is added, for each key no longer read whether it is deleted, and for each key in
    /// both whether the held item is replaced by the new one.
    /// </summary>
    public static class DictionaryUpdater
    {
        public enum AddOption
        {
            DoNothing,
            Add
        }

        public enum DeleteOption
        {
            DoNothing,
            Delete
        }

        public enum UpdateOption
        {
            DoNothing,
            UpdateItem
        }

        public static void Update<TKey, TItem>(IDictionary<TKey, TItem> items, IDictionary<TKey, TItem> newItems,
            Func<TKey, TItem, AddOption> addChecker, Func<TKey, TItem, DeleteOption> deleteChecker,
            Func<TItem, TItem, UpdateOption> updateChecker)
        {
            foreach (var key in items.Keys.ToList())
            {
                TItem newItem;
                if (!newItems.TryGetValue(key, out newItem))
                {
                    if (deleteChecker(key, items[key]) == DeleteOption.Delete)
                    {
                        items.Remove(key);
                    }
                }
                else if (updateChecker(items[key], newItem) == UpdateOption.UpdateItem)
                {
                    items[key] = newItem;
                }
            }
            foreach (var pair in newItems)
            {
                if (!items.ContainsKey(pair.Key) && addChecker(pair.Key, pair.Value) == AddOption.Add)
                {
                    items.Add(pair.Key, pair.Value);
                }
            }
        }
    }
}
