using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    /// <summary>
    /// Completes a wait once a DrarivelMapItem with the given id is added to the collection, or when the
    /// timeout passes.
    /// </summary>
    internal class DrarivelMapItemWaiter : IDisposable
    {
        internal bool _disposed;
        private readonly Guid _itemId;
        private readonly BulkObservableCollection<IMapItem> _items;
        private readonly SemaphoreSlim _semaphore;
        private DrarivelMapItem _awaitedItem;

        public DrarivelMapItemWaiter(Guid itemId, BulkObservableCollection<IMapItem> items)
        {
            items.NullCheck(nameof(items));

            _itemId = itemId;
            _items = items;
            // Maximum count of 1: released when the item arrives, and on dispose only if it was not.
            _semaphore = new SemaphoreSlim(0, 1);

            _items.CollectionChanged += HandleItemsCollectionChanged;
        }

        public async Task<DrarivelMapItem> WaitForItemAsync(TimeSpan timeout)
        {
            // The timed-out result is ignored; on timeout _awaitedItem is still null, unless the
            // item arrived just after.
            await _semaphore.WaitAsync(timeout);

            return _awaitedItem;
        }

        private void HandleItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs data)
        {
            // Removals and resets carry no new items and cannot contain the awaited one.
            if (data.NewItems == null)
            {
                return;
            }

            _awaitedItem = data.NewItems.OfType<DrarivelMapItem>().FirstOrDefault(i => i.Id == _itemId);
            if (_awaitedItem != null)
            {
                // Unsubscribes right away so later additions cannot overwrite the found item or
                // release again.
                _items.CollectionChanged -= HandleItemsCollectionChanged;
                _semaphore.Release();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // The waiter drops its reference to the found item; the collection still owns it.
            _awaitedItem = null;

            _items.CollectionChanged -= HandleItemsCollectionChanged;

            // Releases to wake a pending WaitForItemAsync before the semaphore is disposed.
            if (_semaphore.CurrentCount == 0)
            {
                _semaphore.Release();
            }
            _semaphore.Dispose();
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
