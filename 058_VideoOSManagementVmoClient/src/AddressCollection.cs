using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of addresses
    /// </summary>
    public class AddressCollection : IEnumerable<Address>
    {
        /// <summary>
        /// Duplicates are prevented by reference only, through List.Contains with Address's default
        /// equality. Two instances with the same URL can both be stored.
        /// </summary>
        List<Address> _internalStorage = new List<Address>();

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.VmoClient.AddressCollection"/> class.
        /// </summary>
        public AddressCollection()
        {
            
        }

        /// <summary>
        /// Fires when the collection has changed
        /// </summary>
        public event EventHandler CollectionChangedEvent;

        /// <summary>
        /// Called when the collection has changed
        /// </summary>
        internal virtual void OnChanged()
        {
            EventHandler handler = CollectionChangedEvent;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Relays a change in one member address as a change of the whole collection.
        /// </summary>
        private void AddressChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Gets the count of addresses in the collection
        /// </summary>
        /// <value>The count of addresses in the collection</value>
        public Int32 Count { get { return _internalStorage.Count; } }

        /// <summary>
        /// Adds the specified address to the collection
        /// </summary>
        /// <param name="address">Address to be added</param>
        public void Add(Address address)
        {
            // A null or already-present address is ignored silently. Subscribing before adding
            // means later edits to the address raise CollectionChangedEvent.
            if (!_internalStorage.Contains(address) && address != null)
            {
                address.ChangedEvent += AddressChanged;
                _internalStorage.Add(address);
                OnChanged();
            }
        }

        /// <summary>
        /// Removes the specified address from the collection
        /// </summary>
        /// <param name="address">The address to be removed</param>
        /// <returns>True if found and removed</returns>
        public bool Remove(Address address)
        {
            // A null or absent address returns false without raising an event.
            if (_internalStorage.Contains(address) && address != null)
            {
                if (_internalStorage.Remove(address))
                {
                    // Unsubscribing keeps a removed address from raising events on this
                    // collection.
                    address.ChangedEvent -= AddressChanged;
                    OnChanged();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the whole collection
        /// </summary>
        public void Clear()
        {
            // Clearing an already-empty collection raises no event.
            if (_internalStorage.Count > 0)
            {
                // Each address is unsubscribed before the list is emptied so none keeps signalling
                // this collection.
                foreach (Address address in _internalStorage)
                {
                    address.ChangedEvent -= AddressChanged;
                }
                _internalStorage.Clear();
                OnChanged();
            }
        }

        #region IEnumerable<Address> Members

        /// <summary>
        /// Gets an object that is iterating over all items in the collection
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Address> GetEnumerator()
        {
            return _internalStorage.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _internalStorage.GetEnumerator();
        }

        /// <summary>
        /// Gets the address at the indicated index
        /// </summary>
        public Address this[Int32 index]
        {
            get
            {
                return _internalStorage[index];
            }
        }
        #endregion

        /// <summary>
        /// Clones a new copy of the list
        /// </summary>
        /// <returns></returns>
        public AddressCollection Clone()
        {
            // This is a deep copy: each address is recreated, so edits to the clone don't reach
            // this collection, and the clone's event has no subscribers.
            var tmp = new AddressCollection();
            foreach (Address a in this)
            {
                var c = new Address(a.ServerUrl, a.AddressType);
                tmp.Add(c);
            }
            return tmp;
        }
 
        /// <summary>
        /// Verify if this collection is equal to Collection b
        /// </summary>
        /// <param name="addressCollectionB">Collection to compare to.</param>
        /// <returns></returns>
        public bool IsEqual(AddressCollection addressCollectionB)
        { 
            // Compares URLs only and ignores AddressType. Because each lookup is one way and
            // duplicates are allowed, [a, a] and [a, b] compare equal when tested against [a, a].
            if (addressCollectionB == null)
                return false;

            if (this.Count != addressCollectionB.Count)
                return false;

            foreach (Address a in addressCollectionB)
            {
                Address addr;
                if(!TryGetValue(a.ServerUrl, out addr))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Get the address that bellow to the url, return null if not found
        /// </summary>
        /// <param name="serverUrl">The url</param>
        /// <param name="address">The returning address</param>
        /// <returns>True if the url was found</returns>
        public bool TryGetValue(Uri serverUrl, out Address address)
        {
            if (serverUrl == null)
                throw new ArgumentNullException("serverUrl");

            // Uri == compares by value, so different instances of the same URL match. The first
            // match wins.
            address = _internalStorage.FirstOrDefault(f => f.ServerUrl == serverUrl);
            return address != null;
        }
        
        /// <summary>
        /// Return the List of Addresses as a VideoOS.Management.Common.ServerAddresses
        /// </summary>
        /// <returns>returns ServerAddress[]</returns>
        public VideoOS.Management.Common.ServerAddress[] ToServerAddress()
        {
            List<VideoOS.Management.Common.ServerAddress> serverAddresses = new List<VideoOS.Management.Common.ServerAddress>();

            foreach (Address address in this)
            {
                VideoOS.Management.Common.ServerAddress serverAddress = new VideoOS.Management.Common.ServerAddress();
                // OriginalString keeps the URL text as it was entered, without normalization. A
                // null ServerUrl throws here.
                serverAddress.URL = address.ServerUrl.OriginalString;
                serverAddress.Type = (VideoOS.Management.Common.ServerAddressType)address.AddressType;
                serverAddresses.Add(serverAddress);
            }

            return serverAddresses.ToArray();
        }

        /// <summary>
        /// Get the content of the ServerAddress Collection
        /// </summary>
        /// <returns>returns the string content</returns>
        public string ToServerAddressXml()
        {
            return VideoOS.Management.Common.ServerAddresses.GetAsXml(this.ToServerAddress());
        }
    }
}
