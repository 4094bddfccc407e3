/*
 * Keeps a lock-guarded master set of items, keyed by ID and fed per server within a session, and
 * projects an ordered page of it into an observable collection that a view binds to. StartSession
 * and AddServer decide which updates UpdateRange accepts. UpdateObservableItems then orders and
 * pages the master set and reconciles the display list in place, reusing existing display
 * instances, before asking the image fetcher for thumbnails. Thumbnails come back through the
 * fetcher's event, run synchronously on the captured synchronization context, and are written onto
 * the matching item. Changes to the collections take the writer lock; thumbnail writes, which only
 * change item fields, take the reader lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Live;
using System.Threading;
using VideoOS.UI.Common.Data.SequenceRetriever;
using System.Collections.ObjectModel;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public abstract class ObservableItemCache<TItem, I>
            where TItem : ObservableItem
    {
        /// <summary>
        /// Guards the item dictionaries, the display list and the server set; every acquire passes
        /// -1, which waits without timeout.
        /// </summary>
        ReaderWriterLock _readWriteLock = new ReaderWriterLock();

        /// <summary>
        /// Master set for the current session, keyed by item ID; an ID can appear only once, so
        /// later inserts or updates overwrite earlier ones.
        /// </summary>
        protected Dictionary<Guid, TItem> _allItems = new Dictionary<Guid, TItem>();
        /// <summary>
        /// The page the view binds to; _displayItemsDict indexes these same instances by ID so
        /// reconciliation can find them without scanning.
        /// </summary>
        protected ObservableCollection<TItem> _displayItems = new ObservableCollection<TItem>();
        protected Dictionary<Guid, TItem> _displayItemsDict = new Dictionary<Guid, TItem>();
        /// <summary>
        /// Updates carrying any other session ID are dropped in UpdateRange.
        /// </summary>
        protected Guid _currentSession = Guid.Empty;
        protected HashSet<ServerId> _runningServers = new HashSet<ServerId>();

        object _serverLock = new object();
        ImageFetcher<TItem> _imageFetcher = new ImageFetcher<TItem>();

        /// <summary>
        /// Thumbnail results are applied through this context rather than on the fetcher's own
        /// thread.
        /// </summary>
        SynchronizationContext _syncContext;
        /// <summary>
        /// Set by StartSession and cleared the first time a page has items, so
        /// UpdateObservableItems reports true once per session.
        /// </summary>
        bool _newSession;

        public ObservableItemCache(SynchronizationContext syncContext)
        {
            _syncContext = syncContext;
            _imageFetcher.ImageReceivedEvent += new ImageFetcher<TItem>.ImageReceivedHandler(_imageFetcher_ImageReceivedEvent);
        }


        public void Close()
        {
            // A new delegate instance still unsubscribes, because delegate equality compares
            // target and method.
            _imageFetcher.ImageReceivedEvent -= new ImageFetcher<TItem>.ImageReceivedHandler(_imageFetcher_ImageReceivedEvent);
            _imageFetcher.Close();
        }

        public ObservableCollection<TItem> ObservableItems
        {
            get { return _displayItems; }
        }

        // Update data for one server (specified in updateData)
        public void UpdateRange(FetchUpdateData<TItem> updateData, FetchSessionData<I> session)
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                // Updates from an old session, or from a server not added or already removed, are
                // ignored whole. Deletes run before inserts, so an ID that is both deleted and
                // inserted ends up present. Deleted and Inserted are enumerated without a null
                // check; only Updated may be null.
                if (session.Id == _currentSession && _runningServers.Contains(updateData.ServerId))
                {
                    foreach (Guid deleted in updateData.Deleted)
                        _allItems.Remove(deleted);
                    foreach (TItem inserted in updateData.Inserted)
                        _allItems[inserted.ID] = inserted;
                    if (updateData.Updated != null)
                        foreach (TItem updated in updateData.Updated)
                            _allItems[updated.ID] = updated;
                }
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void StartSession(Guid sessionId)
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                // Running servers and the display list are left alone; the display is reconciled
                // on the next UpdateObservableItems call.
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
            _readWriteLock.AcquireWriterLock(-1);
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
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                // Remove returns false for an unknown server, so nothing is purged in that case.
                if (_runningServers.Remove(server))
                {
                    // Remove all items from the cache with this server
                    List<Guid> toBeRemoved = new List<Guid>();
                    foreach (TItem item in _allItems.Values)
                    {
                        if (item.ServerId == server)
                            toBeRemoved.Add(item.ID);
                    }
                    foreach (Guid id in toBeRemoved)
                        _allItems.Remove(id);
                }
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
                // Only the master set is emptied; the display list keeps its items until the next
                // UpdateObservableItems call.
                _allItems.Clear();
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        protected abstract IOrderedEnumerable<TItem> OrderItems(IEnumerable<TItem> items, OrderBy orderby);

        public abstract bool MatchFilter(AlarmFilter filter, TItem item);

        // Returns true if view should be restored to position zero.
        public bool UpdateObservableItems(int index, int count, OrderBy orderby)
        {
            _readWriteLock.AcquireWriterLock(-1);
            try
            {
                // Starts as every displayed item; each one that reappears in the new page is
                // struck off, and the rest lose their dictionary entries at the end.
                HashSet<TItem> deleted = new HashSet<TItem>(_displayItems);
                // Lazy query: each later Count() re-runs the ordering. With 25 items, index 20 and
                // count 10, it yields 5 items.
                IEnumerable<TItem> newDisplayItems = OrderItems(_allItems.Values, orderby).Skip(index).Take(count);

                int i = 0;
                TItem displayItemToBeUpdated;
                foreach (TItem item in newDisplayItems)
                {
                    // To maintain indexing, either insert or add at end of list.
                    if (_displayItemsDict.TryGetValue(item.ID, out displayItemToBeUpdated))
                    {
                        // The existing instance is refreshed through UpdateItem and kept at
                        // position i, so the object the view already holds stays the same.
                        deleted.Remove(displayItemToBeUpdated);
                        displayItemToBeUpdated.UpdateItem(item);
                        if (_displayItems.Count > i)
                        {
                            TItem oobs = _displayItems[i];
                            if (oobs.ID != displayItemToBeUpdated.ID)
                                _displayItems[i] = displayItemToBeUpdated;
                        }
                        else
                            _displayItems.Add(displayItemToBeUpdated);
                    }
                    else
                    {
                        // A new item is inserted at i, pushing later entries down; any surplus
                        // left at the end is trimmed after the loop.
                        if (_displayItems.Count > i)
                            _displayItems.Insert(i, item);
                        else
                            _displayItems.Add(item);
                        _displayItemsDict.Add(item.ID, item);
                    }

                    i++;
                }

                // Trims from the end down to the new page size; for example, 12 displayed and 10
                // new removes indices 11 and then 10.
                if (_displayItems.Count > newDisplayItems.Count())
                {
                    for (int last = _displayItems.Count - 1; last >= newDisplayItems.Count(); last--)
                        _displayItems.RemoveAt(last);
                }

                foreach (TItem disp in deleted)
                    _displayItemsDict.Remove(disp.ID);

                // Thumbnails are requested for whatever the page now shows.
                _imageFetcher.FetchImages(_displayItems);

                // Restore to the top the first time the view has any records
                if (_newSession && _displayItems.Count > 0)
                {
                    _newSession = false;
                    return true;
                }
                else
                    return false;
            }
            finally
            {
                _readWriteLock.ReleaseWriterLock();
            }
        }

        public void SetThumbImageData(Guid id, byte[] thumbImageData)
        {
            // A reader lock is taken because only fields of an item change here, not any
            // collection.
            _readWriteLock.AcquireReaderLock(-1);
            try
            {
                TItem item;

                // IDs no longer in the master set, for example after a server was removed or a new
                // session started, are ignored.
                if (_allItems.TryGetValue(id, out item))
                {
                    // The displayed instance, when present, is the one the view is bound to.
                    TItem shown;
                    if (_displayItemsDict.TryGetValue(id, out shown))
                        item = shown;
                    item.ThumbImageData  = thumbImageData;
                    // Marked as fetched even when the data is null, which SetImages passes when
                    // the thumbnail reported an error.
                    item.ImageFetched = true;
                }
            }
            finally
            {
                _readWriteLock.ReleaseReaderLock();
            }
        }

        private void SetImages(object imageContext)
        {
            ThumbsLoadedEventArgs args = imageContext as ThumbsLoadedEventArgs;
            if (args != null)
            {
                if (args.Request.SequenceEntries != null)
                {
                    // Request entries and thumbnails are paired by index; the loop stops at the
                    // end of the shorter array.
                    for (int i = 0; i < args.Request.SequenceEntries.Length && i < args.Thumbs.Length; i++)
                    {
                        if (args.Request.SequenceEntries[i].Entry != null)
                        {
                            if (args.Request.SequenceEntries[i].Entry is LineEntry)
                            {
                                LineEntry entry = args.Request.SequenceEntries[i].Entry as LineEntry;
                                if (entry.Line != null)
                                {
                                    // The line's ID is used as the item ID when looking up the
                                    // cache.
                                    if (args.Thumbs[i].ErrorFlag == ThumbData.ErrorFlagEnum.NoError)
                                        SetThumbImageData(entry.Line.ID, args.Thumbs[i].ImageData);
                                    else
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
            // Send blocks the fetcher's thread until SetImages has finished on the context.
            _syncContext.Send(SetImages, e);
        }
    }
}
