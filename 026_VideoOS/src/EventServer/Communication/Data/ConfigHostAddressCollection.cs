using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace VideoOS.EventServer.Communication.Data
{
    /// <summary>
    /// ConfigHostAddressCollection
    /// </summary>
    public class ConfigHostAddressCollection : KeyedCollection<Uri, ConfigHostAddress>, IEquatable<ConfigHostAddressCollection>, IDisposable
    {
        private ConfigHostAddress _defaultAddress;
        private ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private bool _disposed;

        /// <summary>
        /// Construct a collection with a single start item
        /// </summary>
        /// <param name="item">First item added to the collection</param>
        public ConfigHostAddressCollection(ConfigHostAddress item)
        {
            // This Add takes the write lock, then InsertItem takes it again, which the recursive
            // lock policy on the field above allows.
            Add(item);
            _defaultAddress = item;
        }
        /// <summary>
        /// Construct a collection with a start set of items
        /// </summary>
        /// <param name="URIs">List of the items to add to the collection</param>
        public ConfigHostAddressCollection(Uri[] URIs)
        {
            // Without this check, Items[0] below would throw a less clear exception.
            if (URIs.Length == 0)
                throw new IndexOutOfRangeException("Empty URIs not allowed");

            foreach (Uri u in URIs)
            {
                // Skipping a duplicate Uri keeps KeyedCollection from throwing on a repeated key,
                // and the first occurrence keeps its place in the priority order.
                if (!base.Contains(u))
                {
                    Add(new ConfigHostAddress(u));
                }
            }
            // The first URI in the array becomes the default.
            _defaultAddress = Items[0];
        }
        /// <summary>
        /// Construct a collection based on another &lt;ConfigHostAddressCollection&gt;.
        /// The source collection MUST containt least one item.
        /// A deep copy is performed on the passed in collection.
        /// </summary>
        public ConfigHostAddressCollection(ConfigHostAddressCollection source)
        {
            foreach (ConfigHostAddress cha in source)
            {
                Add(new ConfigHostAddress(cha));
            }
            // An empty source throws here because Items[0] does not exist.
            _defaultAddress = Items[0];
        }
        /// <summary>
        /// Extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override Uri GetKeyForItem(ConfigHostAddress item)
        {
            return item.Uri;
        }
        /// <summary>
        /// Inserts an element into the &lt;see cref="T:System.Collections.ObjectModel.Collection`1"/&gt; at the specified index.
        /// </summary>
        /// <param name="item">The object to insert.</param>
        public void Add(ConfigHostAddress item)
        {
            _readerWriterLock.EnterWriteLock();
            try
            {
                int index = Items.Count;
                InsertItem(index, item);
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// Clears all items in the collection based on URI only
        /// This method will always throw Exception.
        /// </summary>
        protected new void Clear()
        {
            // The new modifier hides the base method only from code that holds this exact type; a
            // call of the base Clear is stopped by ClearItems below.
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
        /// Get the Default Host URI for the Configuration
        /// </summary>
        public Uri Default { get { return _defaultAddress.Uri; } }

        /// <summary>
        /// Implements IDisposable Dispose() Method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _readerWriterLock.Dispose();
                }
                _disposed = true;
            }
        }
        /// <summary>
        /// Determines whether two Object instances are equal.
        /// </summary>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public bool Equals(ConfigHostAddressCollection other)
        {
            // Only this collection's lock is held; the other collection is read without taking its
            // lock.
            _readerWriterLock.EnterReadLock();
            try
            {
                if (other == null || Count != other.Count)
                    return false;

                for (int i=0; i <Count; i++)
                {
                    ConfigHostAddress newUri = Items[i];
                    ConfigHostAddress oldUri = other.Items[i];
                    if (!newUri.Equals(oldUri))
                        return false;
                }

                // Matching items in the same order are not enough; the two defaults must also
                // point to the same address.
                if (!Default.Equals(other.Default))
                    return false;

                return true;
            }
            finally
            {
                _readerWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            ConfigHostAddressCollection ca = obj as ConfigHostAddressCollection;
            if (ca == null)
                return false;

            return Equals(ca);
        }

        /// <summary>
        /// serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            _readerWriterLock.EnterReadLock();
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (Uri uri in this.Dictionary.Keys)
                {
                    sb.Append(uri.ToString());
                }
                return sb.ToString().GetHashCode();
            }
            finally
            {
                _readerWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Inserts an element into the &lt;see cref="T:System.Collections.ObjectModel.Collection`1"/&gt; at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param><param name="item">The object to insert.</param>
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
        /// Move current indicator to next item default item.
        /// Expensive of lookup of ref to next item.
        /// </summary>
        /// <returns>False if list reached the of list</returns>
        public bool NextDefault()
        {
            _readerWriterLock.EnterWriteLock();
            try
            {
                bool ret = true;
                // IndexOf returns -1 when the default was removed, so the walk then starts again
                // from index 0.
                int i = Items.IndexOf(_defaultAddress);
                i++;
                // When the walk wraps back to the first address, it returns false so the caller
                // knows every address has been tried once.
                if (i == Count)
                {
                    i = 0;
                    ret = false;
                }
                _defaultAddress = this[i];
                return ret;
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
        /// Removes the element at the specified index of the &lt;see cref="T:System.Collections.ObjectModel.Collection`1"/&gt;.
        /// This method checks if the Item count is 1, in these cases its not removed.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            _readerWriterLock.EnterWriteLock();
            try
            {
                // Removing still leaves at least one item, but _defaultAddress is not updated and
                // can still point to the removed entry.
                if (Items.Count > 1)
                {
                    base.RemoveItem(index);
                    return;
                }
                // With one item only index 0 is valid, so this branch passes an out-of-range index
                // to the base, which throws.
                if (Items.Count == 1 && index > 0)
                {
                    base.RemoveItem(index);
                    return;
                }
                throw new Exception("Unable to remove item, atleast one item must remain.");
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }
    }
}
