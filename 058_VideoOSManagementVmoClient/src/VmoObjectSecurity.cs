using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Abstract base class for Management Client hierachy.
    /// </summary>
    /// <remarks>This class must be inherited from to create object types that make use of the Management Client hierachy. Provides security methods to set role objects as owners of the actual object.</remarks>
    public abstract class VmoObjectSecurity
    {
        readonly IVmoRepositories _repositories;

        private string _internalId;

        internal VmoObjectSecurity(IVmoRepositories repositories, string internalId)
        {
            _repositories = repositories;
            _internalId = internalId;
        }

        internal virtual string InternalId
        {
            get
            {
                return _internalId;
            }
            set
            {
                _internalId = value;
            }
        }

        /// <summary>
        /// Gets the repositories.
        /// </summary>
        internal IVmoRepositories Repositories
        {
            get
            {
                return _repositories;
            }
        }

        #region ISecurity members

        /// <summary>
        /// Convert from action identifier to permission set. 
        /// </summary>
        /// <param name="actionId">Action identifier.</param>
        /// <returns>Permission set.</returns>
        protected virtual PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // Derived classes that list permissions must override this; the base throws for any
            // action id.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Allows a specific set of permissions to the user or role specified
        /// </summary>
        /// <param name="permissions">Permissions that are granted to the rule owners.</param>
        /// <param name="identities">The sids of the users.</param>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        protected void Allow(PermissionSetBase permissions, params String[] identities)
        {
            if (permissions == null)
                throw new ArgumentNullException(nameof(permissions));
            if (identities == null)
                throw new ArgumentNullException(nameof(identities));

            List<AccessControlEntry> aceList = new List<AccessControlEntry>();

            // Every identity is resolved before anything is sent, so one unknown sid throws and no
            // entry is added.
            foreach (string sid in identities)
            {
                // search for a user or group, but not a group member.
                var identity = _repositories.ServerCommunication.ReadIdentity(SearchFactor.Sid, sid, QueryMembership.Direct);
                if (identity == null)
                {
                    // Falls back to the identity source when the sid is not yet known to the
                    // server.
                    identity = _repositories.ServerCommunication.ReadIdentityFromSource(SearchFactor.Sid, sid);
                }

                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                // The resolved sid is used, not the one passed in; false marks the entries as
                // allow.
                var acl = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, false);
                aceList.AddRange(acl);
            }

            this.Repositories.ServerCommunication.AddAccessControlEntries(this.InternalId, aceList.ToArray());
        }

        /// <summary>
        /// Gives denied permission to a set of permissions to a user or role
        /// </summary>
        /// <param name="permissions">Permissions, which are denied to the rule owner.</param>
        /// <param name="identities">Sids of users.</param>
        /// <remarks>The PermissionSets that are valid for Object`UserDefined' are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        protected void Deny(PermissionSetBase permissions, params String[] identities)
        {
            if (permissions == null)
                throw new ArgumentNullException(nameof(permissions));
            if (identities == null)
                throw new ArgumentNullException(nameof(identities));

            List<AccessControlEntry> aceList = new List<AccessControlEntry>();

            foreach (string sid in identities)
            {
                // search for a user or group, but not a group member.
                var identity = _repositories.ServerCommunication.ReadIdentity(SearchFactor.Sid, sid, QueryMembership.Direct);
                if (identity == null)
                {
                    identity = _repositories.ServerCommunication.ReadIdentityFromSource(SearchFactor.Sid, sid);
                }

                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                // true marks the entries as deny.
                var acl = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, true);
                aceList.AddRange(acl);
            }

            this.Repositories.ServerCommunication.AddAccessControlEntries(this.InternalId, aceList.ToArray());
        }

        /// <summary>
        /// Removes permissions that had been previously given to a user or role.
        /// </summary>
        /// <param name="permissions">Permissions to remove from giving users access.</param>
        /// /// <param name="identities">Sids of user.</param>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        protected void Revoke(PermissionSetBase permissions, params String[] identities)
        {
            if (permissions == null)
                throw new ArgumentNullException(nameof(permissions));
            if (identities == null)
                throw new ArgumentNullException(nameof(identities));

            List<AccessControlEntry> aceList = new List<AccessControlEntry>();

            // Unlike Allow and Deny there is no fallback to the identity source, so only
            // identities already known to the server can be revoked.
            foreach (string sid in identities)
            {
                // search for a user or group, but not a group member.
                var identity = _repositories.ServerCommunication.ReadIdentity(SearchFactor.Sid, sid, QueryMembership.Direct);

                if (identity == null)
                {
                    throw new IdentityNotFoundException();
                }

                // Entries are built as allow, so only allow entries match for removal.
                var acl = permissions.CreateAccessControlEntries(new string[] { identity.Sid }, false);
                aceList.AddRange(acl);
            }

            this.Repositories.ServerCommunication.RemoveAccessControlEntries(this.InternalId, aceList.ToArray());
        }

        /// <summary>
        /// Returns permissions as set up in the Access Control List for this object.  
        /// </summary>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        /// <typeparam name="T">Type of PermissionInfo used to return this information.</typeparam>
        /// <returns>PermissionInfo with information about users and their access rights.</returns>
        protected T[] EnumPermissions<T>() where T : PermissionInfo, new()
        {
            // Lists every entry of the object's ACL, without filtering by permission.
            var acl = ((ISecurity)this.Repositories.ServerCommunication).QueryAccessControlList(this.InternalId);

            List<T> pi = new List<T>();

            foreach (var ace in acl)
            {
                PermissionSetBase permission = PermissionSetFromActionId(ace.ActionId);

                // create instance of T
                var info = new T();
                info.SetPermissionInfo(ace, permission);
                pi.Add(info);
            }

            return pi.ToArray();
        }

        /// <summary>
        /// Returns permissions as set up in the Access Control List for this object, only including the permissions specified. The property "Users" on each returned object will be empty, unless you used the equivalent method EnumPermissions(string[] identities, PermissionSetBase permissions).
        /// </summary>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        /// <typeparam name="T">Type of PermissionInfo used to return this information.</typeparam>
        /// <param name="permissions">Permissions to query for.</param>
        /// <returns>PermissionInfo with information about users and their access rights.</returns>
        protected T[] EnumPermissions<T>(PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            var acl = ((ISecurity)this.Repositories.ServerCommunication).QueryAccessControlList(this.InternalId);
            return CreatePermissionInfoArray<T>(acl, permissions);
        }

        /// <summary>
        /// Returns permissions of specific user as set up in the Access Control List for this object, only including the permissions specified.
        /// </summary>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        /// <typeparam name="T">Type of PermissionInfo used to return this information.</typeparam>
        /// <param name="identity">User to query for.</param>
        /// <param name="permissions">Permissions listed to query for.</param>
        /// <returns>PermissionInfo with information about users and their access rights.</returns>
        protected T[] EnumPermissions<T>(string identity, PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            var ident = _repositories.ServerCommunication.ReadIdentity(SearchFactor.Sid, identity, QueryMembership.Direct);
            // No fallback to the identity source here.
            if (ident == null) throw new IdentityNotFoundException();

            var acl = ((ISecurity)this.Repositories.ServerCommunication).QueryAccessControlList(ident.Sid, this.InternalId);

            return CreatePermissionInfoArray<T>(acl, permissions);

        }

        /// <summary>
        /// Queries the individual effective permissions of a role for this action instance.
        /// </summary>
        /// <remarks>The PermissionSets that are valid for Object are:
        /// 	<list type="bullet">
        /// 		<item>GlobalPermissions</item>
        /// 	</list></remarks>
        /// <typeparam name="T">Type of effective permissions (T extends PermissionSetBase).</typeparam>
        /// <param name="identity">Identity for which to return effective permissions.</param>
        /// <param name="permissions">Permissions to query for effective permissions.</param>
        /// <returns>PermissionInfo with information about users and their access rights.</returns>
        /// <seealso cref="PermissionSetBase"/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        protected T EffectivePermissions<T>(String identity, T permissions) where T : PermissionSetBase, new()
        {
            // Array index i of the server's answer matches actionIds[i]; a shorter answer leaves
            // the remaining actions denied.
            string[] actionIds = permissions.ToArray();
            var ident = _repositories.ServerCommunication.ReadIdentity(SearchFactor.Sid, identity, QueryMembership.Direct);

            if (ident == null)
            {
                ident = _repositories.ServerCommunication.ReadIdentityFromSource(SearchFactor.Sid, identity);
            }


            if (ident == null)
                throw new IdentityNotFoundException();

            bool[] isPermittedByActionList = _repositories.ServerCommunication.IsPermittedByActionList(ident.Sid, actionIds, this.InternalId);
            List<string> actions = new List<string>();
            for (int i = 0; i < isPermittedByActionList.Length; i++)
            {
                if (isPermittedByActionList[i])
                {
                    actions.Add(actionIds[i]);
                }
            }

            // Builds a new set holding only the permitted actions; the argument itself is not
            // changed.
            return (T)permissions.CreateFromActionId(actions.ToArray());
        }

        /// <summary>
        /// Sets the permission inheritance internal.
        /// </summary>
        /// <param name="enableInheritance">if set to <c>true</c> [enable inheritance].</param>
        /// <param name="parentId">The parent id.</param>
        protected void SetPermissionInheritanceInternal(Boolean enableInheritance, String parentId)
        {
            // Disabling is sent as a null parent.
            if (enableInheritance)
                this.Repositories.ServerCommunication.SetInheritance(this.InternalId, parentId);
            else
                this.Repositories.ServerCommunication.SetInheritance(this.InternalId, null);
        }

        /// <summary>
        /// Creates the permission info array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="accessControlEntries">The access control entries.</param>
        /// <param name="permissions">The permissions.</param>
        /// <returns>Returns the array of PermisionInfo.</returns>
        private T[] CreatePermissionInfoArray<T>(AccessControlEntry[] accessControlEntries, PermissionSetBase permissions) where T : PermissionInfo, new()
        {
            if (accessControlEntries == null)
                throw new ArgumentNullException(nameof(accessControlEntries));

            // Entries whose action does not belong to the requested permissions are dropped.
            var accessControlTuples = accessControlEntries.Select(ace => new { ace, permission = PermissionSetFromActionId(ace.ActionId) })
                                                          .Where(a => permissions.HasAnyPermissionSet(a.permission))
                                                          .Select(a => new { a.ace, a.permission });

            var pi = new List<T>();
            // now scan to see if any match what we are looking for
            foreach (var accessControlTuple in accessControlTuples)
            {
                var info = new T();
                info.SetPermissionInfo(accessControlTuple.ace, accessControlTuple.permission);
                pi.Add(info);
            }

            return pi.ToArray();
        }

        #endregion
    }
}
