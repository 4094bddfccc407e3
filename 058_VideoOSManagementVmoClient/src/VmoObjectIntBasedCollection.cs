using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Provides a specialized collection of <see cref="VmoObjectIntBased"/> instances.
    /// </summary>
    /// <typeparam name="T">The type of objects to store in a collection of instances.</typeparam>
    public abstract class VmoObjectIntBasedCollection<T> : VmoCollection<T>
        where T : VmoObjectIntBased
    {
        internal VmoObjectIntBasedCollection(Func<bool, T[]> loadData, VmoObject parent, bool isInitialized)
            : base(loadData, parent, isInitialized)
        {
        }

        /// <summary>
        /// Gets an item from the collection by its ID.
        /// </summary>
        /// <value>Item of type T.</value>
        public T this[Int32 index]
        {
            get
            {
                // Formatted with the invariant culture so the key matches the stored internal id
                // on any locale.
                return this.GetObjectByIndex(index.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Check if ID exists in collection.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <returns>True if item with exists in collection. Otherwise, false.</returns>
        public bool Contains(Int32 id)
        {
            // Loads the collection on first use and returns false for an unknown id.
            return this[id] != null;
        }
    }
}
