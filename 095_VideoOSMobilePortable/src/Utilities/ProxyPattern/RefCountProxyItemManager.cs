/*
 * Shares one expensive item per key among many callers through reference-counted proxies. GetItem
 * creates the item with the item factory on first use of a key, then wraps it in a new proxy each
 * time and returns that proxy's object. Each proxy reports its destruction through
 * ProxyItemHolder, and when the last proxy of a key is gone the item is removed, stopped and
 * disposed. Stop and Dispose dispose every live proxy, which removes the entries through the same
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.Utilities.ProxyPattern
{
    internal class ProxyItemHolder<TI, TKey>
    {
        public ProxyItemHolder(ProxyItem<TI> item, TKey key, Action<TKey, ProxyItem<TI>> onProxyDestruction)
        {
            Item = item;
            Key = key;
            OnProxyDestruction = onProxyDestruction;
            // Replaces any callback already set on the proxy, so destruction always goes back to
            // this holder and on to the manager along with the key.
            Item.OnDestruction = OnDestruction;
        }

        private void OnDestruction(ProxyItem<TI> proxyItem)
        {
            OnProxyDestruction?.Invoke(Key, Item);
        }

        public ProxyItem<TI> Item {get;}
        public TKey Key {get;}
        public Action<TKey, ProxyItem<TI>> OnProxyDestruction {get;}
    }

    internal class ItemDataHolder<TI, TKey>
    {    
        public TI ItemToBeProxied { get; set; }
        public TKey Key { get; set; }

        /// <summary>
        /// The live proxies for one key; its count is the reference count that decides when the
        /// item is released.
        /// </summary>
        public readonly List<ProxyItemHolder<TI, TKey>> Proxies = new List<ProxyItemHolder<TI, TKey>>();
    }
    
    public class RefCountProxyItemManager<TI, TKey>: IRefCountProxyItemManager<TI, TKey>
    {
        private readonly Func<TKey, TI> _itemFactoryFunc;
        private readonly Func<TI, ProxyItem<TI>> _proxyFactoryFunc;

        private readonly Dictionary<TKey, ItemDataHolder<TI, TKey>> _proxies= new Dictionary<TKey, ItemDataHolder<TI, TKey>>();
        private readonly object _proxiesLocker = new object();

        public RefCountProxyItemManager(Func<TKey, TI> itemFactoryFunc, Func<TI, ProxyItem<TI>> proxyFactoryFunc)
        {
            _itemFactoryFunc = itemFactoryFunc;
            _proxyFactoryFunc = proxyFactoryFunc;
        }

        public TI GetItem(TKey key)
        {
            TI reloginItem;

            lock (_proxiesLocker)
            {
                // The factory runs inside the lock, so two callers asking for the same new key
                // share one item; a slow factory also blocks every other key meanwhile.
                if (!_proxies.ContainsKey(key))
                {
                    _proxies.Add(key, new ItemDataHolder<TI, TKey>{Key= key, ItemToBeProxied = _itemFactoryFunc.Invoke(key)});
                }

                var itemToBeProxied = _proxies[key];

                // A new proxy is made on every call. For example, two calls with key "a" give one
                // item and two proxies.
                var proxyItem = _proxyFactoryFunc.Invoke(itemToBeProxied.ItemToBeProxied);

                itemToBeProxied.Proxies.Add(new ProxyItemHolder<TI, TKey>(proxyItem, key, OnProxyDestruction));

                reloginItem = proxyItem.GetProxy;
            }

            return reloginItem;
        }

        private void OnProxyDestruction(TKey key, ProxyItem<TI> proxyItem)
        {
            TI reloginObject = default(TI);

            lock (_proxiesLocker)
            {
                // A key that was already released, for example by an earlier last-proxy
                // notification, is ignored.
                if (!_proxies.ContainsKey(key))
                {
                    return;
                }

                var itemToBeProxie = _proxies[key];

                itemToBeProxie.Proxies.RemoveAll(holder => holder.Item == proxyItem);

                // When the second of the two "a" proxies is destroyed, the list is empty, so the
                // item is taken out of the dictionary.
                if (!itemToBeProxie.Proxies.Any())
                {
                    // Stop and Dispose run after the lock is released, so a slow item shutdown
                    // does not block other keys.
                    reloginObject = itemToBeProxie.ItemToBeProxied;
                    _proxies.Remove(key);
                }
            }

            (reloginObject as Interfaces.IControl)?.Stop();
            (reloginObject as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Does nothing; items are created on demand by GetItem.
        /// </summary>
        public void Start()
        {
        }

        public void Stop()
        {
            ClearItems();
        }

        private void ClearItems()
        {
            IEnumerable<ItemDataHolder<TI, TKey>> itemHolders;
            lock (_proxiesLocker)
            {
                // Snapshot taken because disposing proxies below calls back into
                // OnProxyDestruction, which changes the dictionary.
                itemHolders = _proxies.Values.ToArray(); // create a new list so it's not dependent of the _proxies dictionary values
            }

            foreach (var itemHolder in itemHolders)
            {
                ProxyItemHolder<TI, TKey>[] proxyHolders;
                lock (_proxiesLocker)
                {
                    // The proxy list is copied under the lock for the same reason: disposal
                    // removes holders from it.
                    proxyHolders = itemHolder.Proxies.ToArray();
                }

                foreach (var proxyHolder in proxyHolders)
                {
                    // Entries are not removed here; the manager only drops an item when the
                    // proxies report their own destruction.
                    proxyHolder.Item.Dispose();
                }
            }
        }

        #region Dispose handling
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearItems();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~RefCountProxyItemManager()
        {
            // Dispose(false) skips ClearItems, so the finalizer leaves the proxies untouched.
            Dispose(false);
        }
        #endregion Dispose handling
    }
}
