/*
 * Carries one collection change to a callback: a change kind plus the removed and added items,
 * copied into new lists at construction. A null items argument becomes an empty list, so both
 * properties are never null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.UI.Controls
{
    internal class CollectionChangedInfo<TItem> : ICollectionChangedInfo
    {
        public CollectionChange Change { get; }
        public ICollection<TItem> RemovedItems { get; }
        public ICollection<TItem> AddedItems { get; }

        public CollectionChangedInfo(CollectionChange change, IEnumerable<TItem> removedItems, IEnumerable<TItem> addedItems)
        {
            Change = change;
            // The ?? branch covers a null argument, as passed for HostLoaded (no removed items)
            // and HostUnloaded (no added items). Callbacks can therefore read Count without a null
            // check.
            RemovedItems = removedItems?.ToList() ?? Enumerable.Empty<TItem>().ToList();
            AddedItems = addedItems?.ToList() ?? Enumerable.Empty<TItem>().ToList();
        }
    }

    internal class CollectionChangedInfo : ICollectionChangedInfo
    {
        public CollectionChange Change { get; }
        public ICollection RemovedItems { get; }
        public ICollection AddedItems { get; }

        public CollectionChangedInfo(CollectionChange change, IEnumerable removedItems = null, IEnumerable addedItems = null)
        {
            Change = change;
            // OfType<object> turns the non-generic sequence into an IEnumerable<object> for ToList
            // and also drops null elements. A source holding { a, null, b } gives a list of two.
            RemovedItems = removedItems?.OfType<object>().ToList() ?? Enumerable.Empty<object>().ToList();
            AddedItems = addedItems?.OfType<object>().ToList() ?? Enumerable.Empty<object>().ToList();
        }
    }
}
