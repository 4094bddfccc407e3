/*
 * Tracks, per parent id, which configuration items were added and removed since that parent's
 * changes were last collected. ItemAdded and ItemRemoved record changes in two dictionaries keyed
 * by parent id. GetUpdatedItems hands both lists to the caller and forgets them, so each change is
 * delivered once. Items whose ids sit inside an IgnoreAddedRemovedItemsBegin/End bracket are not
 * recorded, and Begin and End must be paired per item or they throw. All shared state is touched
 * only under one lock, and Reset drops pending changes and open brackets alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    internal class UpdatedItemCollection
    {
        private object _lockObject = new object();
        // key is VideoOS.Platform.Item.FQID.ObjectId
        private Dictionary<Guid, List<ConfigurationItemBase>> _addedItems = new Dictionary<Guid, List<ConfigurationItemBase>>();
        private Dictionary<Guid, List<ConfigurationItemBase>> _removedItems = new Dictionary<Guid, List<ConfigurationItemBase>>();

        /// <summary>
        /// Ids whose add and remove notifications are currently dropped; filled by
        /// IgnoreAddedRemovedItemsBegin and emptied by the matching End.
        /// </summary>
        private HashSet<Guid> _ignoredAddedRemovedItems = new HashSet<Guid>();

        /// <summary>
        /// Drains the parent's entries, so a second call returns nulls until new changes arrive; a
        /// parent with no changes yields null lists, not empty ones.
        /// </summary>
        public UpdatedItems GetUpdatedItems(Guid parentId)
        {
            lock (_lockObject)
            {
                List<ConfigurationItemBase> addedItems = null;
                List<ConfigurationItemBase> removedItems = null;

                if (_addedItems.ContainsKey(parentId))
                {
                    addedItems = _addedItems[parentId];
                    _addedItems.Remove(parentId);
                }

                if (_removedItems.ContainsKey(parentId))
                {
                    removedItems = _removedItems[parentId];
                    _removedItems.Remove(parentId);
                }

                return new UpdatedItems(addedItems, removedItems);
            }
        }

        public void ItemAdded(Guid parentId, ConfigurationItemBase item)
        {
            lock (_lockObject)
            {
                // Ignored ids are dropped before any list is touched, so a bracketed add never
                // appears in a later GetUpdatedItems.
                if (_ignoredAddedRemovedItems.Contains(item.Id))
                {
                    return;
                }

                if (!_addedItems.ContainsKey(parentId))
                {
                    // The list is created on a parent's first change; duplicates are not filtered,
                    // so adding the same item twice records it twice.
                    _addedItems[parentId] = new List<ConfigurationItemBase>();
                }

                _addedItems[parentId].Add(item);
            }
        }

        public void ItemRemoved(Guid parentId, ConfigurationItemBase item)
        {
            lock (_lockObject)
            {
                if (_ignoredAddedRemovedItems.Contains(item.Id))
                {
                    return;
                }

                if (!_removedItems.ContainsKey(parentId))
                {
                    _removedItems[parentId] = new List<ConfigurationItemBase>();
                }

                _removedItems[parentId].Add(item);

                // An add followed by a remove before collection leaves the item only in the
                // removed list.
                if (_addedItems.ContainsKey(parentId))
                {
                    _addedItems[parentId].Remove(item);
                }
            }
        }

        public bool IsNewUnsavedItem(ConfigurationItemBase item)
        {
            if (item.Parent == null)
            {
                return false;
            }

            lock (_lockObject)
            {
                // True only while the item sits in the pending added list under its parent's Id,
                // that is, added but not yet collected by GetUpdatedItems.
                return _addedItems.ContainsKey(item.Parent.Id) ? _addedItems[item.Parent.Id].Contains(item) : false;
            }
        }

        public void IgnoreAddedRemovedItemsBegin([NotNull] ConfigurationItemBase item)
        {
            IgnoreAddedRemovedItemsBegin(new List<ConfigurationItemBase>() { item });
        }

        /// <summary>
        /// The whole batch is validated before any state changes: a null collection or element
        /// throws ArgumentNullException, and one already-ignored id throws ArgumentException, so
        /// none of the batch is added.
        /// </summary>
        public void IgnoreAddedRemovedItemsBegin([NotNull] IEnumerable<ConfigurationItemBase> items)
        {
            items.NullCheck(nameof(items));
            
            // Check for null items
            if (items.Any(x => x == null))
            {
                throw new ArgumentNullException(nameof(items));
            }
            
            IEnumerable<Guid> ids = items.Select(x => x.Id);

            lock (_lockObject)
            {
                // Make sure we do not already ignore any of specified items
                IEnumerable<Guid> duplicateItems = ids.Intersect(_ignoredAddedRemovedItems);

                if (duplicateItems.Any())
                {
                    throw new ArgumentException(
                        "Item \"" + items.First(x => x.Id == duplicateItems.First()).DisplayName + "\" is already ignored, call IgnoreAddedRemovedItemsEnd first");
                }

                // Union builds a new set; ids repeated within the batch collapse to one entry.
                _ignoredAddedRemovedItems = _ignoredAddedRemovedItems.Union(ids).ToHashSet();
            }
        }

        public void IgnoreAddedRemovedItemsEnd([NotNull] ConfigurationItemBase item)
        {
            IgnoreAddedRemovedItemsEnd(new List<ConfigurationItemBase>() { item });
        }

        /// <summary>
        /// Mirror of Begin: every id must already be ignored, else nothing is released; afterwards
        /// notifications for these ids are recorded again.
        /// </summary>
        public void IgnoreAddedRemovedItemsEnd([NotNull] IEnumerable<ConfigurationItemBase> items)
        {
            items.NullCheck(nameof(items));
            
            // Check for null items
            if (items.Any(x => x == null))
            {
                throw new ArgumentNullException(nameof(items));
            }
            
            IEnumerable<Guid> ids = items.Select(x => x.Id);
            
            lock (_lockObject)
            {
                // Make sure we ignore all specified items
                IEnumerable<Guid> missingItems = ids.Except(_ignoredAddedRemovedItems);

                if (missingItems.Any())
                {
                    throw new ArgumentException(
                        "item \"" + items.First(x => x.Id == missingItems.First()).DisplayName + "\" is not ignored yet, call IgnoreAddedRemovedItemsBegin first");
                }

                _ignoredAddedRemovedItems = _ignoredAddedRemovedItems.Except(ids).ToHashSet();
            }
        }
        
        /// <summary>
        /// Also closes open brackets, so a later End for those items throws.
        /// </summary>
        public void Reset()
        {
            lock (_lockObject)
            {
                _addedItems.Clear();
                _removedItems.Clear();
                _ignoredAddedRemovedItems.Clear();
            }
        }
    }

    /// <summary>
    /// Either list may be null; the Has properties treat null the same as empty.
    /// </summary>
    internal class UpdatedItems
    {
        public List<ConfigurationItemBase> AddedItems { get; private set; }
        public List<ConfigurationItemBase> RemovedItems { get; private set; }

        public bool HasAddedItems
        {
            get
            {
                return AddedItems != null && AddedItems.Count > 0;
            }
        }

        public bool HasRemovedItems
        {
            get
            {
                return RemovedItems != null && RemovedItems.Count > 0;
            }
        }

        public UpdatedItems(List<ConfigurationItemBase> addedItems, List<ConfigurationItemBase> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }
    }
    
}
