using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A base class for VMO collections that holds the objects sorted in a <see cref="System.Collections.SortedList"/>.
    /// Concurrency modifications are synchronized.
    /// This collection does not know the type of the objects that are added, which means that the
    /// VMO client may need to reload in order to present all newly added items correctly.
    /// </summary>
    public abstract class VmoSortedListCollectionBase<T> : VmoCollectionBase<T> where T : VmoObject
    {
        internal VmoSortedListCollectionBase(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Adds a VMO object to the collection
        /// </summary>
        /// <param name="obj">Object to add</param>
        protected void AddInternal(VmoObject obj)
        {
            if (obj == null)
            {
                // A null object is reported as a failed collection operation, with
                // ArgumentNullException as the inner cause.
                throw new FailedVmoOperationException(Properties.Resources.AddCollection, this, new ArgumentNullException());
            }

            // Duplicates are judged by key under the collection's comparer, and a duplicate key
            // raises VmoException.
            if (GetObjectByKey(obj.Key) != null)
            {
                throw new VmoException(String.Format(Properties.Resources.CannotAddObject, obj.GetType().Name, obj.Key.ToString()));
            }

            // An object with no collection yet is adopted by this collection's parent before the
            // checks below run.
            if (obj.ParentCollection == null)
            {
                obj.SetParent(ParentInstance);
            }

            // Object cannot be deleted, they must be saved and loaded again
            obj.CheckPendingState();
            // The pending-state check runs before parent validation, and both must pass before the
            // object is stored.
            ValidateParentObject(obj);

            AddVmoObject(obj);
        }

    }
}
