using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Class for holding objects that is expensive to create but can be reused between thread safe.
    /// It will automatically plan and invoke clean-up and demolish actions.
    /// </summary>
    /// <typeparam name="Tkey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    public class Cache<Tkey, TValue>
    {
        /// <summary>
        /// Internal class for holding object and time information for cleanup purposes.
        /// </summary>
        // ReSharper disable once ClassNeverInstantiated.Local
        private sealed class CacheValue
        {
            public TValue Value { get; set; }
            public DateTime LastTouchedUtc { get; set; }
        }

        private readonly Dictionary<Tkey, CacheValue> _values
            = new Dictionary<Tkey, CacheValue>();

        private readonly object _locker = new object();

        private readonly Func<Tkey, TValue> _factory;
        private readonly Action<TValue> _demolisher;
        private readonly Func<DateTime> _utcNowProvider;
        private DateTime _nextExpirationCheckUtc;

        private readonly TimeSpan _expirationCheckInterval;
        private readonly TimeSpan _expirationInterval;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cache{Tkey,TValue}" /> class.
        /// </summary>
        /// <param name="factory">The factory method used to create objects when requested.</param>
        /// <param name="demolisher">The demolisher method called when an object is to be discarded.</param>
        /// <param name="expirationInterval">The expiration interval. An item will be invalidated on next cleanup
        /// pass after this time since last use (<see cref="Get"/> was called).</param>
        /// <param name="expirationCheckInterval">The expiration check interval. The minimum time between checking for
        /// invalid items.</param>
        /// <exception cref="System.ArgumentNullException">factory</exception>
        /// <exception cref="System.ArgumentNullException">utcNowProvider</exception>
        public Cache(Func<Tkey, TValue> factory, Action<TValue> demolisher, TimeSpan expirationInterval, TimeSpan expirationCheckInterval)
            : this(factory, demolisher, expirationInterval, expirationCheckInterval, 
                  () => DateTime.UtcNow)
        {
        }

        public Cache(Func<Tkey, TValue> factory, Action<TValue> demolisher, TimeSpan expirationInterval, TimeSpan expirationCheckInterval, Func<DateTime> utcNowProvider)
        {
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _demolisher = demolisher;
            _utcNowProvider = utcNowProvider ?? throw new ArgumentNullException(nameof(utcNowProvider));
            _expirationInterval = expirationInterval;
            _expirationCheckInterval = expirationCheckInterval;
            // The first sweep cannot happen until one check interval after construction.
            _nextExpirationCheckUtc = _utcNowProvider() + _expirationCheckInterval;
        }

        /// <summary>
        /// Gets the object with the specified key. If a cached object is not found a new
        /// object is created by calling the factory method defined in the constructor.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The object.</returns>
        public TValue Get(Tkey key)
        {
            var val = default(TValue);
            // Runs outside the lock; the cheap time check usually returns without locking.
            CleanUpExpired();
            lock (_locker)
            {
                if (!_values.TryGetValue(key, out var cacheValue))
                {
                    // The factory runs under the lock, so a slow factory blocks every Get and
                    // cleanup; if it throws, nothing is added.
                    cacheValue = new CacheValue { Value = _factory(key) };
                    _values.Add(key, cacheValue);
                }
                // Each hit extends the life of an item, so expiry counts from last use, not from
                // creation.
                cacheValue.LastTouchedUtc = _utcNowProvider();
                val = cacheValue.Value;
            }

            return val;
        }

        /// <summary>
        /// Cleans up expired items. 
        /// </summary>
        public void CleanUpExpired()
        {
            var now = _utcNowProvider();
            if (now <= _nextExpirationCheckUtc)
                return;

            lock (_locker)
            {
                // Checked again under the lock so that only one thread sweeps per interval.
                if (now > _nextExpirationCheckUtc)
                {
                    _nextExpirationCheckUtc = now + _expirationCheckInterval;
                    var expired =
                        _values.Where(kvp => now > kvp.Value.LastTouchedUtc + _expirationInterval).ToList();
                    expired.ForEach(ex => _values.Remove(ex.Key));
                    if (_demolisher != null)
                        Task.Factory.StartNew(() => expired.ForEach(ex => _demolisher(ex.Value.Value)));
                }
            }
        }
    }
}
