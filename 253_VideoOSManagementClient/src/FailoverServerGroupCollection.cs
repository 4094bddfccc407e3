using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A collection of failover server groups.
    /// </summary>
    public sealed class FailoverServerGroupCollection : GroupedVmoObjectCollectionBase<FailoverServerGroup>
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
        /// Returns a FailoverServerGroup at the specified index.
        /// </summary>
        /// <param name="index">The index of the FailoverServerGroup.</param>
        public FailoverServerGroup this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Returns a FailoverServerGroup with the specified FailoverServerGroupId.
        /// </summary>
        /// <param name="id">The id of the FailoverServerGroup.</param>
        public FailoverServerGroup this[Guid id]
        {
            // The id is passed as a string; how it is formatted must match the ids that the groups
            // store.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Returns a FailoverServerGroup with the specified FailoverServerGroupName.
        /// </summary>
        /// <param name="name">The name of the FailoverServerGroup.</param>
        public FailoverServerGroup this[string name]
        {
            // A name lookup builds a named key, which matches the key that the public constructor
            // gives each group.
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }
        #endregion // Indexers

        #region Constructors

        internal FailoverServerGroupCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Returns an instance of the FailoverServerGroup class
        /// </summary>
        /// <param name="key">The key value of the parent object</param>
        /// <param name="state">The state of the instance</param>
        /// <returns>
        /// an instance of the FailoverServerGroup class
        /// </returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new FailoverServerGroup(this, key, state);
        }
        #endregion //Overrides

        #region Platform specific method implementation

        internal override string GroupStructureName
        {
            get
            {
                // Must match FailoverServerGroup.GroupStructureName, or the query returns the
                // wrong kind of group.
                return "FAILOVER_GROUP";
            }
        }

        /// <summary>
        /// Return the data contract objects that represent the FailoverServerGroup objects that belong to the parent node in the cascade
        /// </summary>
        /// <returns>Data contract object</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Asks the server for the groups of this kind that sit under the parent object.
            return this.Parent.GetProxy<ManagementServerClient>().QueryServerGroups(GroupStructureName, this.Parent.GetObjectId());
        }

        #endregion // Platform specific method implemetation
    }
}
