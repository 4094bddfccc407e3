using System;
using System.Collections.Generic;
using System.Collections;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines a collection of settings specific to a device.
    /// </summary>
    public class DeviceSettingCollection : ICollection
    {
        /// <summary>
        /// The parent argument is not stored. Every member of this collection throws
        /// NotSupportedException.
        /// </summary>
        internal DeviceSettingCollection(VmoObject parent)
        {
        }

        #region ICollection Members

        /// <summary>
        /// Copying the items is not supported.
        /// </summary>
        /// <param name="array">The array to copy the elements to.</param>
        /// <param name="index">The index to start copying.</param>
        public void CopyTo(Array array, int index)
        {
            // Always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the number of settings. Not supported.
        /// </summary>
        public int Count
        {
            // Always throws, so code that reads Count through ICollection fails.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is synchronized. Not supported.
        /// </summary>
        public bool IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the object that can synchronize access to the collection. Not supported.
        /// </summary>
        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerating the collection is not supported.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // Always throws, so a foreach over this collection fails.
            throw new NotSupportedException();
        }
        #endregion


    }
}
