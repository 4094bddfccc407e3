using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of addresses (readonly)
    /// </summary>
    public class ReadOnlyAddressCollection : IEnumerable<ReadOnlyAddress>
    {
        /// <summary>
        /// Duplicates are checked by reference, as in AddressCollection, so equal URLs in separate
        /// instances can both be stored.
        /// </summary>
        List<ReadOnlyAddress> _internalStorage = new List<ReadOnlyAddress>();

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.VmoClient.ReadOnlyAddressCollection"/> class.
        /// </summary>
        public ReadOnlyAddressCollection()
        {
            
        }

        /// <summary>
        /// Gets the count of addresses in the collection
        /// </summary>
        /// <value>The count of addresses in the collection</value>
        public Int32 Count { get { return _internalStorage.Count; } }

        /// <summary>
        /// Internal, so callers outside the library can only read the collection. Null and
        /// already-present addresses are ignored.
        /// </summary>
        internal void Add(ReadOnlyAddress address)
        {
            if (!_internalStorage.Contains(address) && address != null)
            {
                _internalStorage.Add(address);
            }
        }

        /// <summary>
        /// Unlike AddressCollection.Remove, this raises no event and has no null guard.
        /// </summary>
        internal bool Remove(ReadOnlyAddress address)
        {
            if (_internalStorage.Contains(address))
            {
                _internalStorage.Remove(address);
                return true;
            }
            return false;
        }

        #region IEnumerable<Address> Members

        /// <summary>
        /// Gets an object that is iterating over all items in the collection
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ReadOnlyAddress> GetEnumerator()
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
        public ReadOnlyAddress this[Int32 index]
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
        public ReadOnlyAddressCollection Clone()
        {
            var tmp = new ReadOnlyAddressCollection();
            foreach (ReadOnlyAddress a in this)
            {
                var c = new ReadOnlyAddress(a.ServerUrl, a.AddressType);
                tmp.Add(c);
            }
            return tmp;
        }
 
        /// <summary>
        /// Verify if this collection is equal to Collection b
        /// </summary>
        /// <param name="addressCollectionB">Collection to compare to.</param>
        /// <returns></returns>
        public bool IsEqual(ReadOnlyAddressCollection addressCollectionB)
        { 
            // Matches on URL only and ignores AddressType. Duplicate entries can make different
            // lists compare equal.
            if (addressCollectionB == null)
                return false;

            if (this.Count != addressCollectionB.Count)
                return false;

            foreach (ReadOnlyAddress a in addressCollectionB)
            {
                ReadOnlyAddress addr;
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
        public bool TryGetValue(Uri serverUrl, out ReadOnlyAddress address)
        {
            // Unlike AddressCollection, a null URL is not rejected. It matches any entry whose
            // ServerUrl is null.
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

            foreach (ReadOnlyAddress address in this)
            {
                VideoOS.Management.Common.ServerAddress serverAddress = new VideoOS.Management.Common.ServerAddress();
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
