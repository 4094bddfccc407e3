using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A base class representing a name managed collection of VmoObjects.
    /// </summary>
    public abstract class OrderedVmoObjectCollectionBase<T> : VmoArrayListCollectionBase<T> where T : VmoObject
    {
        /// <summary>
        /// Initializes a new instance of the OrderedVmoObjectCollectionBase class.
        /// </summary>
        /// <param name="parentInstance">The object instance that owns this collection.</param>
        protected OrderedVmoObjectCollectionBase(VmoObject parentInstance) : base(parentInstance)
        {
        }

        #region Methods And Functions

        /// <summary>
        /// Check if the object is in the collection
        /// </summary>
        /// <param name="name">The unique name to search for</param>
        /// <returns>Wheter the object corresponding to the unique name is in the collection</returns>
        /// <exception cref="ArgumentNullException">if the specified name is null or empty.</exception>
        public bool Contains(string name)
        {
            // An empty name counts as missing and raises ArgumentNullException too.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            // The search builds a named key although the storage compares with
            // NumberedObjectComparer.
            ObjectKeyBase key = new NamedObjectKey(name);

            return base.Contains(key);
        }

        /// <summary>
        /// Resets the inner collection.
        /// </summary>
        protected override void ResetInternalStorage()
        {
            // Array-list storage keeps insertion order, so the collection stays ordered as objects
            // are added.
            InternalStorage = new VmoArrayList<ObjectKeyBase, VmoObject>(new NumberedObjectComparer<ObjectKeyBase>());
        }

        #endregion // Methods And Functions

        #region Utility functions

        /// <summary>
        /// Add the specified object to the collection. This method validates that the object is valid,
        /// sets up its parent (if needed), and loads it if needed, checks its pending state.
        /// </summary>
        /// <param name="obj">The VmoObject to be added.</param>
        /// <exception cref="FailedVmoOperationException">if the specified object cannot be added.</exception>
        protected void AddInternal(VmoObject obj)
        {
            if (obj == null)
                throw new FailedVmoOperationException(VideoOS.Management.Client.Properties.Resources.AddCollection, this,
                    new ArgumentNullException());
            // A parent is assigned only when the object has none, so an existing parent is never
            // replaced here.
            if (obj.ParentCollection == null)
            {
                obj.SetParent(ParentInstance);
            }
            // The pending state is checked and the parent validated before the object is stored,
            // so a rejected object never enters the collection.
            obj.CheckPendingState();
            ValidateParentObject(obj);
            base.AddVmoObject(obj);
        }

        #endregion Utility functions
    }
}
