using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class representing a PrivateViewGroup group in the management server
    /// </summary>
    [EntityName("PrivateViewGroup")]
    public class PrivateViewGroup : ViewGroup, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new PrivateViewGroup under an existing PrivateViewGroup and gives it a name. 
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="parentGroup">The parent group. cannot be null</param>
        /// <param name="name">The name of the new group cannot be null or empty</param>
        /// <param name="id">The Id of the new view group</param>
        public PrivateViewGroup(PrivateViewGroup parentGroup, string name, Guid id)
            : this(parentGroup, name)
        {
            // The check runs after the chained constructors, so name and parent are validated
            // first.
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("cannot be Guid.Empty", "id");

            // The id is stored as Guid.ToString() without changing its case, unlike
            // DRARIVELObjectGroup.
            SetPropertyValue("Id", id.ToString());
        }


        /// <summary>
        /// Initializes a new PrivateViewGroup under an existing PrivateViewGroup and gives it a name. 
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="parentGroup">The parent group. cannot be null</param>
        /// <param name="name">The name of the new group cannot be null or empty</param>
        public PrivateViewGroup(PrivateViewGroup parentGroup, string name)
            : this(parentGroup)
        {
            // This null check is not reached: the chain through this(parentGroup) already
            // dereferenced parentGroup.Repositories.
            if (parentGroup == null)
                throw new ArgumentNullException("parentGroup", "cannot be null");
            // An empty name is reported as ArgumentNullException.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "cannot be null or empty");

            SetPropertyValue("Name", name);
        }

        /// <summary>
        /// Initializes a new PrivateViewGroup under an existing PrivateViewGroup.
        /// Id of parent group will be set on the new
        /// </summary>
        /// <param name="parentGroup">The parent group. cannot be null</param>
        public PrivateViewGroup(PrivateViewGroup parentGroup)
            : this(parentGroup.Repositories)
        {
            // The parent link is set by the innermost public constructor, so every parent-based
            // overload shares it.
            SetPropertyValue("ParentServerGroupId", parentGroup.InternalId);
        }

        /// <summary>
        /// Initializes a new PrivateViewGroup and creates it under the given managementServer
        /// </summary>
        /// <param name="managementServer">The management server the group will belong to</param>
        /// <param name="name">The Name of the new view group</param>
        /// <param name="id">The Id of the new view group</param>
        public PrivateViewGroup(ManagementServer managementServer, string name, Guid id)
            :this(managementServer, name)
        {
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("cannot be Guid.Empty", "id");

            SetPropertyValue("Id", id.ToString());
        }

        /// <summary>
        /// Initializes a new PrivateViewGroup and creates it under the given managementServer
        /// </summary>
        /// <param name="managementServer">The management server the group will belong to</param>
        /// <param name="name">The Name of the new view group</param>
        public PrivateViewGroup(ManagementServer managementServer, string name)
            : this(managementServer)
        {
            // The chained constructor has already read managementServer.Repositories, so this
            // check is not reached for null.
            if (managementServer == null)
                throw new ArgumentNullException("managementServer", "cannot be null");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "cannot be null or empty");

            SetPropertyValue("Name", name);
        }

        /// <summary>
        /// Initializes a new PrivateViewGroup and creates it under the given managementServer
        /// </summary>
        /// <param name="managementServer">The management server the group will belong to</param>
        public PrivateViewGroup(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
            // At root level the parent id is the management server's internal id.
            SetPropertyValue("ParentServerGroupId", managementServer.InternalId);
        }

        internal PrivateViewGroup(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        { }

        internal PrivateViewGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            Views = new ViewCollection(LoadViews, this, isInitialized);
            PrivateViewGroups = new PrivateViewGroupCollection(LoadPrivateViewGroups, this, isInitialized);
        }

        /// <summary>
        /// Get the parent group for this group
        /// </summary>
        /// <remarks>Returns null if parent is ManagementServer</remarks>
        public PrivateViewGroup Parent
        {
            get
            {
                // The owning server is loaded on every read so its PrivateUserGroupId can be
                // compared; this throws if the lookup returns null.
                var mgmtServer = GetObjectById<ManagementServer>(ManagementServerId);
                // A parent equal to the server's private user group counts as the root, so null is
                // returned instead of a group.
                if (string.Equals(ParentServerGroupId, mgmtServer.PrivateUserGroupId, StringComparison.OrdinalIgnoreCase))
                    return null;

                return GetObjectById<PrivateViewGroup>(ParentServerGroupId);
            }
        }

        /// <summary>
        /// List of children: views
        /// </summary>
        public ViewCollection Views { get; private set; }

        /// <summary>
        /// List of children: private view groups
        /// </summary>
        public PrivateViewGroupCollection PrivateViewGroups { get; private set; }

        // Called as part of the deferred loading 
        private View[] LoadViews(bool refreshCachedObjects)
        {
            // The views load lazily, with the refresh flag passed through from the collection.
            return Repositories.GetObjectsByParentId<PrivateViewGroup, View>(Id, refreshCachedObjects);
        }

        // Called as part of the deferred loading 
        private PrivateViewGroup[] LoadPrivateViewGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<PrivateViewGroup, PrivateViewGroup>(Id, refreshCachedObjects);
        }
    }

    /// <summary>
    /// A strongly typed collection for PrivateViewGroup instances
    /// </summary>
    public class PrivateViewGroupCollection : VmoObjectGuidBasedCollection<PrivateViewGroup>
    {
        internal PrivateViewGroupCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base((refreshCachedObjects) => (PrivateViewGroup[])loadMethod(refreshCachedObjects), parent, isInitialized)
        { }
    }
}
