using System;

using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// This is an expandable collection of the type RecordingServerGroup
    /// </summary>
    /// <remarks>
    /// Each collection is specifically defined to only allow data of the expected type 
    /// specified by its name and to access its parent instance.
    /// </remarks>
    public sealed class RecordingServerGroupCollection : GroupedVmoObjectCollectionBase<RecordingServerGroup>
    {
        internal override string GroupStructureName
        {
            // Must match RecordingServerGroup.GroupStructureName. It is also sent to the server as
            // the group structure in GetDataContractObjects.
            get { return "RECORDINGSERVER_GROUP"; }
        }

        /// <summary>
        /// Returns the parent instance of the collection
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Indexer to access the items by its index number
        /// 
        /// Examples:
        /// 
        /// RecordingServerGroup RecordingServerGroup = RecordingServerGroups[3];
        /// </summary>
        public RecordingServerGroup this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Indexer to access the items by its GUID
        /// </summary>
        public RecordingServerGroup this[Guid id]
        {
            // The Guid lookup goes by id string. The string indexer goes by named key instead.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Indexer to access the items by its Name
        /// </summary>
        public RecordingServerGroup this[string name]
        {
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        /// <summary>
        /// Collection class
        /// </summary>
        /// <param name="parentInstance"></param>
        internal RecordingServerGroupCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return an instance of the collection defined element type, but as a base type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="state"></param>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new RecordingServerGroup(this, key, state);
        }

        /// <summary>
        /// Query for data contract items based on this collections element type
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Asks the management server for groups of this structure name under the parent's id.
            return Parent.GetProxy<ManagementServerClient>().QueryServerGroups(GroupStructureName, Parent.GetObjectId());
        }
    }
}
