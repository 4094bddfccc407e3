using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Describes user defined event, where to get it from et c.
    /// </summary>
    public sealed class UserDefinedEvent : NamedVmoObject, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Integer permission value passed to PermissionEnumToActionId for every time based
        /// security call; it must match the Trigger value the server expects.
        /// </summary>
        private const int TriggerPermissionEnumValue = 2;

        private CustomPropertyCollection _customProperties;

        private UserDefinedEventInfo UserDefinedEventInfoContract
        {
            get { return DataContract as UserDefinedEventInfo; }
        }


        #region API	

        /// <summary>
        /// Parent of this instance.
        /// </summary>
        public ManagementServer Parent
        {
            get { 
                CheckObjectState();
                return ParentCollection.ParentInstance as ManagementServer; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Unique identifier of the type.
        /// </summary>
        public System.Guid Id
        {
            // A missing or malformed Id yields Guid.Empty instead of throwing, so callers must
            // treat Empty as "not yet created".
            get { return VideoOS.StringExtensions.IsGuid(UserDefinedEventInfoContract.Id) ? new System.Guid(UserDefinedEventInfoContract.Id) : System.Guid.Empty; }
            // Ids are stored upper case so lookups by string compare equal with server values.
            internal set { UserDefinedEventInfoContract.Id = value.ToString().ToUpper(); }
        }

        /// <summary>
        /// The sub type of the User Defined Event.
        /// </summary>
        public string Subtype
        {
            get { return UserDefinedEventInfoContract.Subtype; }
            // Calling ToString on a null value throws here, so Subtype cannot be cleared to null.
            internal set { UserDefinedEventInfoContract.Subtype = value.ToString().ToUpper(); }
        }

        /// <summary>
        /// Timestamp of the last modification.
        /// </summary>
        public System.DateTime LastModified
        {
            get { return UserDefinedEventInfoContract.LastModified; }
        }

        /// <summary>
        /// Gets a collection of CustomProperty objects. 
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                // Created lazily and cached, so every caller shares one collection bound to this
                // instance.
                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);
                return _customProperties;
            }
        }

        /// <summary>
        ///  Trigger the event with its current configuration.
        ///  
        ///  Trigger is also allowed for underlying server user
        ///  (needs Trigger security permission)
        /// </summary>
        public void Trigger()
        {
            // Id.ToString() gives lower case, unlike the upper case form stored by the Id setter;
            // the call goes to the server immediately and needs no pending state.
            GetProxy<ManagementServerClient>().TriggerUserDefinedEvent(Id.ToString());
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// Used within the System to create objects.
        /// </summary>
        public UserDefinedEvent()
        {
        }

        /// <summary>
        /// Creates
        /// </summary>
        /// <param name="managementServer"></param>
        /// <param name="name"></param>
        public UserDefinedEvent(ManagementServer managementServer, string name)
        {
            // The name is validated before any state is assigned, so an invalid name leaves the
            // object with no key or parent.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            // Parent is set last because SetParent uses the key and name assigned above.
            Parent = managementServer;
        }

        // only see to create UserDefinedEventCollection
        internal UserDefinedEvent(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        #region ICreatable Members
        /// <summary>
        /// Create a new User Defined Event with the properties configured.
        /// </summary>		
        public void Create()
        {
            CreateInternal();
        }
        #endregion

        #region IUpdatable Members
        /// <summary>
        /// Updates a new User Defined Event with configured properties.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }
        #endregion

        #region IDeletable Members
        /// <summary>
        /// Delete the object from the system.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }
        #endregion

        #region IAccessControl Members

        /// <summary>
        /// Enumerates all permissions information for this type of object.
        /// </summary>
        /// <returns>The permission information read from the system.</returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>();
        }

        /// <summary>
        /// Enumerates the permissions information for this type of object with the specific permissions required.
        /// </summary>
        /// <param name="permissions">Types of permissions required to be retrieved.</param>
        /// <returns>The permission information read from the system.</returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(UserDefinedEventPermissionSet permissions)
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>(permissions);
        }

        /// <summary>
        /// Enumerates the permissions information for this type of object for a specific user/role.
        /// </summary>
        /// <param name="identity">Unique identity for user/role to enumerate for.</param>
        /// <returns>The permission information read from the system.</returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(string identity)
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>(identity, UserDefinedEventPermissionSet.All);
        }

        /// <summary>
        /// Enumerates the permissions information for this type of object for a specific user/role
        /// with specific permissions required.
        /// </summary>
        /// <param name="identity">Unique identity for user/role to enumerate for.</param>
        /// <param name="permissions">Types of permissions required to be retrieved.</param>
        /// <returns>The permission information read from the system.</returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(string identity, UserDefinedEventPermissionSet permissions)
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Get the sum of permissions for a user or role.
        /// </summary>
        /// <param name="identity">Unique identity for user/role to enumerate for.</param>
        /// <returns>Permissions for the user or role.</returns>
        public UserDefinedEventPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, UserDefinedEventPermissionSet.All);
        }

        /// <summary>
        /// Get the sum of permissions for a user or role with specific permissions required.
        /// </summary>
        /// <param name="identity">Unique identity for user/role to enumerate for.</param>
        /// <param name="permissions">Types of permission required to be retrieved.</param>
        /// <returns>Permissions for the user or role.</returns>
        public UserDefinedEventPermissionSet EffectivePermissions(string identity, UserDefinedEventPermissionSet permissions)
        {
            return EffectivePermissions<UserDefinedEventPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Allow a set of permissions to a user or role.
        /// </summary>
        /// <param name="permissions">Types of permission to allow.</param>
        /// <param name="identity">Unique identity for user/role to allow to.</param>
        public void Allow(UserDefinedEventPermissionSet permissions, string identity)
        {
            Allow(permissions, new [] { identity });
        }

        /// <summary>
        /// Allow a set of permissions to a user or role.
        /// </summary>
        /// <param name="permissions">Types of permission to allow.</param>
        /// <param name="identities">Unique identities for users/roles to allow to.</param>
        public void Allow(UserDefinedEventPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Removes explicitly denied set of permissions to a user or role.
        /// </summary>
        /// <param name="permission">Types of permission to remove the denied type for.</param>
        /// <param name="identity">The user/role to remove denied permissions for.</param>
        public void Deny(UserDefinedEventPermissionSet permission, string identity)
        {
            Deny(permission, new [] { identity });
        }

        /// <summary>
        /// Removes explicitly denied set of permissions to a user or role.
        /// </summary>
        /// <param name="permission">Types of permission to remove the denied type for.</param>
        /// <param name="identities">The users/roles to remove denied permissions for.</param>
        public void Deny(UserDefinedEventPermissionSet permission, string[] identities)
        {
        }

        /// <summary>
        /// Remove a set of permissions to a user or role.
        /// </summary>
        /// <param name="permissions">Types of permission to revoke, grant or deny.</param>
        /// <param name="identity">Unique identity for user/role to remove from.</param>
        public void Revoke(UserDefinedEventPermissionSet permissions, string identity)
        {
            Revoke(permissions, new [] { identity });
        }

        /// <summary>
        /// Remove a set of permissions to a user or role.
        /// </summary>
        /// <param name="permissions">Types of permission to revoke, grant or deny.</param>
        /// <param name="identities">Unique identities for users/roles to remove from.</param>
        public void Revoke(UserDefinedEventPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Deletes all time based security rules for a specific User Defined Event for the specific permission granted on the security entity.
        /// </summary>
        /// <param name="identity">The security entity to delete rules for (can be a user or a role).</param>
        /// <param name="permission">Specify if all or only specific permissions should have their time based security (tbs) rules removed.</param>
        /// <remarks><para>Clarification of use:<br />
        /// If a security rule for a specific permission on a specific item have a tbs, then this is not remove even
        /// if this method is called with <see cref="UserDefinedEventPermission.Trigger">Trigger</see>.
        /// <see cref="UserDefinedEventPermission.Trigger">Trigger</see> are the only rule identifier not allowing tbs.
        /// </para><para>If all rules for this specific permission (that may have tbs and is not <see cref="UserDefinedEventPermission.Trigger">Trigger</see>) then they are deleted.</para></remarks>
        public void DeleteTimebasedSecurity(string identity, UserDefinedEventPermission permission)
        {
            // Any permission other than Trigger is silently ignored.
            if (permission == UserDefinedEventPermission.Trigger)
            {
                // delete any tbs on the rule
                GetProxy<SecurityClient>().DeleteTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(TriggerPermissionEnumValue), GetObjectId());
            }
        }

        /// <summary>
        /// Modify the (time based security) tbs for a specific User Defined Event permission.
        /// </summary>
        /// <param name="identity">The security entity (user/role) to set time based security (tbs) for.</param>
        /// <param name="permission">The permission to set the time based security (tbs) for. <see cref="UserDefinedEventPermission.Trigger">Trigger</see> is the only allowed permission for User Defined Event objects.</param>
        /// <param name="timeProfileId">ID of the time profile (as string) to use for modifying the tbs. Could be the ID of a profile or <see cref="System.Guid.Empty">null for this GUID</see>.</param>
        /// <param name="isDefaultTimeProfile">True to set the isDefaultTimeProfile flag for this instance. If this is true, then the tbs rule will have the default timeprofile.</param>
        /// <returns>True if the time based security for this specific permission could be set and the correct time profile applied.</returns>
        public bool SetTimebasedSecurity(string identity, UserDefinedEventPermission permission, string timeProfileId, bool isDefaultTimeProfile)
        {
            // Non-Trigger permissions return false without contacting the server.
            if (permission == UserDefinedEventPermission.Trigger)
            {
                // add tbs to _updated_, we need an updated TBS here
                AccessControlTimeProfileEntry profileEntry = GetProxy<SecurityClient>().CreateUpdateTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(TriggerPermissionEnumValue), GetObjectId(),
                timeProfileId, isDefaultTimeProfile);

                // An entry with an empty ActionId is treated as failure, like a null entry.
                if (profileEntry != null && !string.IsNullOrEmpty(profileEntry.ActionId))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Queries the (time based security) tbs for a specific User Defined Event permission.
        /// </summary>
        /// <param name="identity">The security entity (user/role) to query time based security (tbs) for.</param>
        /// <param name="permission">The permission to query the time based security (tbs) for. <see cref="UserDefinedEventPermission.Trigger">Trigger</see> is the only allowed permission for User Defined Event objects.</param>
        /// <returns>TimeProfilePermissionInfo of the assigned tbs. Null if not applied any tbs.</returns>
        public TimeProfilePermissionInfo QueryTimebasedSecurity(string identity, UserDefinedEventPermission permission)
        {
            TimeProfilePermissionInfo profilePermissionInfo = null;

            // Null is returned both for non-Trigger permissions and when the server holds no rule.
            if (permission == UserDefinedEventPermission.Trigger)
            {
                // query the tbs connected to the specific rule
                AccessControlTimeProfileEntry profileEntry = GetProxy<SecurityClient>().QueryTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(TriggerPermissionEnumValue), GetObjectId());
                if (profileEntry != null && !string.IsNullOrEmpty(profileEntry.ActionId))
                {
                    profilePermissionInfo = new TimeProfilePermissionInfo(profileEntry);
                }
            }
            return profilePermissionInfo;
        }

        #endregion

        #endregion //API

        #region VmoObject

        protected override INamedDataContract GetDataContractInstance()
        {
            return new UserDefinedEventInfo();
        }

        protected override bool LoadVmoObject()
        {
            // Events are loaded by name under the parent server, not by Id.
            return SetDataContract(GetProxy<ManagementServerClient>().QueryUserDefinedEvent(Parent.GetObjectId(), Name));
        }

        protected override void CreateVmoObject()
        {
            SetDataContract(GetProxy<ManagementServerClient>().CreateUserDefinedEvent(Parent.GetObjectId(), UserDefinedEventInfoContract));
        }

        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ManagementServerClient>().UpdateUserDefinedEvent(UserDefinedEventInfoContract));
        }

        protected override void DeleteVmoObject()
        {
            // Deletion uses the Id, so it only works once the data contract has a valid Id.
            GetProxy<ManagementServerClient>().DeleteUserDefinedEvent(Id.ToString());
        }

        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return UserDefinedEventPermissionSet.CreateFromActionId(actionId);
        }

        #endregion
    }

    /// <summary>
    /// Collection of User Defined Event objects.
    /// </summary>
    public sealed class UserDefinedEventCollection : NamedVmoObjectCollectionBase<UserDefinedEvent>
    {
        /// <summary>
        /// Get a User Defined Event on a specific index.
        /// </summary>
        /// <param name="index">The index in the collection to get the User Defined Event for.</param>
        public UserDefinedEvent this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Get a User Defined Event with a specific ID. If there is no item with the specific ID in this
        /// collection a VmoCouldNotFindKeyException is thrown.
        /// </summary>
        /// <param name="id">The id of the User Defined Event to find.</param>		
        public UserDefinedEvent this[System.Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Get a User Defined Event with a specific name. If there is no item with the specific name in this
        /// collection a VmoCouldNotFindKeyException is thrown.
        /// </summary>
        /// <param name="name">The name of the User Defined Event to find.</param>		
        public UserDefinedEvent this[string name]
        {
            get
            {
                if (name == null)
                {
                    // The text passed becomes the parameter name of the exception, not its
                    // message.
                    throw new System.ArgumentNullException("name cannot be null");
                }
                // Lookup goes by name key, matching how the constructor keys new events.
                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        /// <summary>
        /// The VmoObject the collection belongs to.
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        // only used to create the collection from the Methods.cs
        internal UserDefinedEventCollection(VmoObject parentInstance)
            : base(parentInstance)
        { }

        #region VmoObjectCollection

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new UserDefinedEvent(this, key, state);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // Every query goes through the parent's proxy, so the collection needs a parent
            // already connected to a server.
            return Parent.GetProxy<ManagementServerClient>().QueryUserDefinedEvents(Parent.GetObjectId());
        }

        #endregion
    }
}
