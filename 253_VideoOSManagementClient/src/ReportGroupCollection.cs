using System;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Contains a collection of objects of type <see cref="ReportGroup"/>.<br /><br />
    /// </summary>
    public class ReportGroupCollection : GroupedVmoObjectCollectionBase<ReportGroup>
    {
        /// <summary>
        /// Parent of this collection.<br /><br />
        /// The parent is the object you need as a starting point when you navigate through the configuration object tree structure.
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Returns an object of type <see cref="ReportGroup"/> that corresponds to the specified index.
        /// </summary>
        /// <value>
        /// The object that corresponds to the specified index.
        /// </value>
        /// <param name="index">An integer index for the specific object in a collection.</param>
        public ReportGroup this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Returns an object of type <see cref="ReportGroup"/> that corresponds to the specified ID.
        /// </summary>
        /// <value>
        /// An object of type ReportGroup that corresponds to the specified ID.
        /// </value>
        public ReportGroup this[Guid id]
        {
            // The Guid is converted to its string form because the base lookup is keyed by string
            // ids.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Returns an object of type <see cref="ReportGroup"/> that corresponds to the specified name.
        /// </summary>
        /// <value>
        /// The object that corresponds to the specified name.
        /// </value>
        /// <param name="name">A non-nullable string that specifies the full name of an object. If the named object is located inside a group,
        /// the full name must be specified as "groupname/name" to ensure it is unique. For example, if you want to find a "John" located inside the
        /// group "Managers" you have to specify this name: "Managers/John". Any number of sub-groups can be specified.</param>
        public ReportGroup this[string name]
        {
            // The name is wrapped in a NamedObjectKey, so a grouped item is found only by its full
            // "groupname/name" path.
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal ReportGroupCollection(VmoObject parentInstance) : base(parentInstance) {}

        /// <summary>
        /// This tag is sent to the server to pick the report group structure; it must match the
        /// server's own structure name.
        /// </summary>
        internal override string GroupStructureName
        {
            get { return "REPORT_GROUP"; }
        }

        /// <summary>
        /// Called by the base collection to build each item from a key and a load state.
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new ReportGroup(this, key, state);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // Groups are queried under the parent's object id, so the parent must already have an
            // id on the server.
            return this.Parent.GetProxy<ManagementServerClient>().QueryServerGroups(GroupStructureName, this.Parent.GetObjectId());
        }
    }
}
