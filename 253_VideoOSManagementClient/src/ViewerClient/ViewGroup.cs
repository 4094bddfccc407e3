using System;
using VideoOS;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Object that can be used for addition, deletion and modification of another object of type ViewGroup.
    /// No actual operations take place against the Management Server for this object until you call Create (for new objects),
    /// Update (for existing objects), Delete (for existing objects) or Move.
    /// The VmoObjectState will be NotLoaded initially for existing objects, and New for new objects.
    /// The VmoObjectState will change after successful calls to Create, Update and Delete.
    /// </summary>
    public sealed partial class ViewGroup : GroupedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        /// <summary>
        /// This class keeps no state check on Views or ViewGroups, unlike CustomProperties.
        /// </summary>
        private ViewCollection _views;
        private ViewGroupCollection _viewGroups;
        private CustomPropertyCollection _customProperties;
        /// <summary>
        /// Names the group structure the base uses for this kind of group. ViewGroupCollection must
        /// return the same string.
        /// </summary>
        internal override string GroupStructureName
        {
            get
            {
                return "VIEW_GROUP";
            }
        }

        /// <summary>
        /// A description of this object.
        /// </summary>
        public string Description
        {
            get { return ServerGroupInfoContract.Description; }
            set
            {
                // The change is recorded in Properties before the contract is written, so Update
                // can send it.
                Properties.SetValue("Description", value);
                ServerGroupInfoContract.Description = value;
            }
        }

        /// <summary>
        /// The date that this object was created.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return ServerGroupInfoContract.CreatedDate; }
        }

        /// <summary>
        /// The date that this object was last modified.
        /// </summary>
        public DateTime LastModified
        {
            get { return ServerGroupInfoContract.LastModified; }
        }

        /// <summary>
        /// The contained View objects that was available on the Management Server when this collection was retrieved.
        /// </summary>
        public ViewCollection Views
        {
            get
            {
                // Built on first access with no CheckObjectState call, so this works even before
                // the group has loaded.
                if (_views == null)
                {
                    _views = new ViewCollection(this);
                }
                return _views;
            }
        }

        /// <summary>
        /// The contained ViewGroup objects that was available on the Management Server when this collection was retrieved.
        /// </summary>
        public ViewGroupCollection ViewGroups
        {
            get
            {
                if (_viewGroups == null)
                {
                    _viewGroups = new ViewGroupCollection(this);
                }
                return _viewGroups;
            }
        }
        
        /// <summary>
        /// The custom properties of this object.
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ViewGroup class.
        /// </summary>
        public ViewGroup()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ViewGroup class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        public ViewGroup(VmoObject parent, string name)
        {
            // The name is validated before it becomes the key.
            ValidateName(name);

            Key = new NamedObjectKey(name);

            Name = name;
            // The parent is set last, once Key and Name exist, and any VmoObject is accepted as
            // parent.
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the ViewGroup class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="name">The name of this object.</param>
        /// <param name="id">The guaranteed unique id for this object.</param>
        public ViewGroup(VmoObject parent, string name, Guid id) : this(parent, name)
        {
            // The caller's id is stored as UserDefinedId, not as the server Id.
            ServerGroupInfoContract.ServerGroupOptions.UserDefinedId = id.ToString();
        }

        /// <summary>
        /// Used by collections for groups that already exist. These start NotLoaded and load on
        /// demand.
        /// </summary>
        internal ViewGroup(GenericCollectionBase parentCollection,
                                ObjectKeyBase key,
                                VmoObjectState state)
                                : base(parentCollection,key, state)
        {
            // The state is always "NotLoaded" when constructed internally
        }


        /// <summary>
        /// Create a new ViewGroup based on the values of this particular ViewGroup object.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Update an existing ViewGroup based on the values of this particular ViewGroup object.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete an existing ViewGroup based on the values of this particular ViewGroup object.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Move an existing ViewGroup and all its contained objects to another ViewGroup.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        public void Move(ViewGroup newParent)
        {
            // newParent is not read here. MoveInternal runs with no argument.
            MoveInternal();
        }

        /// <summary>
        /// The permission information for all current permissions for this object on the Management Server.
        /// </summary>
        /// <returns>An array of PermissionInfo objects.</returns>
        public ServerGroupPermissionInfo[] EnumPermissions()
        {
            // The group with this fixed Id never lists permissions and gets an empty array without
            // a server call. The same check opens each permission method below.
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // no permissions for Dynamic default group
                return new ServerGroupPermissionInfo[]{};
            return EnumPermissions<ServerGroupPermissionInfo>();
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public ServerGroupPermissionInfo[] EnumPermissions(ServerGroupPermissionSet permissions)
        {
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // no permissions for Dynamic default group
                return new ServerGroupPermissionInfo[] { };
            return EnumPermissions<ServerGroupPermissionInfo>(permissions);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public ServerGroupPermissionInfo[] EnumPermissions(string identity)
        {
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // no permissions for Dynamic default group
                return new ServerGroupPermissionInfo[] { };
            return EnumPermissions<ServerGroupPermissionInfo>(identity, ServerGroupPermissionSet.All);
        }

        /// <summary>
        /// The permission information for current permissions for this object on the Management Server.
        /// </summary>
        /// <param name="identity">The identity that shall be included in the result.</param>
        /// <param name="permissions">The set of permissions that shall be returned in the result.</param>
        /// <returns>An array of PermissionInfo objects.</returns>
        public ServerGroupPermissionInfo[] EnumPermissions(string identity, ServerGroupPermissionSet permissions)
        {
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // no permissions for Dynamic default group
                return new ServerGroupPermissionInfo[] { };
            return EnumPermissions<ServerGroupPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public ServerGroupPermissionSet EffectivePermissions(string identity)
        {
            // For that fixed group Read and CreateChildren are always reported, whatever the
            // identity, with no server call.
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // Special treatment to support permissions on Dynamic users,  so fake access rights at the root level by returning
                // all permissions, except "Delete" and "Edit" - this only happens on the root level for dynamic content
                return new ServerGroupPermissionSet(ServerGroupPermission.Read + ServerGroupPermission.CreateChildren);
            return EffectivePermissions(identity, ServerGroupPermissionSet.All);
        }

        /// <summary>
        /// Compute and return the effective permissions for the specified identity for this object, using the filter to allow only a subset of the known permissions.
        /// </summary>
        /// <param name="identity">The identity name.</param>
        /// <param name="permissions">The allowed permissions from the caller.</param>
        /// <returns>The effective permissions, or empty of nothing was specified.</returns>
        public ServerGroupPermissionSet EffectivePermissions(string identity, ServerGroupPermissionSet permissions)
        {
            // The same fixed answer as above. The permissions filter is not applied for that
            // group.
            if (ServerGroupInfoContract.Id.Equals("4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                // Special treatment to support permissions on Dynamic users,  so fake access rights at the root level by returning
                // all permissions, except "Delete" and "Edit" - this only happens on the root level for dynamic content
                return new ServerGroupPermissionSet(ServerGroupPermission.Read + ServerGroupPermission.CreateChildren);
            return EffectivePermissions<ServerGroupPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Adds one of more specific permissions for the ViewGroup on the Management Server.
        /// </summary>
        /// <param name="permission">The permission set to enable.</param>
        /// <param name="identity">The identity to add the permissions for.</param>
        public void Allow(ServerGroupPermissionSet permission, string identity)
        {
            base.Allow(permission, new string[] { identity });
        }

        /// <summary>
        /// Adds one of more specific permissions for the ViewGroup on the Management Server.
        /// </summary>
        /// <param name="permission">The permission set to enable.</param>
        /// <param name="identities">The identities to add the permissions for.</param>
        public void Allow(ServerGroupPermissionSet permission, string[] identities)
        {
            base.Allow(permission, identities);
        }

        /// <summary>
        /// Adds one of more specific denied permissions for the ViewGroup on the Management Server.
        /// </summary>
        /// <param name="permission">The permission set to deny.</param>
        /// <param name="identity">The identity to add the denied permissions for.</param>
        public void Deny(ServerGroupPermissionSet permission, string identity)
        {
            // A single identity is wrapped in an array and passed to the array overload of Deny.
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Revokes one or more enabled specific permissions, removing the permissions from the Management Server.
        /// </summary>
        /// <param name="permission">The set of permissions to revoke.</param>
        /// <param name="identity">The identity to revoke the permissions for.</param>
        public void Revoke(ServerGroupPermissionSet permission, string identity)
        {
            base.Revoke(permission, new string[] { identity });
        }

        /// <summary>
        /// Revokes one or more enabled specific permissions, removing the permissions from the Management Server.
        /// </summary>
        /// <param name="permission">The set of permissions to revoke.</param>
        /// <param name="identities">The identities to revoke the permissions for.</param>
        public void Revoke(ServerGroupPermissionSet permission, string[] identities)
        {
            base.Revoke(permission, identities);
        }

        /// <summary>
        /// Set inheritance for object (allow inheritance or new explicit permissions).
        /// </summary>
        /// <param name="enableInheritance">If true, enable inheritance, else allow new explicit permissions.</param>
        public void SetPermissionInheritance(bool enableInheritance)
        {
            // true turns inheritance on, and false allows explicit permissions, which then take
            // effect on this group.
            SetPermissionInheritanceInternal(enableInheritance);
        }
    }
}
