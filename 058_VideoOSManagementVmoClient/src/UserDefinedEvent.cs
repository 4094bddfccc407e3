using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    ///     An User defined event represents a event that can be triggered due to some look at the VMS.
    /// </summary>
    [EntityName("UserDefinedEvent")]
    public class UserDefinedEvent : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        ///     Initializes a new instance for the specified managementServer.
        /// </summary>
        /// <param name="managementServer">The management server</param>
        public UserDefinedEvent(ManagementServer managementServer) :
            this(managementServer.Repositories)
        {
        }

        /// <summary>
        ///     Initializes a new instance for the specified managementServer.
        ///     Uses a custom id.
        /// </summary>
        /// <param name="managementServer">The management server</param>
        /// <param name="customId">
        ///     Custom ID for the creating object. This parameter must be specified with an explicit value and
        ///     must be different from the default guid value.
        /// </param>
        public UserDefinedEvent(ManagementServer managementServer, Guid customId) :
            this(managementServer.Repositories, customId)
        {
        }
        
        /// <summary>
        ///     Initializes a new instance of the<see cref="UserDefinedEvent" /> class with repositories and customId.
        /// </summary>
        /// <param name="repositories">The repositories.</param>
        /// <param name="customId">The custom identifier.</param>
        internal UserDefinedEvent(IVmoRepositories repositories, Guid customId) :
            this(repositories)
        {
            // A server older than this version cannot accept a caller-chosen id, so the check runs
            // before the id is stored.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            // The id is stored as its string form; the base still sees the object as not created
            // because the internal id stays empty.
            SetPropertyValue("Id", customId.ToString());
        }

        /// <summary>
        ///     Initializes a new instance of the<see cref="UserDefinedEvent" /> class without id.
        /// </summary>
        /// <param name="repositories"></param>
        internal UserDefinedEvent(IVmoRepositories repositories) :
            this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }

        /// <summary>
        /// Used both for new objects (empty internal id) and for objects loaded from the server,
        /// which arrive with their properties and relations already filled.
        /// </summary>
        internal UserDefinedEvent(string internalId, VmoPropertyCollection objectProperties,
            VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) : base(internalId,
            objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        ///     Gets datetime info related to modified date of the user defined event
        /// </summary>
        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        ///     Gets/sets the Name property
        /// </summary>
        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        /// <summary>
        ///     Gets/sets the subtype  property
        /// </summary>
        public string Subtype
        {
            get => GetPropertyValue<string>("Subtype");
            set => SetPropertyValue("Subtype", value);
        }

        /// <summary>
        /// Only valid after Create; the local property values are replaced with the server's copy.
        /// </summary>
        public void Refresh()
        {
            // Throws when the object has not been created on the server or has already been
            // deleted.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// No state check here, so calling Create on an object that already exists is left to the
        /// repository to reject.
        /// </summary>
        public void Create()
        {
            Repository.CreateObject(this);
        }

        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }
        
        /// <summary>
        ///     Triggers the user defined event.
        /// </summary>
        public void Trigger()
        {
            ThrowIfNotCreatedOrDeleted();
            // Each call is a separate server round trip; nothing is changed locally.
            Repositories.ServerCommunication.TriggerUserDefinedEvent(InternalId);
        }
        
        /// <summary>
        ///     Triggers the user defined event a number of times
        /// </summary>
        /// <param name="repetitions">number of times the user defined event is triggered</param>
        public void Trigger(int repetitions)
        {
            // Zero or a negative count triggers nothing. Each repetition repeats the state check,
            // so a failure partway leaves the earlier triggers already sent.
            for (var i = 0; i < repetitions; i++) Trigger();
        }

        #region Security Functions

        /// <summary>
        ///     Enumerate all permissions for this object
        /// </summary>
        /// <returns></returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>();
        }

        /// <summary>
        ///     Enumerate all permissions for this object
        /// </summary>
        /// <param name="permissions">Set of permissions to find</param>
        /// <returns></returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(UserDefinedEventPermissionSet permissions)
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>(permissions);
        }

        /// <summary>
        ///     Enumerate the specific (identity) permission for this object
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(string identity)
        {
            // Without an explicit set, asks for every permission the connected server version
            // supports.
            return EnumPermissions(identity,
                UserDefinedEventPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        ///     Enumerate the specific (identity) permission for this object
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="permissions">Set of permissions to find</param>
        /// <returns></returns>
        public UserDefinedEventPermissionInfo[] EnumPermissions(string identity, UserDefinedEventPermissionSet permissions)
        {
            return EnumPermissions<UserDefinedEventPermissionInfo>(identity, permissions);
        }

        /// <summary>
        ///     Calculate effective permissions for this object for the specified identity
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public UserDefinedEventPermissionSet EffectivePermissions(string identity)
        {
            // Without an explicit set, evaluates every permission the connected server version
            // supports.
            return EffectivePermissions(identity,
                UserDefinedEventPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        ///     Calculate effective permissions for this object for the specified identity
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="permissions">Set of permissions to find permissions for</param>
        /// <returns></returns>
        public UserDefinedEventPermissionSet EffectivePermissions(string identity,
            UserDefinedEventPermissionSet permissions)
        {
            return EffectivePermissions<UserDefinedEventPermissionSet>(identity, permissions);
        }

        /// <summary>
        ///     Allow a specific permission for a specific identity
        /// </summary>
        /// <param name="permissions">Permissions to allow</param>
        /// <param name="identity">User, group or role identity</param>
        public void Allow(UserDefinedEventPermissionSet permissions, string identity)
        {
            // Wraps the single identity in a one-element array so both overloads share the base
            // logic.
            Allow(permissions, new[] { identity });
        }

        /// <summary>
        ///     Allow a specific permission for a specific identity
        /// </summary>
        /// <param name="permissions">Permissions to allow</param>
        /// <param name="identities">User, group or role identities</param>
        public void Allow(UserDefinedEventPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        ///     Deny a specific permission for a specific identity
        /// </summary>
        /// <param name="permission">Permission to deny</param>
        /// <param name="identity">User, group or role identity</param>
        public void Deny(UserDefinedEventPermissionSet permission, string identity)
        {
            Deny(permission, new[] { identity });
        }

        /// <summary>
        ///     Revoke a specific permission for a specific identity
        /// </summary>
        /// <param name="permissions">Permission to revoke</param>
        /// <param name="identity">User, group or role identity</param>
        public void Revoke(UserDefinedEventPermissionSet permissions, string identity)
        {
            Revoke(permissions, new[] { identity });
        }

        /// <summary>
        ///     Revoke a specific permission for a specific identity
        /// </summary>
        /// <param name="permissions">Permissions to revoke</param>
        /// <param name="identities">User, group or role identities</param>
        public void Revoke(UserDefinedEventPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        ///     Get specific vmo permission set with from the specified action id
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // Lets the base class turn a server action id back into this object's permission set
            // type.
            return UserDefinedEventPermissionSet.CreateFromActionId(actionId);
        }

        //Time based security functions
        /// <summary>
        /// Clears a time based access entry for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to remove </param>
        public void DeleteTimebasedSecurity(string identity, UserDefinedEventPermission permission)
        {
            // Only Trigger has a time-based entry; any other permission value is silently ignored.
            if (permission == UserDefinedEventPermission.Trigger)
                 Repositories.ServerCommunication.DeleteTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(UserDefinedEventPermissionSetValue.Trigger), InternalId);
        }

        /// <summary>
        /// Sets a time based permission for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to set </param>
        /// <param name="timeProfileId">the time profile ID being applied</param>
        /// <param name="isDefaultTimeProfile">if the time profile entry is part of a default time profile</param>
        /// <returns>true if sucessful</returns>
        public bool SetTimebasedSecurity(string identity, UserDefinedEventPermission permission, string timeProfileId, bool isDefaultTimeProfile)
        {
            // Any permission other than Trigger returns false without contacting the server.
            if (permission == UserDefinedEventPermission.Trigger)
            {
                var result = Repositories.ServerCommunication.CreateUpdateTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(UserDefinedEventPermissionSetValue.Trigger), InternalId, timeProfileId, isDefaultTimeProfile);
                // A missing result or one with an empty action id counts as failure rather than an
                // exception.
                if (result != null && !string.IsNullOrEmpty(result.ActionId))
                    return true;
            }
            // Reached both for unsupported permissions and for a server reply without an action
            // id.
            return false;
        }

        /// <summary>
        /// Queries a time based access entry for a identity for this object and action. 
        /// </summary>
        /// <param name="identity">user, group, or role identity</param>
        /// <param name="permission">Permission to query </param>
        /// <returns>returns a permission object if the entry for the action exists, null if it does not exist</returns>
        public TimeProfilePermissionInfo QueryTimebasedSecurity(string identity, UserDefinedEventPermission permission)
        {
            // Stays null for unsupported permissions and when no entry exists.
            TimeProfilePermissionInfo ret = null;
            if (permission == UserDefinedEventPermission.Trigger)
            {
                var result = Repositories.ServerCommunication.QueryTimeBasedAccessEntry(identity, UserDefinedEventPermissionSet.PermissionEnumToActionId(UserDefinedEventPermissionSetValue.Trigger), InternalId);
                // An empty action id is treated the same as no entry.
                if (result != null && !string.IsNullOrEmpty(result.ActionId))
                    ret = new TimeProfilePermissionInfo(result);
            }
            return ret;
        }
        #endregion
    }
}
