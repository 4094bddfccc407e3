using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a navigational group of views in the Management Client and/or Smart Client. Used by operators/users.
    /// </summary>
    /// <remarks>
    /// <see cref="ViewGroup"/>s structure views for presentation in the Management Client and in the Smart Client.
    /// A public view group is shared across all smart client profiles.
    /// </remarks>
    [EntityName("PublicViewGroup")]
    public class PublicViewGroup : ViewGroup, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="parentGroup">Parent group of the created group.</param>
        /// <param name="name">Name of object to create.</param>
        /// <param name="id">Object ID (GUID) to assign to the new object.</param>
        public PublicViewGroup(PublicViewGroup parentGroup, string name, Guid id)
            : this(parentGroup, name)
        {
            // Guid.Empty is rejected because an empty id cannot identify the group on the server;
            // the check runs after the chained constructors have already set name and parent.
            if (id.Equals(Guid.Empty))
                throw new ArgumentException("cannot be Guid.Empty", nameof(id));

            // The id property may be overwritten by the constructor of the VmoObject.
            // Therefore we store it here, after all subclass constructors have executed.
            SetPropertyValue<string>("Id", id.ToString());
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="parentGroup">Parent group of the created entity.</param>
        /// <param name="name">Name of object to create.</param>
        public PublicViewGroup(PublicViewGroup parentGroup, string name)
            : this(parentGroup)
        {
            // This check runs only after the chained constructor has already read
            // parentGroup.Repositories, so a null parent fails there first with a
            // NullReferenceException, not this ArgumentNullException.
            if (parentGroup == null)
                throw new ArgumentNullException(nameof(parentGroup), "cannot be null");

            // An empty name is reported as ArgumentNullException too, so callers see one exception
            // type for both null and "".
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name), "cannot be null or empty");

            SetPropertyValue<string>("Name", name);
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public PublicViewGroup(PublicViewGroup parentGroup)
            : this(parentGroup.Repositories)
        {
            // The parent link is stored by the parent's InternalId, which is the value the Parent
            // getter later looks up again.
            SetPropertyValue<string>("ParentServerGroupId", parentGroup.InternalId);
        }

        /// <summary>
        /// Constructor used when reading an existing instance from the Server. Do not use externally
        /// </summary>
        /// <param name="managementServer">The management server</param>
        public PublicViewGroup(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
            // A group created under the management server gets the server's InternalId as its
            // parent id, so it sits at the top of the public view group tree.
            SetPropertyValue<string>("ParentServerGroupId", managementServer.InternalId);
        }

        /// <summary>
        /// General constructor for internal use.
        /// </summary>
        internal PublicViewGroup(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal PublicViewGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
             : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Both child collections load lazily through the delegates below; isInitialized is
            // passed on so a freshly built object and one read from the server start in the same
            // state as their collections.
            Views = new ViewCollection(LoadViews, this, isInitialized);
            PublicViewGroups = new PublicViewGroupCollection(LoadPublicViewGroups, this, isInitialized);
        }

        #region Public Members         

        /// <summary>
        /// Gets the parent group of the group.
        /// </summary>
        /// <remarks>
        /// This property will be null if the parent is the storage location.
        /// </remarks>
        public PublicViewGroup Parent
        {
            get
            {
                // The comparison ignores case because the same group id may come back in either
                // case; a match with SmartClientGroupId means the group sits at the root, and the
                // getter returns null, not that root object.
                if (string.Equals(ParentServerGroupId, SmartClientGroupId, StringComparison.OrdinalIgnoreCase))
                    return null;

                return GetObjectById<PublicViewGroup>(ParentServerGroupId);
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="PublicViewGroup"/>s stored directly in this group.
        /// </summary>
        public PublicViewGroupCollection PublicViewGroups { get; private set; }

        /// <summary>
        /// Gets a collection of <see cref="View"/>s stored in this <see cref="PublicViewGroup"/>.
        /// </summary>
        public ViewCollection Views { get; private set; }

        #endregion

        #region Internal Members

        private View[] LoadViews(bool refreshCachedObjects)
        {
            // Children are looked up by this group's Id, so the lookup only finds them once the Id
            // has been assigned.
            return Repositories.GetObjectsByParentId<PublicViewGroup, View>(Id, refreshCachedObjects);
        }

        private PublicViewGroup[] LoadPublicViewGroups(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<PublicViewGroup, PublicViewGroup>(Id, refreshCachedObjects);
        }

        #endregion

        #region Permissions

        /// <summary>
        /// Return a permission object from a list of permission id's
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // Maps a server action id to this type's permission set, so the base class can build
            // typed results without knowing about view groups.
            return PublicViewGroupPermissionSet.CreateFromActionId(actionId);
        }

        /// <summary>
        /// Enumerates the permissions that are defined on the current object.
        /// </summary>
        /// <returns>
        /// List of <see cref="PublicViewGroupPermissionInfo"/> instances. The list will be empty
        /// if no permissions are defined, but never <see langword="null"/>.
        /// </returns>
        public PublicViewGroupPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<PublicViewGroupPermissionInfo>();
        }

        /// <summary>
        /// Enumerate permission of type <c>permission</c> defined on the current object.
        /// </summary>
        /// <param name="permissions">Permission to get. A object of type <see cref="PublicViewGroupPermissionSet"/>.</param>
        /// <returns>
        /// List of <see cref="PublicViewGroupPermissionInfo"/> instances. The list will be empty
        /// if no permissions are defined, but never <see langword="null"/>.
        /// </returns>
        public PublicViewGroupPermissionInfo[] EnumPermissions(PublicViewGroupPermissionSet permissions)
        {
            return EnumPermissions<PublicViewGroupPermissionInfo>(permissions);
        }

        /// <summary>
        /// Enumerate permission defined on the current object for a specific identity.
        /// </summary>
        /// <param name="identity">
        /// Identity to filter by. All permissions belonging to other identities will be ignored.
        /// </param>
        /// <returns>
        /// List of <see cref="PublicViewGroupPermissionInfo"/> instances. The list will be empty
        /// if no permissions are defined, but never <see langword="null"/>.
        /// </returns>
        /// <seealso cref="UserGroup.Path"/>
        public PublicViewGroupPermissionInfo[] EnumPermissions(string identity)
        {
            // With no filter given, the set defaults to every permission the connected server
            // version supports, so older servers are never asked about newer permissions.
            return EnumPermissions<PublicViewGroupPermissionInfo>(identity, PublicViewGroupPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Enumerates permissions defined on the current object.
        /// </summary>
        /// <param name="identity">
        /// Identity to filter by. All permissions belonging to other identities will be ignored.
        /// </param>
        /// <param name="permissions">
        /// Permissions to filter by. All other types of permissions will be ignored.
        /// </param>
        /// <returns>
        /// List of <see cref="PublicViewGroupPermissionInfo"/> instances. The list will be empty
        /// if no permissions are defined, but never <see langword="null"/>.
        /// </returns>
        /// <seealso cref="UserGroup.Path"/>
        public PublicViewGroupPermissionInfo[] EnumPermissions(string identity, PublicViewGroupPermissionSet permissions)
        {
            return EnumPermissions<PublicViewGroupPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Gets the resulting permission set for the given identity.
        /// </summary>
        /// <remarks>
        /// This method returns the effective permissions for an identity by examining the permissions defined on the object
        /// for that identity.
        /// </remarks>
        /// <param name="identity">The identity path to evaluate permissions for.</param>
        /// <returns>A <see cref="PublicViewGroupPermissionSet"/> instance that contains the effective permissions.</returns>
        public PublicViewGroupPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, PublicViewGroupPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Gets the effective permission set for an identity, after examining a group of permissions.
        /// </summary>
        /// <param name="identity">The identity to evaluate the state of.</param>
        /// <param name="permissions">A permission set. Usually the same set passed to <see cref="Allow(PublicViewGroupPermissionSet, string)"/> or similar.</param>
        /// <returns>a new <see cref="PublicViewGroupPermissionSet"/> that contains the effective permissions.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <remarks>
        /// This method evaluates the parameter <c>permissions</c> in the same manner as if it were set on the object. That means that permissions currently defined
        /// in the system is examined for overlaps and dependencies. For example; if you evaluate a <see cref="PublicViewGroupPermissionSet"/> with the Read permission set, but the view group 
        /// has for example Edit granted for the identity, then the resulting PermissionSet will, apart from Read, also contain Edit since it is granted implicitly in
        /// the object.
        /// </remarks>
        public PublicViewGroupPermissionSet EffectivePermissions(string identity, PublicViewGroupPermissionSet permissions)
        {
            // The supported set depends on the server version and is worked out before the null
            // check, so it is computed even when the call then throws.
            PublicViewGroupPermissionSet sourcePermissionSet = PublicViewGroupPermissionSet.SupportedPermissions(Repositories.ServerVersion);

            if (permissions == null)
                throw new ArgumentNullException(nameof(permissions));

            // This adjusts the caller's own object in place, trimming it to what the server
            // supports before evaluation; callers that reuse the set will see the change.
            permissions.AdjustForSupportedPermissionsDeny(sourcePermissionSet);

            // The result is widened again against the supported set, so permissions the server
            // does not know about come back in a consistent state and not as unset.
            return EffectivePermissions<PublicViewGroupPermissionSet>(identity, permissions).AdjustForSupportedPermissionsAllow(sourcePermissionSet);
        }

        /// <summary>
        /// Grant permission to identity.
        /// </summary>
        /// <param name="permission">The permission to grant.</param>
        /// <param name="identity">The identity to receive the permission.</param>
        public void Allow(PublicViewGroupPermissionSet permission, string identity)
        {
            // A single identity is wrapped in a one-element array so that all grants go through
            // the array overload in the base class.
            base.Allow(permission, new string[] { identity });
        }

        /// <summary>
        /// Grant permission to several identities.
        /// </summary>
        /// <param name="permission">The permission to grant.</param>
        /// <param name="identities">An array of identities to receive the permission.</param>
        public void Allow(PublicViewGroupPermissionSet permission, string[] identities)
        {
            base.Allow(permission, identities);
        }

        /// <summary>
        /// Deny a permission for an identity
        /// </summary>
        /// <param name="permission">The permission to deny.</param>
        /// <param name="identity">The identity to be assigned the deny permission.</param>
        public void Deny(PublicViewGroupPermissionSet permission, string identity)
        {
            // This calls the Deny overload with the array, unlike Allow and Revoke, which call
            // base directly; a derived override of that overload would also apply here.
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Revoke a permission for an identity
        /// </summary>
        /// <param name="permission">The permission to revoke.</param>
        /// <param name="identity">The identity to revoke permissions for.</param>
        /// <remarks>
        /// This method removes any defined permission on this object regardless if it has been granted or denied.
        /// </remarks>
        public void Revoke(PublicViewGroupPermissionSet permission, string identity)
        {
            base.Revoke(permission, new string[] { identity });
        }

        /// <summary>
        /// Revokes a permission for an entire group of identities.
        /// </summary>
        /// <param name="permission">The permission to revoke.</param>
        /// <param name="identities">The identities to revoke permissions for.</param>
        public void Revoke(PublicViewGroupPermissionSet permission, string[] identities)
        {
            base.Revoke(permission, identities);
        }
        #endregion

        /// <summary>
        /// Enables permission inheritance from the object's parent object.
        /// </summary>
        /// <param name="enableInheritance">True to enable permission inheritance, false to break permission inheritance.</param>
        public void SetPermissionInheritance(bool enableInheritance)
        {
            // Inheritance always refers to the stored parent id, which for a root group is the
            // Smart Client group or the management server.
            SetPermissionInheritanceInternal(enableInheritance, ParentServerGroupId);
        }
    }

    #region Collections
    /// <summary>
    /// A collection of PublicViewGroup objects.
    /// </summary>
    public class PublicViewGroupCollection : VmoObjectGuidBasedCollection<PublicViewGroup>
    {
        internal PublicViewGroupCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
    #endregion
}
