/*
 * Keeps every item of the current session from the running servers and publishes one ordered page
 * of them into a collection the UI binds to. UpdateRange, RemoveServer and Clear change the full
 * item set; StartSession begins a new set and AddServer decides whose updates are accepted, so
 * both come before UpdateRange has any effect. UpdateObservableItems sorts the full set, reuses
 * already displayed instances and asks ImageFetcher for the page's thumbnails. Loaded thumbnails
 * arrive on another thread and are applied to items through the synchronization context. One
 * reader/writer lock guards the dictionaries and the displayed collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// A cache of downloaded items
    /// </summary>
    public abstract class ObservableItemCache<TItem, I>
        where TItem : ObservableItem
    {
        /// <summary>
        /// This lock prevents different threads from modifying and using the Dictionary of items at the same time.
        /// </summary>
        private ReaderWriterLock _readWriteLock = new ReaderWriterLock();

        /// <summary>
        /// All items of the current session keyed by ID; updates replace entries here, not the
        /// displayed objects.
        /// </summary>
        protected Dictionary<Guid, TItem> _allItems = new Dictionary<Guid, TItem>();
        protected ObservableCollection<TItem> _displayItems = new ObservableCollection<TItem>();
        /// <summary>
        /// Index over _displayItems by ID, holding the exact instances the view is bound to.
        /// </summary>
        protected Dictionary<Guid, TItem> _displayItemsDict = new Dictionary<Guid, TItem>();
        protected Guid _currentSession = Guid.Empty;
        /// <summary>
        /// UpdateRange ignores updates from servers not in this set.
        /// </summary>
        protected HashSet<ServerId> _runningServers = new HashSet<ServerId>();
        private object _serverLock = new object();
        private SynchronizationContext _syncContext;
        private ImageFetcher<TItem> _imageFetcher = new ImageFetcher<TItem>();
        /// <summary>
        /// Set by StartSession and cleared the first time a page with items is shown; this drives
        /// the return value of UpdateObservableItems.
        /// </summary>
        private bool _newSession;

        /// <summary>
        /// The latest item recorded by an earlier UpdateObservableItems call, used to tell whether
        /// a newer one has arrived.
        /// </summary>
        protected TItem LatestItem { get; set; }

        /// <summary>
        /// Receives the whole ordered list and picks the item reported as latest; a null result
        /// means no latest item and never counts as new.
        /// </summary>
        protected abstract TItem GetLatestItem(IEnumerable<TItem> totalItems);

        protected abstract IOrderedEnumerable<TItem> OrderItems(IEnumerable<TItem> items, OrderBy orderby);

        public abstract bool MatchFilter(AlarmFilter filter, TItem item);

        internal event Action UpdateObservableItemsStart;
        internal event Action<bool, TItem> UpdateObservableItemsDone;

        /// <summary>
        /// Initialization of the cache
        /// </summary>
        /// <param name="syncContext">Used to acquire image snapshots on the main thread for display</param>
        public ObservableItemCache(SynchronizationContext syncContext)
        {
            _syncContext = syncContext;
            _imageFetcher.ImageReceivedEvent += _imageFetcher_ImageReceivedEvent;
        }

        /// <summary>
        /// Close the cache
        /// </summary>
        public void Close()
        {
            // Detached before closing so that no more thumbnails reach this cache during shutdown.
            _imageFetcher.ImageReceivedEvent -= _imageFetcher_ImageReceivedEvent;
            _imageFetcher.Close();
        }

        /// <summary>
        /// The observable item collection bound in the UI
        /// </summary>
        public ObservableCollection<TItem> ObservableItems
        {
            get { return _displayItems; }
        }
        
        /// <summary>
        /// Applies the deleted, inserted and updated items to the cache when they belong to the current session and a running server
        /// </summary>
        /// <param name="updateData">The changed items</param>
        /// <param name="session">The session the changes belong to</param>
        public void UpdateRange(FetchUpdateData<TItem> updateData, FetchSessionData<I> session)
        {
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Changes for another session, or from a server not added with AddServer, are
                // dropped without notice. Deletions are applied first, then inserts and updates,
                // which replace entries by ID; removing an absent ID does nothing.
                if (session.Id == _currentSession &&
                    _runningServers.Contains(updateData.ServerId))
                {
                    foreach (Guid deleted in updateData.Deleted)
                    {
                        _allItems.Remove(deleted);
                    }
                    foreach (TItem line in updateData.Inserted)
                    {
                        _allItems[line.ID] = line;
                    }
                    if (updateData.Updated != null)
                    {
                        foreach (TItem line in updateData.Updated)
                        {
                            _allItems[line.ID] = line;
                        }
                    }
                }
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void StartSession(Guid sessionId)
        {
            // _displayItems is left as it is; the next UpdateObservableItems rebuilds it from the
            // cleared set.
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                _newSession = true;
                _currentSession = sessionId;
                _allItems.Clear();
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void AddServer(ServerId server)
        {
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                _runningServers.Add(server);
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void RemoveServer(ServerId server)
        {
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Items are removed only when the server was registered; IDs are collected first
                // because a Dictionary cannot be changed while it is enumerated.
                if (_runningServers.Remove(server))
                {
                    List<Guid> toRemove = new List<Guid>();
                    foreach (TItem existing in _allItems.Values)
                    {
                        if (existing.ServerId == server)
                            toRemove.Add(existing.ID);
                    }
                    foreach (Guid remove in toRemove)
                    {
                        _allItems.Remove(remove);
                    }
                }
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void Clear()
        {
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Only the full set is cleared; the displayed page empties on the next
                // UpdateObservableItems.
                _allItems.Clear();
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Will move the requested page of ordered elements from _allItems to _displayItems.
        /// Existing elements in _displayItems are updated and moved into place.
        /// Elements in _displayItems not in the requested page are discarded (but not destroyed as there might be selections on them).
        /// Returns true the first time items are displayed in a new session.
        /// </summary>
        public bool UpdateObservableItems(int index, int count, OrderBy orderby)
        {
            // A writer lock is taken because this method changes _displayItems and
            // _displayItemsDict, not just _allItems.
            _readWriteLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // Starts as every displayed item; each one found again in the page is taken out,
                // and the IDs of the rest are dropped from the index at the end.
                HashSet<TItem> deleted = new HashSet<TItem>(_displayItems);
                List<TItem> displayItemsSnapshot = OrderItems(_allItems.Values, orderby).ToList();
                TItem latestItem = GetLatestItem(displayItemsSnapshot);
                // Example: if the last call recorded item A and the new ordered list yields B,
                // this is true and LatestItem becomes B; if it yields A again, it stays false.
                bool isLatestItemNew = IsItemLatest(latestItem);
                if (isLatestItemNew)
                {
                    LatestItem = latestItem;
                }
                // Example: with 25 items, index 20 and count 10 give the five items at positions
                // 20 to 24.
                IEnumerable<TItem> filteredItems = displayItemsSnapshot.Skip(index).Take(count);
                int i = 0;
                OnUpdateObservableItemsStart();
                foreach (TItem item in filteredItems)
                {
                    TItem found;
                    if (_displayItemsDict.TryGetValue(item.ID, out found))
                    {
                        // Object updated or moved
                        deleted.Remove(found);
                        // Copies the fresh data into the instance the UI already holds, so
                        // selections on that instance stay in place.
                        found.UpdateItem(item);
                        if (_displayItems.Count > i)
                        {
                            // Make sure we have the same place in the list
                            if (_displayItems[i].ID != found.ID)
                                _displayItems[i] = found;   // In this case we don't have to scroll the views, just replace in list
                        }
                        else
                        {
                            _displayItems.Add(found);
                        }
                    }
                    else
                    {
                        // New object 
                        if (_displayItems.Count > i)
                        {
                            // Inserting at i shifts later entries down; any extras beyond the page
                            // are trimmed after the loop.
                            _displayItems.Insert(i, item);
                        }
                        else
                        {
                            _displayItems.Add(item);
                        }
                        _displayItemsDict.Add(item.ID, item);
                    }
                    i++;
                }
                if (_displayItems.Count > filteredItems.Count())
                {
                    // We have more old items, remove them...
                    for (int j = _displayItems.Count - 1; j >= filteredItems.Count(); j--)
                    {
                        _displayItems.RemoveAt(j);
                    }
                }
                foreach (TItem toRemove in deleted)
                {
                    _displayItemsDict.Remove(toRemove.ID);
                }
                // Only displayed items with a camera and no fetched image are requested, following
                // the checks in ImageFetcher.
                _imageFetcher.FetchImages(_displayItems);
                OnUpdateObservableItemsDone(isLatestItemNew);
                // True only for the first non-empty page after StartSession, even if later calls
                // also show items.
                if (_newSession && _displayItems.Count > 0)
                {
                    _newSession = false;
                    return true;
                }
                return false;
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        private bool IsItemLatest(TItem currentLatestItem)
        {
            // Example: when no latest item was recorded yet, any non-null item counts as new; a
            // null item never does.
            return currentLatestItem != null &&
                    (LatestItem == null || currentLatestItem.ID != LatestItem.ID);
        }

        public void SetThumbImageData(Guid id, byte[] thumbImageData)
        {
            // Takes only a reader lock: the dictionaries are only read, and just properties of one
            // item are set.
            _readWriteLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                TItem found;
                if (_allItems.TryGetValue(id, out found))
                {
                    // The displayed instance, when present, is the one the view is bound to.
                    TItem shown;
                    if (_displayItemsDict.TryGetValue(id, out shown))
                        found = shown;
                    // Marked as fetched even when the data is null after a failed load, so
                    // ImageFetcher does not request this item again.
                    found.ThumbImageData = thumbImageData;
                    found.ImageFetched = true;
                }
            }
            finally
            {
                _readWriteLock.ReleaseReaderLock();
            }
        }

        void SetImages(object imageContext)
        {
            ThumbsLoadedEventArgs e = imageContext as ThumbsLoadedEventArgs;
            if (e != null)
            {
                if (e.Request.SequenceEntries != null)
                {
                    // Entries and thumbs are paired by position, up to the shorter of the two
                    // arrays.
                    for (int i = 0; i < e.Request.SequenceEntries.Length && i < e.Thumbs.Length; i++)
                    {
                        if (e.Request.SequenceEntries[i].Entry != null &&
                            e.Request.SequenceEntries[i].Entry is LineEntry)
                        {
                            LineEntry entry = (e.Request.SequenceEntries[i].Entry as LineEntry);
                            if (entry.Line != null)
                            {
                                if (e.Thumbs[i].ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
                                {
                                    SetThumbImageData(entry.Line.ID, e.Thumbs[i].ImageData);
                                }
                                else
                                {
                                    SetThumbImageData(entry.Line.ID, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void _imageFetcher_ImageReceivedEvent(ThumbsLoadedEventArgs e)
        {
            // Send blocks the thumbnail callback until the images have been applied on the
            // context's thread.
            _syncContext.Send(SetImages, e);
        }

        private void OnUpdateObservableItemsStart()
        {
            if (UpdateObservableItemsStart != null)
                UpdateObservableItemsStart();
        }
        private void OnUpdateObservableItemsDone(bool isLatestItemNew)
        {
            // Raised while the writer lock is still held, with the flag and the current
            // LatestItem.
            if (UpdateObservableItemsDone != null)
                UpdateObservableItemsDone(isLatestItemNew, LatestItem);
        }
    }
}
