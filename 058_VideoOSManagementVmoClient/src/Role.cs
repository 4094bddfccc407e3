using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class that represents a role defined at a management server
    /// </summary>
    [EntityName("Role")]
    public class Role : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new Role instance with the name assigned 
        /// </summary>
        /// <param name="managementServer">The Management Server where the Role belongs</param>
        /// <param name="name">The name of the new role</param>
        public Role(ManagementServer managementServer, string name)
            : this(managementServer.Repositories, name)
        { }

        /// <summary>
        /// Initializes a new Role instance
        /// </summary>
        /// <param name="managementServer">The Management Server where the Role belongs</param>
        public Role(ManagementServer managementServer)
            : this(managementServer.Repositories)
        { }

        /// <summary>
        /// Internal entry point for callers that already hold the repositories; the name is
        /// validated here so both public and internal creation paths reject bad names the same way.
        /// </summary>
        internal Role(IVmoRepositories repositories, string name)
            : this(repositories)
        {
            // Null is rejected on its own so callers get ArgumentNullException rather than the
            // broader ArgumentException thrown on the next line.
            if (name == null) throw new ArgumentNullException("name");
            // Whitespace-only names such as "   " are rejected as well, not just the empty string.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("The parameter must not be an empty string.", "name");

            SetPropertyValue("Name", name);
        }

        /// <summary>
        /// A fresh local role starts with an empty internal id and is marked initialized, so its
        /// member collections are not loaded from the server before Create is called.
        /// </summary>
        internal Role(IVmoRepositories repositories) : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true) { }

        internal Role(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        /// <summary>
        /// The role name
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// A description of the role
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue("Description", value); }
        }

        /// <summary>
        /// Time the role was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// Predefined meaning and functionality
        /// </summary>
        public RoleType RoleType
        {
            get { return GetPropertyValue<RoleType>("RoleType"); }
        }

        /// <summary>
        /// Account name for Windows Sign-in usage.
        /// </summary>
        public string DomainAccountName
        {
            // The account name is built from Name on every read, so renaming the role changes it.
            // For example, a role named "Operators" gives "[VideoOS]\Operators".
            get { return string.Format(CultureInfo.InvariantCulture, "[VideoOS]\\{0}", Name); }
        }

        /// <summary>
        /// Defines if dual authorization is required. Toggle available if User is assigned to Security Administrator role. Not available for the built-in Administrator Role or for Users assigned to Administrator Role.
        /// </summary>
        public bool DualAuthorizationRequired
        {
            get
            {
                // The version check runs before any property access, so an older server throws
                // instead of returning a default false.
                ThrowIfCheckVersionFail(ServerVersions.v7_0);
                return GetPropertyValue<bool>("DualAuthorizationRequired");
            }
            set
            {
                // The setter is version checked too, so an unsupported value is never staged for
                // the next Update.
                ThrowIfCheckVersionFail(ServerVersions.v7_0);
                SetPropertyValue("DualAuthorizationRequired", value);
            }
        }

        /// <summary>
        /// Defines if the name of a user operating a PTZ camera is shown as anonymous or as the actual user name to other users. Not available for the built-in Administrators Role
        /// </summary>
        public bool ShowPtzReservedNameAsAnonymous
        {
            get
            {
                // This property requires a server of version 10.0 or later.
                ThrowIfCheckVersionFail(ServerVersions.v10_0);
                return GetPropertyValue<bool>("ShowPtzReservedNameAsAnonymous");
            }
            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v10_0);
                SetPropertyValue("ShowPtzReservedNameAsAnonymous", value);
            }
        }

        /// <summary>
        /// If true allows users to log on to Management Server with the Mobile Client. Not available for the built-in Security Administrators Role.
        /// </summary>
        public bool AllowMobileClientLogOn
        {
            get
            {
                // Both client log-on flags require version 10.2 or later; web client log-on
                // further down requires 11.1.
                ThrowIfCheckVersionFail(ServerVersions.v10_2);
                return GetPropertyValue<bool>("AllowMobileClientLogOn");
            }
            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v10_2);
                SetPropertyValue("AllowMobileClientLogOn", value);
            }
        }

        /// <summary>
        /// If true allows users to log on to Management Server with the Smart Client. Not available for the built-in Security Administrators Role. Note that Smart Client logOn will remain disabled until the UC-client (AllowSmartClientLogOn) is supported.
        /// </summary>
        public bool AllowSmartClientLogOn
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v10_2);
                return GetPropertyValue<bool>("AllowSmartClientLogOn");
            }
            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v10_2);
                SetPropertyValue("AllowSmartClientLogOn", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether users are able to log on to the Management Server using the Web Client. This is not available and will always be false for the built-in Security Administrators Role.
        /// </summary>
        public bool AllowWebClientLogOn
        {
            get
            {
                ThrowIfCheckVersionFail(ServerVersions.v11_1);
                return GetPropertyValue<bool>("AllowWebClientLogOn");
            }
            set
            {
                ThrowIfCheckVersionFail(ServerVersions.v11_1);
                SetPropertyValue("AllowWebClientLogOn", value);
            }
        }

        /// <summary>
        /// The Management Client profile instance attached to the role. 
        /// </summary>
        public ManagementClientProfile AttachedManagementClientProfile
        {
            get
            {
                // The second argument is false, so a cached lookup is used and the server is not
                // forced to reload.
                var profiles = Repositories.GetObjectsByParentId<Role, ManagementClientProfile>(Id, false);
                // The null-conditional only guards a null array; an empty array would still make
                // the index [0] throw.
                return profiles?[0];
            }
        }

        /// <summary>
        /// The Smart Client profile instance attached to the role. 
        /// </summary>
        public SmartClientProfile AttachedSmartClientProfile
        {
            get
            {
                var profiles = Repositories.GetObjectsByParentId<Role, SmartClientProfile>(Id, false);
                return profiles?[0];
            }
        }

        /// <summary>
        /// Reload the object from the server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            // Only this object is reloaded; both flags are passed as false.
            Repository.RefreshObject(InternalId, false, false);

        }

        #region ICreatable, IDeletable, IUpdatable Members

        /// <summary>
        /// Create this Role instance on the server 
        /// </summary>
        public void Create()
        {
            // No created-state guard here, because the object has no server id until this call
            // returns.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the server with the properties set on this instance
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete this Role instance from the server
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        #endregion

        /// <summary>
        /// Copy a role
        /// </summary>
        /// <param name="roleName">The role name for the copy</param>
        /// <param name="roleDescription">The description for the copy</param>
        /// <returns>The new Role instance</returns>
        public Role CopyRole(string roleName, string roleDescription)
        {
            // Copying requires the source role to exist on the server, so a role that has not been
            // created, or has been deleted, throws first.
            ThrowIfNotCreatedOrDeleted();

            if (roleName == null)
                throw new ArgumentNullException("roleName");
            if (string.IsNullOrWhiteSpace(roleName))
                throw new ArgumentException("The parameter cannot be an empty string", "roleName");

            return GenericRepositoryFunctions.CopyRole(this, roleName, roleDescription);
        }

        #region methods about members

        /// <summary>
        /// Add member in user group 
        /// </summary>
        /// <param name="basicUser">basic user instance to add in give user group</param>
        /// <returns>The identity that has been added</returns>
        public Identity AddMember(BasicUser basicUser)
        {
            ThrowIfNotCreatedOrDeleted();

            if (basicUser == null)
                throw new ArgumentNullException("basicUser");
            // An empty Sid means the user object has not been created on the server, so it cannot
            // be resolved as a member.
            if (string.IsNullOrEmpty(basicUser.Sid))
                throw new ObjectNotCreatedException();

            // The user is resolved again by account name instead of by its Sid; both overloads end
            // at the same source lookup.
            return AddMember(basicUser.DomainAccountName);
        }

        /// <summary>
        /// Add member in the user group
        /// </summary>
        /// <param name="domainAccountName">domain account of the basic user to add in the user group</param>
        /// <returns>The identity that has been added</returns>
        public Identity AddMember(string domainAccountName)
        {
            ThrowIfNotCreatedOrDeleted();

            if (domainAccountName == null)
                throw new ArgumentNullException("domainAccountName");
            if (string.IsNullOrWhiteSpace(domainAccountName))
                throw new ArgumentException("The parameter cannot be empty", "domainAccountName");

            // The identity is read from its source, such as a directory, so accounts that are not
            // yet known to the server can still be added.
            var basicUserIdentity = Repositories.ServerCommunication.ReadIdentityFromSource(SearchFactor.AccountName, domainAccountName);
            // An unknown account fails loudly when adding; removing does not, as shown below.
            if (basicUserIdentity == null)
                throw new UserNotExistsException();

            return AddMemberToRole(basicUserIdentity.Sid);
        }

        private Identity AddMemberToRole(string sid)
        {
            // Members are added by Sid, never by account name, so this call always needs a
            // resolved identity.
            return Repositories.ServerCommunication.AddMemberToRole(InternalId, sid);
        }

        /// <summary>
        /// Remove Member from user group
        /// </summary>
        /// <param name="basicUser">The basic user instance to remove</param>
        public void RemoveMember(BasicUser basicUser)
        {
            ThrowIfNotCreatedOrDeleted();

            if (basicUser == null)
                throw new ArgumentNullException("basicUser");
            if (string.IsNullOrEmpty(basicUser.Sid))
                throw new ObjectNotCreatedException();

            RemoveMember(basicUser.DomainAccountName);
        }

        /// <summary>
        /// Remove Member from user group
        /// </summary>
        /// <param name="domainAccountName">domain account of the basic user to remove from the user group</param>
        public void RemoveMember(string domainAccountName)
        {
            ThrowIfNotCreatedOrDeleted();

            if (domainAccountName == null)
                throw new ArgumentNullException("domainAccountName");
            if (string.IsNullOrWhiteSpace(domainAccountName))
                throw new ArgumentException("The parameter cannot be empty", "domainAccountName");

            // Removal uses ReadIdentity rather than ReadIdentityFromSource, so only identities the
            // server already knows are looked up.
            Identity basicUserIdentity = Repositories.ServerCommunication.ReadIdentity(SearchFactor.AccountName, domainAccountName, QueryMembership.None);
            // An account that is not found is skipped without an error, so removing a non-member
            // does nothing.
            if (basicUserIdentity != null)
                Repositories.ServerCommunication.RemoveMemberFromRole(Id.ToString(), basicUserIdentity.Sid);
        }

        /// <summary>
        /// Query all members in this user group
        /// </summary>
        /// <returns>This method returns Identity instance indicating the members in user group, identified with their Sid, name and type</returns>
        public Identity[] EnumMembers()
        {
            ThrowIfNotCreatedOrDeleted();

            return Repositories.ServerCommunication.QueryRoleMembers(InternalId);
        }

        /// <summary>
        /// Query members of user group with advanced query options
        /// </summary>
        /// <param name="queryMembership">0: This user group, 1: Child user group, 2: Both</param>
        /// <returns>This method returns Identity instance indicating the members in user group, identified with their Sid, name and type</returns>
        public Identity[] EnumMembers(QueryMembership queryMembership)
        {
            ThrowIfNotCreatedOrDeleted();
            // The membership scope overload needs version 20.2 or later; the overload with mapped
            // external users needs 22.1.
            ThrowIfCheckVersionFail(ServerVersions.v20_2);

            return Repositories.ServerCommunication.QueryRoleMembersExtended(InternalId, queryMembership);
        }

        /// <summary>
        /// Query members of user group with advanced query options
        /// </summary>
        /// <param name="queryMembership">0: This user group, 1: Child user group, 2: Both</param>
        /// <param name="includeMappedExternalUsers">Include internal basic users mapped from external identity provider users</param>
        /// <returns>This method returns Identity instance indicating the members in user group, identified with their Sid, name and type</returns>
        public Identity[] EnumMembers(QueryMembership queryMembership, bool includeMappedExternalUsers)
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v22_1);

            return Repositories.ServerCommunication.QueryRoleMembersExtended(InternalId, queryMembership, includeMappedExternalUsers);
        }

        /// <summary>
        /// Add a claim to the role
        /// </summary>
        /// <param name="claim"></param>
        public void AddClaim(Claim claim)
        {
            // Claim fields are checked for null in the string overload, after this delegates to
            // it.
            if (claim == null) throw new ArgumentNullException("claim");

            AddClaim(claim.LoginProviderId, claim.Name, claim.Value);
        }

        /// <summary>
        /// Add a claim to the role
        /// </summary>
        /// <param name="loginProviderId"></param>
        /// <param name="claimName"></param>
        /// <param name="claimValue"></param>
        public void AddClaim(string loginProviderId, string claimName, string claimValue)
        {
            // All three claim parts are required; the null checks come before the state and
            // version checks.
            if (loginProviderId == null) throw new ArgumentNullException("loginProviderId");
            if (claimName == null) throw new ArgumentNullException("claimName");
            if (claimValue == null) throw new ArgumentNullException("claimValue");
            ThrowIfNotCreatedOrDeleted();
            // All claim operations require version 21.2 or later.
            ThrowIfCheckVersionFail(ServerVersions.v21_2);

            // The server command reads these exact key names, so they must match the ones used by
            // RemoveRoleClaim and QueryRoleClaims.
            var clientConfigData = new VmoPropertyCollection();
            clientConfigData.Add("Id", InternalId);
            clientConfigData.Add("ClaimProvider", loginProviderId);
            clientConfigData.Add("ClaimName", claimName);
            clientConfigData.Add("ClaimValue", claimValue);

            Repositories.ServerCommunication.Execute("AddRoleClaim", clientConfigData);
        }

        /// <summary>
        /// Remove a claim from the role
        /// </summary>
        /// <param name="loginProviderId"></param>
        /// <param name="claimName"></param>
        /// <param name="claimValue"></param>
        public void RemoveClaim(string loginProviderId, string claimName, string claimValue)
        {
            if (loginProviderId == null) throw new ArgumentNullException("loginProviderId");
            if (claimName == null) throw new ArgumentNullException("claimName");
            if (claimValue == null) throw new ArgumentNullException("claimValue");
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v21_2);

            var clientConfigData = new VmoPropertyCollection();
            clientConfigData.Add("Id", InternalId);
            clientConfigData.Add("ClaimProvider", loginProviderId);
            clientConfigData.Add("ClaimName", claimName);
            clientConfigData.Add("ClaimValue", claimValue);

            Repositories.ServerCommunication.Execute("RemoveRoleClaim", clientConfigData);
        }

        /// <summary>
        /// Remove a claim from the role
        /// </summary>
        /// <param name="claim"></param>
        public void RemoveClaim(Claim claim)
        {
            if (claim == null) throw new ArgumentNullException("claim");

            RemoveClaim(claim.LoginProviderId, claim.Name, claim.Value);
        }

        /// <summary>
        /// Enurate all claims in the role
        /// </summary>
        /// <returns></returns>
        public Claim[] EnumClaims()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v21_2);

            var clientConfigData = new VmoPropertyCollection();
            clientConfigData.Add("Id", InternalId);

            // Each result item carries the same three claim keys that were used when the claim was
            // added.
            var vmoResult = Repositories.ServerCommunication.Execute("QueryRoleClaims", clientConfigData);

            var retval = new List<Claim>();
            foreach (var item in vmoResult)
            {
                retval.Add(
                    new Claim(
                        item.Properties.GetPropertyValue<string>("ClaimProvider"),
                        item.Properties.GetPropertyValue<string>("ClaimName"),
                        item.Properties.GetPropertyValue<string>("ClaimValue")
                        )
                    );
            }

            // When the role has no claims, an empty array is returned, not null.
            return retval.ToArray();
        }

        #endregion

        /// <inheritdoc />
        public override bool IsCustomPropertiesSupported => false;
    }

    /// <summary>
    /// A strongly typed collection for Role instances
    /// </summary>
    public class RoleCollection : VmoObjectGuidBasedCollection<Role>
    {
        /// <summary>
        /// The load delegate returns a base array that is cast to Role[]; the cast throws if the
        /// loader returns another element type.
        /// </summary>
        internal RoleCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base((refreshCachedObjects) => (Role[])loadMethod(refreshCachedObjects), parent, isInitialized)
        { }
    }
}
