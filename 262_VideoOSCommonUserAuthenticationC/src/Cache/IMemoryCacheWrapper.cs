/*
 * A string-keyed generic cache contract with a settable expiration and a System.Runtime.Caching
 * removal callback, disposable with its cache.
 */
using System;
using System.Runtime.Caching;

namespace VideoOS.Common.UserAuthenticationCache.Cache
{
    internal interface IMemoryCacheWrapper<T> : IDisposable
    {
        TimeSpan ExpirationTime { get; set; }
        void Set(string id, T value);
        T Get(string id);
        CacheEntryRemovedCallback RemovedCallback { set; }
    }
}
