/*
 * Keeps all items received for the current search in a dictionary keyed by Id and projects one
 * sorted page of them into an ObservableCollection for binding. StartSession sets the search and
 * empties the store, UpdateRange adds or replaces items only for the matching search id, and
 * UpdateObservableItems orders, pages and reconciles the displayed collection in place, reusing
 * existing instances so bound rows are updated rather than replaced. One ReaderWriterLock guards
 * this state and each method takes the writer lock. Subclasses supply the ordering.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Plugin.Client.Communication;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    /// <summary>
    /// Id keys the item in both dictionaries; Update copies state from a newer instance with the
    /// same Id.
    /// </summary>
    public interface ISortedFilteredItem
    {
        Guid Id { get; }
        void Update(ISortedFilteredItem item);
    }

    public abstract class SortedObservableItemCache<TItem> where TItem: ISortedFilteredItem
    {
        ReaderWriterLock _readWriteLock = new ReaderWriterLock();
        Dictionary<Guid, TItem> _allItems = new Dictionary<Guid, TItem>();

        ObservableCollection<TItem> _displayItems = new ObservableCollection<TItem>();
        /// <summary>
        /// Mirrors _displayItems by Id so reconciliation finds existing instances without scanning
        /// the collection.
        /// </summary>
        Dictionary<Guid, TItem> _displayItemsDict = new Dictionary<Guid, TItem>();

        SearchInfo _currentSearchInfo;
        /// <summary>
        /// Set by StartSession and cleared by the first UpdateObservableItems that shows at least
        /// one item, which then returns true.
        /// </summary>
        bool _newSession;

        protected abstract IOrderedEnumerable<TItem> OrderItems(IEnumerable<TItem> items, SearchOrder orderBy);

        public ObservableCollection<TItem> ObservableItems
        {
            get { return _displayItems; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void UpdateRange(List<TItem> updateData, Guid searchId)
        {
            // A timeout of -1 waits indefinitely for the lock.
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                if (_currentSearchInfo != null && searchId == _currentSearchInfo.SearchId)
                {
                    foreach (var item in updateData)
                    {
                        // Indexer assignment replaces an earlier item with the same Id, so
                        // repeated batches do not duplicate rows.
                        _allItems[item.Id] = item;
                    }
                }
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void StartSession(SearchInfo searchInfo)
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                _newSession = true;
                _currentSearchInfo = searchInfo;
                // The displayed collection is not cleared here; the next UpdateObservableItems
                // reconciles it against the emptied store.
                _allItems.Clear();
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void Clear()
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                _allItems.Clear();
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public bool UpdateObservableItems()
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                if (_currentSearchInfo != null)
                {
                    var tobeRemovedItems = new HashSet<TItem>(_displayItems);
                    // Only the first sort order is applied. Page is zero-based: Page 2 with
                    // PageSize 50 skips 100 items and takes items 100 to 149.
                    var filteredItems = OrderItems(_allItems.Values, _currentSearchInfo.SearchOrders.Orders[0]).Skip(_currentSearchInfo.Page * _currentSearchInfo.PageSize).Take(_currentSearchInfo.PageSize);
                    int newIndex = 0;
                    foreach (var item in filteredItems)
                    {
                        TItem existingItem;
                        //exists, update it
                        if (_displayItemsDict.TryGetValue(item.Id, out existingItem))
                        {
                            tobeRemovedItems.Remove(existingItem);
                            // The existing instance is updated and kept, so the bound row stays
                            // the same object.
                            existingItem.Update(item);
                            if (_displayItems.Count > newIndex)
                            {
                                if (_displayItems[newIndex].Id != existingItem.Id)
                                {
                                    _displayItems[newIndex] = existingItem;
                                }
                            }
                            else
                            {
                                _displayItems.Add(existingItem);
                            }
                        }
                        else //does not exists, add it
                        {
                            if (_displayItems.Count > newIndex)
                            {
                                // Insert shifts later rows down; any surplus at the end is removed
                                // after the loop.
                                _displayItems.Insert(newIndex, item);
                            }
                            else
                            {
                                _displayItems.Add(item);
                            }

                            _displayItemsDict.Add(item.Id, item);
                        }

                        ++newIndex;
                    }

                    //if some items left over after adding all new items, remove them
                    if (_displayItems.Count > filteredItems.Count())
                    {
                        // Removes from the end so remaining indexes do not shift: with 7 rows
                        // shown and 5 in the page, indexes 6 then 5 go.
                        for (int i = _displayItems.Count - 1; i >= filteredItems.Count(); --i)
                        {
                            _displayItems.RemoveAt(i);
                        }
                    }

                    //if any items not set as update, they are old and should be removed
                    foreach (var removeItem in tobeRemovedItems)
                    {
                        // Items shown before but absent from this page are dropped from the
                        // lookup.
                        _displayItemsDict.Remove(removeItem.Id);
                    }

                    if (_newSession && _displayItems.Count > 0)
                    {
                        _newSession = false;
                        // True tells the caller the first results of a new session have appeared;
                        // all other paths return false.
                        return true;
                    }
                }
                else
                {
                    // With no search, both the lookup and the displayed collection are emptied.
                    _displayItemsDict.Clear();
                    _displayItems.Clear();
                }
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }

            return false;
        }
    }

    public class LPREventObservableCache : SortedObservableItemCache<LPREventLineViewModel>
    {
        protected override IOrderedEnumerable<LPREventLineViewModel> OrderItems(IEnumerable<LPREventLineViewModel> items, SearchOrder orderBy)
        {
            // Delegates to the view model's static sort so the cache and view model share one
            // ordering.
            return LPREventLineViewModel.OrderItems(items, orderBy);
        }
    }
}
