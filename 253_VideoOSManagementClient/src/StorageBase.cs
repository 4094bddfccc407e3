namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all storage types
    /// </summary>
    public abstract class StorageBase : NamedVmoObject
    {
        /// <summary>
        /// The path to the root folder of storage
        /// </summary>
        public abstract string Path { get; set; }

        /// <summary>
        /// The amount of time stored on storage. If older data then it is deleted. The amount of time is measured in
        /// minutes.
        /// </summary>
        public abstract int RetainMinutes { get; set; }

        /// <summary>
        /// The maximum disk space to use for storage
        /// </summary>
        public abstract long MaxSize { get; set; }

        #region Construction

        /// <summary>
        /// Construct unprepared object
        /// </summary>
        protected internal StorageBase()
        { }

        /// <summary>
        /// Used by collections for storages that already exist. The protected parameterless
        /// constructor is for objects not yet created.
        /// </summary>
        internal StorageBase(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        #endregion
    }
}
