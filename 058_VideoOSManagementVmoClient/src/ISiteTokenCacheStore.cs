/*
 * Declares a disposable store of site token cache items. Items are looked up by site id, by one
 * address, by a set of addresses, or as the home item, and the store supports add, remove by id
 * and count.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    public interface ISiteTokenCacheStore : IDisposable
    {
        bool Contains(Guid siteId);
        bool Contains(Uri address);
        bool Contains(IEnumerable<Uri> addresses);

        SiteTokenCacheStoreItem Get(Guid siteId);
        SiteTokenCacheStoreItem Get(Uri address);
        SiteTokenCacheStoreItem Get(IEnumerable<Uri> addresses);
        SiteTokenCacheStoreItem GetHome();

        bool Add(SiteTokenCacheStoreItem item);
        bool Remove(Guid siteId);

        int Count();
    }
}
