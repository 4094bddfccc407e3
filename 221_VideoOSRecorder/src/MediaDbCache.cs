/*
 * Holds short-lived disk usage results in an in-process MemoryCache, so repeated queries within a
 * timeout reuse the last value. Per-bank usage is keyed by the bank path, and the file-system list
 * uses one fixed key; each has its own absolute timeout given to the constructor. Set only adds:
 * while an entry is still live, a second Set leaves it unchanged and returns false, so a new value
 * appears only after the old one expires. Get returns null when nothing is cached or the entry has
 * expired.
 */
using System;
using System.Runtime.Caching;

namespace VideoOS.Recorder
{
    internal sealed class MediaDbCache : IDisposable
    {
        private MemoryCache cache;

        /// <summary>
        /// Lifetime of each per-bank entry, counted from when it is inserted, not from its last
        /// read.
        /// </summary>
        private readonly TimeSpan diskUsageInformationBankTimeout;
        private readonly TimeSpan listFileSystemDiskUsageTimeout;

        internal MediaDbCache(TimeSpan diskUsageInformationBankTimeout, TimeSpan listFileSystemDiskUsageTimeout)
        {
            cache = new MemoryCache("MediaDbCache");

            this.diskUsageInformationBankTimeout = diskUsageInformationBankTimeout;
            this.listFileSystemDiskUsageTimeout = listFileSystemDiskUsageTimeout;
        }

        public DatabaseDiskUsage GetDiskUsageInformationBank(string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            // The key is the prefix plus the path, so "D:\Media" becomes
            // "DiskUsageInformationBank_D:\Media". A missing or expired key gives null, and the
            // cast passes null through.
            object value = cache.Get($"DiskUsageInformationBank_{path}");
            return (DatabaseDiskUsage) value;
        }

        public bool SetDiskUsageInformationBank(string path, DatabaseDiskUsage value)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            CacheItemPolicy cachePolicy = new CacheItemPolicy();
            // With no sliding expiration, an entry set at time t with a 30 s timeout expires at
            // t+30 s however often it is read.
            cachePolicy.SlidingExpiration = ObjectCache.NoSlidingExpiration;
            cachePolicy.AbsoluteExpiration = DateTime.UtcNow.Add(diskUsageInformationBankTimeout);
            // MemoryCache.Add returns false and keeps the existing value if the key is still live,
            // so callers cannot refresh an entry early.
            return cache.Add($"DiskUsageInformationBank_{path}", value, cachePolicy);
        }

        public DatabaseFileSystemDiskUsage[] GetListFileSystemDiskUsage()
        {
            // The whole list shares one key, so the cache holds at most one array at a time.
            object value = cache.Get("ListFileSystemDiskUsage");
            return (DatabaseFileSystemDiskUsage[]) value;
        }

        public bool SetListFileSystemDiskUsage(DatabaseFileSystemDiskUsage[] value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            CacheItemPolicy cachePolicy = new CacheItemPolicy();
            cachePolicy.SlidingExpiration = ObjectCache.NoSlidingExpiration;
            cachePolicy.AbsoluteExpiration = DateTime.UtcNow.Add(listFileSystemDiskUsageTimeout);
            return cache.Add("ListFileSystemDiskUsage", value, cachePolicy);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Only the managed MemoryCache is released; there is no finalizer work to do when
            // disposing is false.
            if (disposing)
            {
                // The null check and reset let Dispose be called more than once without disposing
                // the cache twice.
                if (cache != null)
                {
                    cache.Dispose();
                    cache = null;
                }
            }
        }
    }
}
