using System;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Provides a specialized collection of <see cref="VmoObjectGuidBased"/> instances.
    /// </summary>
    /// <typeparam name="T">The type of objects to store in a collection of instances.</typeparam>
    public abstract class VmoObjectGuidBasedCollection<T> : VmoCollection<T>
        where T : VmoObjectGuidBased
    {
        internal VmoObjectGuidBasedCollection(Func<bool, T[]> loadData, VmoObject parent, bool isInitialized)
            : base(loadData, parent, isInitialized)
        {
        }

        /// <summary>
        /// Gets an item from the collection by its ID.
        /// </summary>
        /// <value>Item of type T.</value>
        public T this[Guid index]
        {
            get
            {
                // The lookup key is the Guid's default "D" format; the cache compares keys
                // case-insensitively, so upper-case ids stored by the server still match.
                return this.GetObjectByIndex(index.ToString());
            }
        }
        /// <summary>
        /// Check if ID exists in collection.
        /// </summary>
        /// <param name="id">Id of the item.</param>
        /// <returns>True if item with exists in collection.</returns>
        public bool Contains(Guid id)
        {
            // Loads the collection on first use; a missing id returns false instead of throwing.
            return this[id] != null;
        }
    }
}
