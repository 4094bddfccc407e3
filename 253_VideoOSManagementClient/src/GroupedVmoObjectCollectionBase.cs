using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{

    /// <summary>
    /// Base class for grouped object collections. The name is used as ID for collection objects.
    /// </summary>
    public abstract class GroupedVmoObjectCollectionBase<T> : VmoSortedListCollectionBase<T>
        where T : GroupedVmoObject
    {
        /// <summary>
        /// Structural identifier for this object
        /// </summary>
        internal abstract string GroupStructureName { get; }

        internal GroupedVmoObjectCollectionBase(VmoObject parentInstance) : base(parentInstance)
        { }

        /// <summary>
        /// Determines whether the collection contains a grouped object with the specified name
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>true if collection contains an element with the specified name, otherwise false</returns>
        public bool Contains(string name)
        {
            // Both null and empty names are rejected with ArgumentNullException.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            return Contains(new NamedObjectKey(name));
        }

        protected override void ResetInternalStorage()
        {
            InternalStorage =
                new VmoSortedList<ObjectKeyBase, VmoObject>(new NamedObjectComparer<ObjectKeyBase>());
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // The query returns only the groups of this structure kind that sit directly under the
            // parent's object id.
            return ParentInstance.GetProxy<ManagementServerClient>().QueryServerGroups(GroupStructureName, ParentInstance.GetObjectId());
        }
    }
}
