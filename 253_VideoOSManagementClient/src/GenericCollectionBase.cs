namespace VideoOS.Management.Client
{
    /// <summary>
    /// Untyped root of the object collections: the object that owns the collection, whether the
    /// collection has been read from the server, and the adding and removing of its members.
    /// </summary>
    public abstract class GenericCollectionBase
    {
        internal GenericCollectionBase(VmoObject parentInstance)
        {
            ParentInstance = parentInstance;
        }

        /// <summary>
        /// The object that owns this collection.
        /// </summary>
        internal VmoObject ParentInstance { get; private set; }

        /// <summary>
        /// True once the members have been read from the server.
        /// </summary>
        internal bool IsInitialized { get; set; }

        protected internal abstract void AddVmoObject(VmoObject vmoObject);

        internal abstract void RemoveVmoObject(ObjectKeyBase key);
    }
}
