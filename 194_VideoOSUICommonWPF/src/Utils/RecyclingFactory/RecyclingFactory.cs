/*
 * Pools items for reuse. An item is created and subscribed to once, and it is added to the pool
 * each time it reports it can be recycled. Create takes from the pool before making a new item.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Utils.RecyclingFactory
{
    /// <summary>
    /// Creates items with the given function and takes each back when it raises ReadyToBeRecycled. Create hands out
    /// the most recently returned item first; an item that waited longer than the keep time is released instead.
    /// </summary>
    public class RecyclingFactory<T> : IRecyclingFactory<T> where T : class, IRecyclableItem
    {
        private readonly Func<T> _createFunc;
        private readonly TimeSpan _keepTime;
        private readonly List<Tuple<T, DateTime>> _recycled = new List<Tuple<T, DateTime>>();
        private readonly object _lock = new object();

        public RecyclingFactory(Func<T> createFunc, TimeSpan keepTime)
        {
            _createFunc = createFunc ?? throw new ArgumentNullException(nameof(createFunc));
            _keepTime = keepTime;
        }

        public T Create()
        {
            T item = null;
            lock (_lock)
            {
                // Expired entries are removed first, so Create never hands out an item that has
                // waited longer than the keep time.
                RemoveExpired();
                if (_recycled.Count > 0)
                {
                    item = _recycled[_recycled.Count - 1].Item1;
                    _recycled.RemoveAt(_recycled.Count - 1);
                }
            }

            // Only a new item is subscribed; a reused item keeps the subscription it got when it
            // was created.
            if (item == null)
            {
                item = _createFunc();
                item.ReadyToBeRecycled += Item_ReadyToBeRecycled;
            }
            return item;
        }

        private void Item_ReadyToBeRecycled(object sender, EventArgs e)
        {
            lock (_lock)
            {
                // An item that reports twice before reuse is stored only once.
                if (sender is T item && !_recycled.Exists(r => ReferenceEquals(r.Item1, item)))
                {
                    _recycled.Add(Tuple.Create(item, DateTime.UtcNow));
                }
                RemoveExpired();
            }
        }

        private void RemoveExpired()
        {
            DateTime now = DateTime.UtcNow;
            // FindAll copies the matches, so the list can be changed inside the loop. With a keep
            // time of 5 seconds, an item returned 6 seconds ago is dropped, and one returned
            // exactly 5 seconds ago stays.
            foreach (var expired in _recycled.FindAll(r => now - r.Item2 > _keepTime))
            {
                expired.Item1.ReadyToBeRecycled -= Item_ReadyToBeRecycled;
                _recycled.Remove(expired);
            }
        }
    }
}
