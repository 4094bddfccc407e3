/*
 * Pairs a fixed key and value with a writable UTC tick stamp that starts at creation time.
 */
namespace VideoOS.Platform.Util.Queue
{
    using System;

    internal class LRUCacheItem<K, V>
    {
        public readonly V Value;
        public readonly K Key;
        public long TicksAtLastUsage;

        public LRUCacheItem(K k, V v)
        {
            Key = k;
            Value = v;
            TicksAtLastUsage = DateTime.UtcNow.Ticks;
        }
    }
}
