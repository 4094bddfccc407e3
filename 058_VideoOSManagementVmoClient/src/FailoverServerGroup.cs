using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class representing a failover server group in the management server
    /// </summary>
    [EntityName("FailoverServerGroup")] 
    public class FailoverServerGroup : ServerGroup, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new FailoverServerGroup under an existing FailoverServerGroup and gives it a name.
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="parentGroup">The parent group. cannot be null</param>
        /// <param name="name">The name of the new group cannot be null or empty</param>
        public FailoverServerGroup(FailoverServerGroup parentGroup, string name)
            : this(parentGroup)
        {
            // This null check is never reached for a null parent: the chained constructor
            // dereferences parentGroup.Repositories and throws NullReferenceException first.
            if(parentGroup == null)
                throw new ArgumentNullException("parentGroup", "cannot be null");
            // An empty name is reported as ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "cannot be null or empty");

            SetPropertyValue("Name", name);
        }

        /// <summary>
        /// Initializes a new FailoverServerGroup under an existing FailoverServerGroup.
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="parentGroup">The parent group. cannot be null</param>
        public FailoverServerGroup(FailoverServerGroup parentGroup)
            : this(parentGroup.Repositories)
        {
            // The parent link is stored as the parent's internal id; ServerGroup.AddNotification
            // matches children by this value.
            SetPropertyValue("ParentServerGroupId", parentGroup.InternalId);
        }

        /// <summary>
        /// Initializes a new FailoverServerGroup and creates it under the given managementServer
        /// </summary>
        /// <param name="managementServer">The management server the group will belong to</param>
        public FailoverServerGroup(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
            // A group created under the management server gets the failover root id as its parent.
            SetPropertyValue("ParentServerGroupId", FailoverGroupId);
        }

        internal FailoverServerGroup(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        { }

        internal FailoverServerGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The child collections load lazily, through the parent's Id, using the delegates
            // defined below.
            FailoverServers = new FailoverServerCollection(LoadFailoverServers, this, isInitialized);
            FailoverServerGroups = new FailoverServerGroupCollection(LoadFailoverServerGroups, this, isInitialized);
        }

        /// <summary>
        /// Get the parent group of this if any
        /// </summary>
        public FailoverServerGroup ParentFailoverServerGroup
        {
            get
            {
                // A parent id equal to FailoverGroupId marks a top-level group. The comparison
                // ignores case because the id strings may differ in casing.
                if (string.Equals(ParentServerGroupId, FailoverGroupId, StringComparison.OrdinalIgnoreCase))
                    return null; // top group, no parent to return

                return GetObjectById<FailoverServerGroup>(ParentServerGroupId);
            }
        }

        /// <summary>
        /// Get the Management Server to which this group belongs
        /// </summary>
        public ManagementServer ManagementServer
        {
            get
            {
                // ManagementServerId is the fixed constant from ServerGroup, so every group
                // resolves the same server object.
                return GetObjectById<ManagementServer>(ManagementServerId);
            }
        }

        #region FailoverServerCollection FailoverServers
        /// <summary>
        /// Get the children: failover servers
        /// </summary>
        public FailoverServerCollection FailoverServers { get; private set; }

        private FailoverServer[] LoadFailoverServers(bool refreshCachedObjects)
        {
            // The flag is passed through, so callers decide whether cached children are refreshed.
            return Repositories.GetObjectsByParentId<FailoverServerGroup, FailoverServer>(Id, refreshCachedObjects);
        }

        #endregion

        #region FailoverServerGroupCollection FailoverServerGroups
        /// <summary>
        /// Get this children: sub FailoverServerGroups
        /// </summary>
        public FailoverServerGroupCollection FailoverServerGroups { get; private set; }

        private FailoverServerGroup[] LoadFailoverServerGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<FailoverServerGroup, FailoverServerGroup>(Id, refreshCachedObjects);
        }
        #endregion

   }

    /// <summary>
    /// A strongly typed collection for FailoverServerGroup instances
    /// </summary>
    public class FailoverServerGroupCollection : VmoObjectGuidBasedCollection<FailoverServerGroup>
    {
        internal FailoverServerGroupCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base((refreshCachedObjects) => (FailoverServerGroup[])loadMethod(refreshCachedObjects), parent, isInitialized)
        { }
    }
}
