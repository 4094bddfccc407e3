using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Collection of FailoverServer objects
    /// </summary>
    public sealed class FailoverServerCollection : SimpleVmoObjectCollectionBase<FailoverServer>
    {
        /// <summary>
        /// Gets the parent object that owns this collection
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        #region Indexers

        /// <summary>
        /// Returns a FailoverServer at the specified index.
        /// </summary>
        /// <param name="index">The index of the FailoverServer.</param>
        public FailoverServer this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Returns a FailoverServer with the specified FailoverServerId.
        /// </summary>
        /// <param name="id">The id of the FailoverServer.</param>
        public FailoverServer this[Guid id]
        {
            // Looks up by a simple key built from id.ToString(), which matches the key that the
            // FailoverServer constructor creates.
            get { return GetObjectByKey(new SimpleObjectKey(id.ToString())); }
        }

     
        #endregion // Indexers

        /// <summary>
        /// Initializes a new instance of the FailoverServerCollection class.
        /// </summary>
        /// <param name="parentInstance">The object instance that owns this collection.</param>
        internal FailoverServerCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        #region Utility

        /// <summary>
        /// Returns an instance of the FailoverServer class
        /// </summary>
        /// <param name="key">The key value of the parent object</param>
        /// <param name="state">The state of the instance</param>
        /// <returns>
        /// an instance of the FailoverServer class
        /// </returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new FailoverServer(this, key, state);
        }
        #endregion

        #region Platform specific method implementation

        /// <summary>
        /// Load all FailoverServer objects
        /// </summary>
        /// <returns>The data contract objects of the failover servers</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Returns only the failover servers that belong to the parent group.
            return Parent.GetProxy<FailoverServerClient>().QueryFailoverServers(Parent.GetObjectId());
        }
        #endregion
    }
    
}
