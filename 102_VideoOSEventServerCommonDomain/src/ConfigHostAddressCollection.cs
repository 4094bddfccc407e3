using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// collection of configuration host addres
    /// </summary>
    public class ConfigHostAddressCollection : KeyedCollection<Uri, ConfigHostAddress>, IEquatable<ConfigHostAddressCollection>, IDisposable
    {
        /// <summary>
        /// Always one of the items; set to the first item on construction and moved by
        /// NextDefault. Removing the default moves it to the next item, or to the first item when
        /// the last one was removed.
        /// </summary>
        private ConfigHostAddress _defaultAddress;

        private bool _disposed;

        /// <summary>
        /// Recursion support is required: Add takes the write lock and then calls InsertItem, which
        /// enters it again on the same thread.
        /// </summary>
        private ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHostAddressCollection(ConfigHostAddress item)
        {
            // Added before it becomes the default, so the default is a member from the start.
            Add(item);
            _defaultAddress = item;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHostAddressCollection(Uri[] URIs)
        {

            // An empty array is rejected because Default would have nothing to point at.
            if (URIs.Length == 0)
            {
                throw new IndexOutOfRangeException("Empty URIs not allowed");
            }


            // Repeated URIs are skipped, since the keyed base collection throws on a duplicate
            // key; the first occurrence keeps its position.
            foreach (Uri uri in URIs)
            {
                if (!Contains(uri))
                {
                    Add(new ConfigHostAddress(uri));
                }
            }
            // The default is the first URI of the array after duplicates are dropped.
            _defaultAddress = this.Items[0];
        }

        /// <summary>
        /// Constructore
        /// </summary>
        public ConfigHostAddressCollection(ConfigHostAddressCollection source)
        {
            // Each address is wrapped in a new ConfigHostAddress, so the copy shares no items with
            // the source.
            foreach (ConfigHostAddress address in source)
            {
                Add(new ConfigHostAddress(address));
            }
            // The default resets to the first item, not the source's current default; an empty
            // source throws here.
            _defaultAddress = this.Items[0];
        }

        /// <summary>
        /// Overload key property
        /// </summary>
        protected override Uri GetKeyForItem(ConfigHostAddress item)
        {
            return item.Uri;
        }

        /// <summary>
        /// Add item to collection
        /// </summary>
        public new void Add(ConfigHostAddress item)
        {
            // Always appends at the end, so insertion order is the order NextDefault walks
            // through.
            _readerWriterLock.EnterWriteLock();
            try
            {

                int index = this.Items.Count;
                InsertItem(index, item);
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Clear all items - always throws an exception to make sure atleast one uri is in the collection.
        /// </summary>
        protected new void Clear()
        {
            // Hides the base Clear; any call through this type throws.
            throw new Exception("Unable to clear all items, atleast one must remain.");
        }

        /// <summary>
        /// Blocks clearing through the base Clear, since at least one item must remain.
        /// </summary>
        protected override void ClearItems()
        {
            throw new Exception("Unable to clear all items, atleast one must remain.");
        }

        /// <summary>
        /// Get default address
        /// </summary>
        public Uri Default
        {
            get
            {
                return _defaultAddress.Uri;
            }
        }

        /// <summary>
        /// Dispose of object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of object
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the lock is released; afterwards every member that takes the lock throws
            // ObjectDisposedException.
            if (!this._disposed)
            {
                if (disposing)
                {
                    _readerWriterLock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Equals 
        /// </summary>
        public bool Equals(ConfigHostAddressCollection other)
        {
            _readerWriterLock.EnterReadLock();
            try
            {

                // Order matters: the same URIs in a different order are not equal.
                if (other == null || this.Count != other.Count)
                {
                    return false;
                }

                for (int inx = 0; inx < this.Count; inx++)
                {
                    ConfigHostAddress item = this.Items[inx];
                    ConfigHostAddress otherItem = other.Items[inx];
                    if (!item.Equals(otherItem))
                    {
                        return false;
                    }
                }

                // Default address
                if (!Default.Equals(other.Default))
                {
                    return false;
                }

                return true;
            }
            finally
            {
                _readerWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Equals override
        /// </summary>
        public override bool Equals(object obj)
        {
            ConfigHostAddressCollection other = obj as ConfigHostAddressCollection;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        public override int GetHashCode()
        {
            _readerWriterLock.EnterReadLock();
            try
            {
                StringBuilder builder = new StringBuilder();
                // The hash depends only on the URIs, not on which one is the default.
                foreach (Uri key in Dictionary.Keys)
                {
                    builder.Append(key.ToString());
                }

                return builder.ToString().GetHashCode();
            }
            finally
            {
                _readerWriterLock.ExitReadLock();
            }
        }


        /// <summary>
        /// Insert item
        /// </summary>
        protected override void InsertItem(int index, ConfigHostAddress item)
        {
            _readerWriterLock.EnterWriteLock();
            try
            {
                base.InsertItem(index, item);
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Next default if the returned bool is false the new default is the first in the list (ie the same as when you started). if returned bool is true
        /// there is allready another address in the stream.
        /// </summary>
        /// <returns></returns>
        public bool NextDefault()
        {
            // With URIs a, b, c and default b, moves to c and returns true; from c it wraps to a
            // and returns false; a single URI stays put and returns false.
            _readerWriterLock.EnterWriteLock();
            try
            {
                bool other = true;
                int index = this.Items.IndexOf(_defaultAddress);
                index++;
                if (index == this.Count)
                {
                    index = 0;
                    other = false;
                }
                _defaultAddress = this[index];
                return other;
            }
            catch (ArgumentNullException)
            {
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
            return false;
        }

        /// <summary>
        /// Remove item from collection
        /// </summary>
        protected override void RemoveItem(int index)
        {
            _readerWriterLock.EnterWriteLock();
            try
            {
                // Removal is allowed while more than one item remains; removing the only item at
                // index 0 throws.
                if (this.Items.Count > 1)
                {
                    ConfigHostAddress removed = this.Items[index];
                    base.RemoveItem(index);
                    if (ReferenceEquals(removed, _defaultAddress))
                    {
                        _defaultAddress = this.Items[index < this.Items.Count ? index : 0];
                    }
                }
                else if (this.Items.Count == 1 && index > 0)
                {
                    base.RemoveItem(index);
                }
                else
                {
                    throw new Exception("Unable to remove item, atleast one item must remain.");
                }
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }

        }
    }
}
