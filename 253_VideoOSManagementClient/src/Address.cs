using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Address type used in addresscollection class.
    /// </summary>
    public class Address
    {
        private Uri _serverUrl;

        /// <summary>
        /// URL of the remote management server.
        /// </summary>
        public Uri ServerUrl
        {
            get { return _serverUrl; }
            // The URL is the collection key, so changing it on an item already in an
            // AddressCollection leaves it filed under the old key.
            set { _serverUrl = value; }
        }

        /// <summary>
        /// Address type. Defined by ServerAddressType.
        /// </summary>
        public ServerAddressType Type { get; set; }

        /// <summary>
        /// Address type class constructor.
        /// </summary>
        /// <param name="serverUrl">Address URL.</param>
        /// <param name="type">Address type. Defined by ServerAddressType.</param>
        public Address(Uri serverUrl, ServerAddressType type)
        {
            ServerUrl = serverUrl;
            Type = type;
        }
    }

    /// <summary>
    /// An address collection.
    /// </summary>
    public class AddressCollection : KeyedCollection<Uri, Address>
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public AddressCollection()
        {
        }

        /// <summary>
        /// Clone an address collection.
        /// </summary>
        /// <returns></returns>
        public AddressCollection clone()
        {
            // The copy holds new Address objects, but the Uri instances are shared.
            AddressCollection newAddressCollection = new AddressCollection();

            for (int i = 0; i < this.Count; i++)
            {
                // Adding an address whose URL is already present throws ArgumentException from
                // KeyedCollection.
                Address tmpAddress = new Address(base[i].ServerUrl, base[i].Type);
                newAddressCollection.Add(tmpAddress);
            }
            return newAddressCollection;
        }

        /// <summary>
        /// Is address collection compare to internal address collection.
        /// </summary>
        /// <param name="addressCollectionB">External address collection.</param>
        /// <returns>True if they are equal. False if they are not equal.</returns>
        public bool IsEqual(AddressCollection addressCollectionB)
        {
            // The count check first makes the lookups below a set comparison by URL; the Type of
            // each address is not compared.
            if (this.Count != addressCollectionB.Count)
                return false;

            for (int i = 0; i < addressCollectionB.Count; i++)
            {
                Address a;
                // Looked up by key, so the order of addresses does not matter.
                if (!this.TryGetValue(addressCollectionB[i].ServerUrl, out a)) return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the key of an address, its server URL.
        /// </summary>
        /// <param name="item">The address.</param>
        /// <returns>The server URL of <paramref name="item"/>.</returns>
        protected override Uri GetKeyForItem(Address item)
        {
            // A null URL would be a null key, which KeyedCollection rejects.
            return item.ServerUrl;
        }

        /// <summary>
        /// Get address object
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool TryGetValue(Uri serverUrl, out Address address)
        {
            address = null;
            try
            {
                // A null URL throws ArgumentNullException, which is not caught.
                address = this[serverUrl];
                return true;
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }
    }
}
