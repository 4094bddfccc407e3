using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for named object collections. The name is used as ID for collection objects.
    /// </summary>
    public abstract class NamedVmoObjectCollectionBase<T> : VmoSortedListCollectionBase<T>
        where T : NamedVmoObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected NamedVmoObjectCollectionBase(VmoObject parentInstance)
            : base(parentInstance)
        {
        }
        /// <summary>
        /// Determines whether the collection contains a named object with the specified name
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>true if collection contains an element with the specified name, otherwise false</returns>
        public bool Contains(string name)
        {
            // Both null and empty names throw ArgumentNullException.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            try
            {
                // A CustomPropertyNotFoundException thrown during the key lookup is treated as
                // "not present".
                return Contains(new NamedObjectKey(name));
            }
            catch (CustomPropertyNotFoundException)
            {
                return false;
            }
        }

        protected override void ResetInternalStorage()
        {
            // Stored objects are kept sorted and compared by name through NamedObjectComparer.
            InternalStorage = new VmoSortedList<ObjectKeyBase, VmoObject>(new NamedObjectComparer<ObjectKeyBase>());
        }
    }
}
