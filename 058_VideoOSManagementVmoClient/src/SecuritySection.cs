using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The SecuritySection is an object representing anything related to Security. Reachable from the root of the VmoItems tree when you have one or more connections to Management Server(s).
    /// </summary>
    public class SecuritySection : VmoObjectSecurity
    {
        private readonly ManagementServer _managementServer;
        internal SecuritySection(ManagementServer managementServer) : base(managementServer.Repositories, managementServer.InternalId)
        {
            _managementServer = managementServer;
            // The collections are loaded lazily through these delegates. Version checks inside the
            // loaders therefore fire on first access, not at construction.
            LoginProviders = new LoginProviderCollection(LoadLoginProviders, managementServer, false);
            Roles = new RoleCollection(LoadRoles, managementServer, false);
            BasicUsers = new BasicUserCollection(LoadBasicUsers, managementServer, false);
        }


        /// <summary>
        /// Get the <see cref="LoginProvider"/> collection from Management Server.
        /// </summary>
        public LoginProviderCollection LoginProviders { get; }
        /// <summary>
        /// The embedded Web Client that supports login provider.
        /// </summary>
        /// <remarks>Available from VMS version 22.3</remarks>
        public IdpClient GetVmsWebClient()
        {
            // Throws on servers older than 22.3 before any call is sent.
            _managementServer.ThrowIfCheckVersionFail(ServerVersions.v22_3);

            var objects = Repositories.ServerCommunication.Execute("GetVmsWebClient", new VmoPropertyCollection());
            // No web client on the server gives null instead of an exception. Only the first
            // returned object is used.
            if (objects == null || (!objects.Any()))
                return null;
            return new IdpClient(objects[0].Properties.GetPropertyValue<string>("Id"), objects[0].Properties, null, null, true);
        }
        /// <summary>
        /// Update URIs for the embedded Web Client that supports login provider.
        /// </summary>
        /// <remarks>Available from VMS version 22.3</remarks>
        public void UpdateVmsWebClient(IEnumerable<string> uris)
        {
            _managementServer.ThrowIfCheckVersionFail(ServerVersions.v22_3);

            // A null sequence is rejected. An empty one is sent as an empty nested collection.
            if (uris == null)
            { throw new InvalidArgumentException(nameof(uris)); }
            var data = new VmoPropertyCollection();
            // Each URI is keyed by its position, so three URIs become keys "0", "1" and "2". The
            // invariant culture keeps these keys the same on every locale.
            var propertyData = VmoPropertyCollection.FromKeyAndValueArray(
                uris.Select((el, ix) => new KeyAndValue(ix.ToString(CultureInfo.InvariantCulture), el)).ToArray());
            data.SetNestedPropertyCollection("ClientRedirectUris", propertyData);
            Repositories.ServerCommunication.Execute("UpdateVmsWebClient", data);
        }

        /// <summary>
        /// Get the <see cref="Role"/> collection from Management Server.
        /// </summary>
        public RoleCollection Roles { get;  }

        /// <summary>
        /// Get the <see cref="BasicUser"/> collection from Management Server.
        /// </summary>
        public BasicUserCollection BasicUsers { get; }

        private LoginProvider[] LoadLoginProviders(bool refreshCachedObjects)
        {
            // Login providers exist only from 22.1, so loading the collection on an older server
            // throws.
            _managementServer.ThrowIfCheckVersionFail(ServerVersions.v22_1);

            return Repositories.GetObjectsByParentId<ManagementServer, LoginProvider>(_managementServer.Id, refreshCachedObjects);
        }

        private Role[] LoadRoles(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, Role>(_managementServer.Id, refreshCachedObjects);
        }
        private BasicUser[] LoadBasicUsers(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ManagementServer, BasicUser>(_managementServer.Id, refreshCachedObjects);
        }

        /// <summary>
        /// Read effective permissions for a user or role.
        /// </summary>
        public ManagementServerPermissionSet EffectivePermissions(string identity)
        {
            // Checks against every permission the connected server version supports; see
            // SupportedPermissions for what that set holds.
            return EffectivePermissions(identity, ManagementServerPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }

        /// <summary>
        /// Read effective permissions for a user or role. All groups that the user or group is a member of is taken into account. It is possible to test against several permissions in one call. 
        /// The resulting permission set contains only the requested permissions.
        /// </summary>
        public ManagementServerPermissionSet EffectivePermissions(string identity, ManagementServerPermissionSet permissions)
        {
            return base.EffectivePermissions<ManagementServerPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Read effective permissions for the current logged in user.
        /// </summary>
        public ManagementServerPermissionInfo[] EnumPermissions()
        {
            return base.EnumPermissions<ManagementServerPermissionInfo>();
        }

        /// <summary>
        /// Read effective permissions for the current user. All groups that the current user is a member of is taken into account. It is possible to test against several permissions in one call. 
        /// The resulting permission set contains only the requested permissions.
        /// </summary>
        public ManagementServerPermissionInfo[] EnumPermissions(ManagementServerPermissionSet permissions)
        {
            return base.EnumPermissions<ManagementServerPermissionInfo>(permissions);
        }
        /// <summary>
        /// Read effective permissions for a user or role. All groups that the user or group is a member of is taken into account. It is possible to test against several permissions in one call. 
        /// The resulting permission set contains only the requested permissions.
        /// </summary>
        public ManagementServerPermissionInfo[] EnumPermissions(string identity)
        {
            // The permission set is picked by server version in the same way as in the
            // single-identity EffectivePermissions overload.
            return base.EnumPermissions<ManagementServerPermissionInfo>(identity, ManagementServerPermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }
        /// <summary>
        /// Read effective permissions for a user or role. All groups that the user or group is a member of is taken into account. It is possible to test against several permissions in one call. 
        /// The resulting permission set contains only the requested permissions.
        /// </summary>
        public ManagementServerPermissionInfo[] EnumPermissions(string identity, ManagementServerPermissionSet permissions)
        {
            return base.EnumPermissions<ManagementServerPermissionInfo>(identity, permissions);
        }

        /// <summary>
        /// Allow a permission to users or roles.
        /// </summary>
        /// <remarks>
        /// Users may be part of a role. In that case, users can access Management Server through the roles’ permissions as well as individually granted permissions.
        /// By using this function together with the specified admin role, you can allow admin roles to access administration features on Management Server via the APIs.
        /// </remarks>
        public void Allow(ManagementServerPermissionSet permission, string identity)
        {
            base.Allow(permission, new[] { identity });
        }

        /// <summary>
        /// Allow a permission to users or roles.
        /// </summary>
        /// <remarks>
        /// Users may be part of a role. In that case, users can access Management Server through the roles’ permissions as well as individually granted permissions.
        /// By using this function together with the specified admin role, you can allow admin roles to access administration features on Management Server via the APIs.
        /// </remarks>
        public void Allow(ManagementServerPermissionSet permission, string[] identities)
        {
            base.Allow(permission, identities);
        }
        /// <summary>
        /// Deny a permission to users or roles.
        /// </summary>
        /// <remarks>
        /// If permission is revoked individually from a user, permission is also revoked for roles that the specified user is part of.
        /// By using this function together with the specified admin role, you can deny admin roles to access administration features on Management Server via the APIs
        /// </remarks>
        public void Deny(ManagementServerPermissionSet permission, string identity)
        {
            // Wraps the single identity in a one-element array and calls the array overload of
            // Deny.
            Deny(permission, new[] { identity });
        }

        /// <summary>
        /// Revoke or remove a permission from users or roles.
        /// </summary>
        /// <remarks>
        /// If permission is revoked individually from a user, permission is also revoked for roles that the specified user is part of.
        /// By using this function together with the specified admin role, you can deny admin roles to access administration features on Management Server via the APIs
        /// </remarks>
        public void Revoke(ManagementServerPermissionSet permission, string identity)
        {
            base.Revoke(permission, new[] { identity });
        }

        /// <summary>
        /// Revoke or remove a permission from users or roles.
        /// </summary>
        /// <remarks>
        /// If permission is revoked individually from a user, permission is also revoked for roles that the specified user is part of.
        /// By using this function together with the specified admin role, you can deny admin roles to access administration features on Management Server via the APIs
        /// </remarks>
        public void Revoke(ManagementServerPermissionSet permission, string[] identities)
        {
            base.Revoke(permission, identities);
        }

        /// <summary>
        /// Turns a server action id into a set of this type. Unknown ids throw inside
        /// CreateFromActionId.
        /// </summary>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return ManagementServerPermissionSet.CreateFromActionId(actionId);
        }

        /// <summary>
        /// Checks if the action is permitted at this moment in time. Time profiles are respected.
        /// </summary>
        /// <param name="action">The action id.</param>
        /// <param name="objectId">The object id.</param>
        public bool IsPermittedTimeBasedAction(string action, string objectId)
        {
            return Repositories.ServerCommunication.IsPermittedTimeBasedAction(action, objectId);
        }

        /// <summary>
        /// This method verifies if a <see cref="ClientType"/> is allowed access
        /// </summary>
        /// <param name="clientType">The <see cref="ClientType"/> which is tested.</param>
        /// <remarks>Note that the operation is performed on behalf of the current user.</remarks>
        public bool ClientLogOnSupported(ClientType clientType)
        {
            // From 21.1 the server checks the current user itself. Older servers fall back to
            // looking up the connected user by account name.
            if (Repositories.CheckVersion(ServerVersions.v21_1))
            {
                var data = new VmoPropertyCollection();
                data.Add("ClientApplicationType", clientType.ToString());
                var retVal = Repositories.ServerCommunication.Execute("ClientLogOnAllowedCurrentUser", data);
                // Assumes the server always returns at least one object; an empty result throws at
                // the index.
                return retVal[0].Properties.GetPropertyValue<bool>("ClientLogOnAllowed");

            }
            // On servers below 11.1 this fallback throws NotSupportedException from the string
            // overload.
            return ClientLogOnSupported(clientType, Repositories.ConnectedUser);
        }

        /// <summary>
        /// This method verifies if a <see cref="ClientType"/> is allowed access
        /// </summary>
        /// <param name="clientType">The <see cref="ClientType"/> which is tested.</param>
        /// <param name="basicUser">The <see cref="BasicUser"/> on whose behalf the operation is to be performed.</param>
        public bool ClientLogOnSupported(ClientType clientType, BasicUser basicUser)
        {
            // The null check comes first because the account name is read from the user object.
            if (basicUser == null)
                throw new ArgumentNullException(nameof(basicUser));
            return ClientLogOnSupported(clientType, basicUser.DomainAccountName);
        }

        /// <summary>
        /// This method verifies if a <see cref="ClientType"/> is allowed access
        /// </summary>
        /// <param name="clientType">The <see cref="ClientType"/> which is tested.</param>
        /// <param name="userAccountName">The DomainAccountName of an user on whose behalf the operation is to be performed.</param>
        public bool ClientLogOnSupported(ClientType clientType, string userAccountName)
        {
            // The version is checked before the identity lookup, so old servers never receive
            // either call.
            if (!Repositories.CheckVersion(ServerVersions.v11_1))
                throw new NotSupportedException();
            // Unknown accounts are rejected here with UserNotExistsException. Otherwise the server
            // would simply answer the log-on query.
            if (ReadIdentityFromSource(SearchFactor.AccountName, userAccountName) == null)
                throw new UserNotExistsException();

            var retVal = Repositories.ServerCommunication.Execute("ClientLogOnAllowed",
                new VmoPropertyCollection { { "ClientApplicationType", clientType.ToString() }, { "DomainAccountName", userAccountName } });
            return retVal[0].Properties.GetPropertyValue<bool>("ClientLogOnAllowed");
        }

        /// <summary>
        /// Get an <see cref="Identity"/> SID for an user or group in the current Active Directory or the local user repository on Management Server.
        /// </summary>
        public Identity ReadIdentityFromSource(SearchFactor searchFactor, string userName)
        {
           return Repositories.ServerCommunication.ReadIdentityFromSource(searchFactor, userName);
        }

        /// <summary>
        /// Get an user or role SID for any users or roles that are imported as <see cref="BasicUser"/> objects.
        /// </summary>
        public Identity[] ReadIdentities(SearchFactor searchFactor, string[] userNames, QueryMembership queryMembership)
        {
            return Repositories.ServerCommunication.ReadIdentities(searchFactor, userNames, queryMembership);
        }

        /// <summary>
        /// Gets an identity object.
        /// </summary>
        /// <param name="searchFactor">The search factor to be used to find the account.</param>
        /// <param name="factorValue">The value of the search factor to search for.</param>
        /// <param name="queryMembership">Indicates if members of the group should also be returned</param>
        public Identity ReadIdentity(SearchFactor searchFactor, string factorValue, QueryMembership queryMembership)
        {
            return Repositories.ServerCommunication.ReadIdentity(searchFactor, factorValue, queryMembership);
        }

        /// <summary>
        /// Deletes the identity with the specified SID from the personal identity database.
        /// </summary>
        public void RemoveIdentity(string userSid)
        {
            Repositories.ServerCommunication.RemoveIdentity(userSid);
        }

        /// <summary>
        /// Is the current logged in user having a permission, but not where the permission in place.
        /// </summary>
        /// <param name="namespaceId">The namespace id of the object type</param>
        /// <param name="actionId">The id of the permission</param>
        public bool HasOverallPermission(Guid namespaceId, string actionId)
        {
            // The null check comes before the version check, so a null action id throws
            // ArgumentNullException even on old servers.
            if (actionId == null)
                throw new ArgumentNullException(nameof(actionId));

            if (!Repositories.CheckVersion(ServerVersions.v12_1))
                throw new NotSupportedException();
            // The check runs against the root object "/" with a single action, so the first
            // element of the result is the answer.
            return HasPermissionByActionListCurrentUser(namespaceId.ToString(), new string[] { actionId }, "/").First();
        }
        #region internal security stuff

        internal void RegisterObject(string objectId, string classId)
        {
            Repositories.ServerCommunication.RegisterObject(objectId, classId);
        }

        internal void UnregisterObject(string objectId)
        {
            Repositories.ServerCommunication.UnregisterObject(objectId);
        }


        internal void CheckPermission(string objectId, string actionId)
        {
            Repositories.ServerCommunication.CheckPermission(objectId, actionId);
        }
        internal bool IsPermitted(string identitySid, string action, string objectId)
        {
            // One action is sent, so element 0 is the only result.
            return Repositories.ServerCommunication.IsPermittedByActionList(identitySid, new[] { action.ToString() }, objectId)[0];
        }

        internal bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId)
        {
            return Repositories.ServerCommunication.HasPermissionByIdentityList(namespaceId, identityList, actionId, objectId);
        }
        public bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId)
        {
            return Repositories.ServerCommunication.HasPermissionByActionList(namespaceId, identity, actionList, objectId);
        }
        internal bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId)
        {
            return Repositories.ServerCommunication.HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId);
        }

        internal bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
        {
            return Repositories.ServerCommunication.HasPermissionByObjectList(namespaceId, identity, actionId, objectList);
        }
        #endregion internal security stuff
    }
}
