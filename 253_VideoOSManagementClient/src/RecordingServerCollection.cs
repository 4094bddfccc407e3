using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Specialized named object collection for <see cref="RecordingServer"/>.
    /// </summary>
    public sealed class RecordingServerCollection : NamedVmoObjectCollectionBase<RecordingServer>
    {
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="parentInstance">The parent instance.</param>
        internal RecordingServerCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Gets the collection parent.
        /// </summary>
        public new VmoObject Parent
        {
            get
            {
                return ParentInstance; 
            }
        }

        #region NamedVmoObjectCollectionBase abstract members implementation

        /// <summary>
        /// Gets the VMO instanciated by the collection.
        /// </summary>
        /// <param name="state">The state of the object.</param>
        /// <param name="key">The objectkey for the VMO to get.</param>
        /// <returns>An instance of the newly instantiated object.</returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            // Factory used by the base collection to create each item from its key and state.
            return new RecordingServer(this, key, state);
        }

        /// <summary>
        /// Gets the collection data contract objects to instantiate the objects by.
        /// </summary>
        /// <returns>A collection of data contracts to use for instantiation.</returns>
        protected override VideoOS.Management.Client.Proxy.IDataContract[] GetDataContractObjects()
        {
            // One service query returns every recording server under the parent object.
            return this.Parent.GetProxy<VideoOS.Management.Client.Proxy.RecordingServerClient>().QueryRecordingServers(this.Parent.GetObjectId());
        }

        #endregion

        #region indexer

        /// <summary>
        /// Get a <see cref="RecordingServer"/> from the index
        /// </summary>
        public RecordingServer this[int index]
        {
            get
            {
                // Index-based access, with bounds handled by the base collection.
                return GetObjectByIndex(index); 
            }
        }

        /// <summary>
        /// Get a <see cref="RecordingServer"/> from the id
        /// </summary>
        public RecordingServer this[Guid id]
        {
            get
            {
                // The Guid is passed in its default lowercase string form, while RecordingServer
                // stores ids in uppercase. Lookup depends on how GetObjectById compares ids.
                return this.GetObjectById(id.ToString());
            }
        }
        
        /// <summary>
        /// Get a <see cref="RecordingServer"/> from the name
        /// </summary>
        public RecordingServer this[string name]
        {
            get
            {
                // Lookup uses a name key, the same kind the public constructor creates.
                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        #endregion
    }
}
