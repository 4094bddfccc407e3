using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class of collections of simple objects
    /// </summary>
    /// <typeparam name="T">type of simple object in the collection</typeparam>
    public abstract class SimpleVmoObjectCollectionBase<T> : VmoArrayListCollectionBase<T>
        where T : SimpleVmoObject
    {
        internal SimpleVmoObjectCollectionBase(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Determines whether the collection contains a simple object with the specified id
        /// </summary>
        /// <param name="id">identifier</param>
        /// <returns>true if collection contains an element with the specified id, otherwise false</returns>
        public bool Contains(Guid id)
        {
            // Guid.Empty is refused as if it were a null argument, so callers never get a plain
            // false for the empty id.
            if (id == Guid.Empty)
                throw new ArgumentNullException("id");

            // The key is built from the Guid's default string form; whether lookups match depends
            // on how SimpleObjectComparer compares key text.
            return Contains(new SimpleObjectKey(id.ToString()));
        }

        protected override void ResetInternalStorage()
        {
            // Storage is rebuilt as a sorted list ordered by SimpleObjectComparer, so key order
            // and duplicate detection follow that comparer.
            InternalStorage = new VmoSortedList<ObjectKeyBase, VmoObject>(new SimpleObjectComparer<ObjectKeyBase>());
        }
    }
}
