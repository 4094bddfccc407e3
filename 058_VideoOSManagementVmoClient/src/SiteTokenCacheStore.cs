using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Record Servers and Failover Servers may require accessToken belonging to their RMS's IDP.
    /// This class and SiteTokenCacheItem are used by the RecordingServerSituationOwner and FailoverSituationOwner to manage the tokens.
    /// 
    /// References:
    ///     - IdpConnection.cs has functions to obtain http client handlers for a particular IDP.
    ///     - In TokenHandler.cs, it demonstrates how to use the idp specific httpclienthandler to perform PBI requests requiring authentication.
    /// </summary>
    public class SiteTokenCacheStore : ISiteTokenCacheStore, IDisposable
    {
        #region Singleton implementation
        /// <summary>
        /// Lazy defaults to thread-safe initialization, so only one store is ever created, even
        /// when first accessed concurrently.
        /// </summary>
        private static readonly Lazy<SiteTokenCacheStore> _instance =
            new Lazy<SiteTokenCacheStore>(() => new SiteTokenCacheStore());

        public static SiteTokenCacheStore Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        #endregion

        private bool _disposed = false;
        // Uses a lock while accessing all object refs.
        private readonly object locker = new object();
        private List<SiteTokenCacheStoreItem> _tokenCacheStore = new List<SiteTokenCacheStoreItem>();

        public bool Contains(Guid siteId)
        {
            // Get locks again. Monitor locks are re-entrant, so nesting on the same thread does
            // not deadlock.
            lock (locker)
            {
                var item = Get(siteId);
                return item != null;
            }
        }

        /// <summary>
        /// Uses a configured address to find the site token cache data entry
        /// </summary>
        /// <param name="address">A configured site address</param>
        /// <returns>A entry in the site token cache data</returns>
        public bool Contains(Uri address)
        {
            lock (locker)
            {
                var item = FindItemUsingConfiguredAddress(address);
                return item != null;
            }
        }

        /// <summary>
        /// Uses a configured address to find the site token cache data entry
        /// </summary>
        /// <param name="addresses">An enumerable of site address</param>
        /// <returns>A entry in the site token cache data</returns>
        public bool Contains(IEnumerable<Uri> addresses)
        {
            if (addresses == null)
            {
                return false;
            }
            lock (locker)
            {
                // Iterating the addresses passed in, first one found in token cache store will return true.
                foreach (var address in addresses)
                {
                    var item = FindItemUsingConfiguredAddress(address);
                    if (item != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public SiteTokenCacheStoreItem Get(Guid siteId)
        {
            lock (locker)
            {
                // Add keeps SiteId unique, so at most one item can match.
                return _tokenCacheStore.FirstOrDefault(x => x.SiteId.Equals(siteId));
            }
        }

        /// <summary>
        /// Uses a configured address to obtain site token cache item 
        /// Hide the fact that the tokenCacheItem.Address stores the processed (CUM expanded) address
        /// </summary>
        /// <param name="address">A configured site address</param>
        /// <returns>An entry in the site token cache store</returns>
        public SiteTokenCacheStoreItem Get(Uri address)
        {
            lock (locker)
            {
                return FindItemUsingConfiguredAddress(address);
            }
        }

        /// <summary>
        /// Uses one of the configured address to find the site token cache data entry
        /// </summary>
        /// <param name="addresses">An enumerable of site address</param>
        /// <returns>A entry in the site token cache data</returns>
        public SiteTokenCacheStoreItem Get(IEnumerable<Uri> addresses)
        {
            if (addresses == null)
            {
                return null;
            }
            // The caller's enumerable is iterated while the lock is held. The order of the
            // addresses decides which item is returned when several match.
            lock (locker)
            {
                // Iterating the addresses passed in, first one found in token cache store will be returned.
                foreach (var address in addresses)
                {
                    var item = FindItemUsingConfiguredAddress(address);
                    if (item != null)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public SiteTokenCacheStoreItem GetHome()
        {
            lock (locker)
            {
                // Return the one where HomeSite property is set to true
                return _tokenCacheStore.FirstOrDefault(x => x.HomeSite);
            }
        }

        /// <summary>
        /// Add the item to the store. This is used when caller wants to be sure the act of adding an item does not override existing token. 
        /// </summary>
        /// <param name="item"></param>
        public bool Add(SiteTokenCacheStoreItem item)
        {
            lock (locker)
            {
                // Uniqueness is checked only by SiteId. An item whose addresses overlap an
                // existing entry is still added. An existing entry is never replaced, and false is
                // returned instead.
                if (!Contains(item.SiteId))
                {
                    _tokenCacheStore.Add(item);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Remove Site cache item with a siteId (mostly used by federated remove logic)
        /// Does not allow removing home site cache item
        /// </summary>
        /// <param name="siteId">siteId of SiteCacheItem to remove</param>
        public bool Remove(Guid siteId)
        {
            lock (locker)
            {
                var item = Get(siteId);
                // The home site entry always stays. False is returned both when the ID is absent
                // and when it belongs to the home site.
                if (item != null && !item.HomeSite)
                {
                    _tokenCacheStore.Remove(item);
                    return true;
                }

                return false;
            }
        }

        public int Count()
        {
            return _tokenCacheStore.Count();
        }

        /// <summary>
        /// Uses a configured address to obtain site token cache item 
        /// Hide the fact that the tokenCacheItem.Addresses stores the processed (CUM expanded) address
        /// </summary>
        /// <param name="address">A configured site address</param>
        /// <returns>An entry in the site token cache store</returns>
        private SiteTokenCacheStoreItem FindItemUsingConfiguredAddress(Uri address)
        {
            // A null address never matches, so the Contains overloads return false for it and the
            // Get overloads return null.
            if (address == default(Uri))
            {
                return null;
            }

            foreach (var item in _tokenCacheStore)
            {
                // ConnectedAddress is compared before Addresses, and the first item in list order
                // wins. Either property may be null, and a null one never matches.
                if ((item.ConnectedAddress?.Equals(address) ?? false)
                    || (item.Addresses?.Contains(address) ?? false))
                {
                    return item;
                }
            }

            return null;
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            lock (locker)
            {
                if (_tokenCacheStore.Count > 0)
                {
                    // Each item's token cache is disposed before the list is emptied. Later
                    // lookups then find nothing.
                    _tokenCacheStore.ForEach(tc => tc.TokenCache.Dispose());
                    _tokenCacheStore.Clear();
                }
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// This class maintains the token information for a record server or failover server
    /// </summary>
    public class SiteTokenCacheStoreItem
    {
        public Guid SiteId { get; }

        public IEnumerable<Uri> Addresses { get; }

        /// <summary>
        /// The address for the connected service, it may be different from the address for CUM, since their IDP may be different.
        /// </summary>
        public Uri ConnectedAddress { get; }

        
        /// <summary>
        /// ITokenCache data returned by TokenService.GetAccessToken() function
        /// </summary>
        public ITokenCache TokenCache { get; }

        /// <summary>
        /// IDP information for this recording server
        /// </summary>
        public IdpInfo IdpInfo { get; }

        /// <summary>
        /// Indicates whether this item is for logged in site
        /// </summary>
        public bool HomeSite { get; }

        public SiteTokenCacheStoreItem(Guid siteId, IEnumerable<Uri> addresses, Uri connectedAddress, ITokenCache tokenCache, IdpInfo idpInfo, bool homeSite)
        {
            SiteId = siteId;
            Addresses = addresses;
            // Only ConnectedAddress is trimmed. Addresses is stored as given and matched exactly.
            ConnectedAddress = TrimIdpFromPath(connectedAddress);
            TokenCache = tokenCache;
            IdpInfo = idpInfo;
            HomeSite = homeSite;
        }

        private Uri TrimIdpFromPath(Uri address)
        {
            // Trim /idp path added by system for IDP reference address
            if (address == null)
            {
                return address;
            }

            var strAddress = address.ToString();
            // Trim trailing "/"
            strAddress = strAddress.TrimEnd('/');

            //Trim /idp from path
            if (strAddress.EndsWith("/idp", StringComparison.OrdinalIgnoreCase))
            {
                // Four characters is the length of "/idp". The check is case-insensitive, so
                // "/IDP" is trimmed too.
                strAddress = strAddress.Remove(strAddress.Length - 4);
                return new Uri(strAddress);
            }

            return address;
        }
    }
}
