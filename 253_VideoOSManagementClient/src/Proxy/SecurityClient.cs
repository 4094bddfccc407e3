using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Wraps the security service proxy. Every call goes through CallWithRetry, and any failure
    /// other than OutOfMemoryException is rethrown as whatever HandleException returns.
    /// </summary>
    public sealed class SecurityClient : ProxyClientServiceBase<SecurityServiceClient>
    {
        /// <summary>
        /// Gets the name of the remote service.
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "SecurityService.svc";
            }
        }

        /// <summary>
        /// Gets the service address. This is the url of the service
        /// without the service name part.
        /// </summary>
        public override Uri ServiceAddress
        {
            get
            {
                return new Uri("urn:videoos:management:server:securityservice");
            }
        }

        /// <summary>
        /// Gets the communication object.
        /// </summary>
        public override ICommunicationObject CommunicationObject
        {
            get
            {
                // Before Initialize has run there is no proxy, so this returns null rather than
                // throwing.
                return ServiceClient == null ? null : ServiceClient.ChannelFactory;
            }
        }

        /// <summary>
        /// Instances of the client are only constructed internally.
        /// </summary>
        internal SecurityClient(ConnectionSettings connectionSettings) : base(connectionSettings)
        {
        }

        /// <summary>
        /// Closes and resets the proxy.
        /// </summary>
        public override void Initialize()
        {
            // A proxy left from an earlier Initialize is shut down first, so repeated calls
            // replace the channel instead of leaking it.
            if (ServiceClient != null)
            {
                // Try to close the channel, but if an error occur abort the channel instead
                try
                {
                    // Close can throw when the channel is already faulted. Abort always tears the
                    // channel down, so the catch below still releases it.
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException should not be handled
                    throw;
                }
                catch
                {
                    ServiceClient.Abort();
                }

            }

            // Binding and address are rebuilt on every call, so changed connection settings take
            // effect after the next Initialize.
            ServiceClient = new SecurityServiceClient(GetBinding(), GetEndpointAddress());
            // Endpoint and credentials are configured before IsInitialized is set, so the client
            // is never marked ready with a half-configured proxy.
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);

            IsInitialized = true;
        }

        #region Security Service Members

        /// <summary>
        /// Returns the first identity object matching the search factor, or null.
        /// </summary>
        /// <param name="searchFactor">Defines what search factor to be used.</param>
        /// <param name="factoryValue">The value to search for.</param>
        /// <param name="queryMembership">Defines what group or user objects to be searched after</param>
        public Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership)
        {
            Identity[] identities;
            try
            {
                // The single value goes out as a one-element array through the same service call
                // that ReadIdentities uses.
                identities = CallWithRetry<Identity[]>(delegate
                {
                    return ServiceClient.ReadIdentities(searchFactor, new string[] { factoryValue }, queryMembership);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            // A null or empty result gives null. With several matches only the first is returned.
            if (identities != null && identities.Length > 0)
                return identities[0];
            return null;
        }

        /// <summary>
        /// Returns certain identity objects.
        /// </summary>
        /// <param name="searchFactor">Defines what search factor to be used.</param>
        /// <param name="factoryValues">The values to search for.</param>
        /// <param name="queryMembership">Defines what group or user objects to be searched after</param>
        public Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership)
        {
            Identity[] identities;
            try
            {
                identities = CallWithRetry<Identity[]>(delegate
                {
                    return ServiceClient.ReadIdentities(searchFactor, factoryValues, queryMembership);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            // The service result is passed back as is, including null.
            return identities;
        }

        /// <summary>
        /// Returns certain identity object.
        /// </summary>
        /// <param name="searchFactor">Defines what search factor to be used.</param>
        /// <param name="factorValue">The value to search for.</param>
        public Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
        {
            Identity identity = null;
            try
            {
                identity = CallWithRetry<Identity>(delegate
                {
                    // This calls a different service operation from ReadIdentities.
                    return ServiceClient.ReadIdentityFromSource(searchFactor, factorValue);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return identity;
        }

        /// <summary>
        /// Gets a list of all the available roles.
        /// </summary>
        internal RoleInfo[] QueryRoles()
        {
            RoleInfo[] roles;
            try
            {
                roles = CallWithRetry<RoleInfo[]>(delegate
                {
                    return ServiceClient.QueryRoles();
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return roles;
        }

        /// <summary>
        /// Gets role by Id.
        /// </summary>
        internal RoleInfo QueryRoleById(string id)
        {
            RoleInfo role;
            try
            {
                role = CallWithRetry<RoleInfo>(delegate
                {
                    return ServiceClient.QueryRoleById(id);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return role;
        }

        /// <summary>
        /// Gets role by name.
        /// </summary>
        internal RoleInfo QueryRoleByName(string name)
        {
            RoleInfo role;
            try
            {
                role = CallWithRetry<RoleInfo>(delegate
                {
                    return ServiceClient.QueryRoleByName(name);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return role;
        }

        /// <summary>
        /// Gets all registered role members.
        /// </summary>
        internal Identity[] QueryRoleMembers(string roleId)
        {
            Identity[] members;
            try
            {
                members = CallWithRetry<Identity[]>(delegate
                {
                    return ServiceClient.QueryRoleMembers(roleId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return members;
        }

        /// <summary>
        /// Creates a new role.
        /// </summary>
        internal RoleInfo CreateRole(RoleInfo roleInfo)
        {
            RoleInfo role = null;
            try
            {
                role = CallWithRetry<RoleInfo>(delegate
                {
                    // Only Name and Description are sent. The returned RoleInfo carries what the
                    // server assigned, such as the Id.
                    return ServiceClient.CreateRole(roleInfo.Name, roleInfo.Description);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return role;
        }

        /// <summary>
        /// Updates an existing role.
        /// </summary>
        internal RoleInfo UpdateRole(RoleInfo roleInfo)
        {
            RoleInfo role = null;
            try
            {
                role = CallWithRetry<RoleInfo>(delegate
                {
                    // The Id picks which role is changed. Name and Description are the new values.
                    return ServiceClient.UpdateRole(roleInfo.Id, roleInfo.Name, roleInfo.Description);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return role;
        }

        /// <summary>
        /// Deletes a role.
        /// </summary>
        internal void DeleteRole(string roleId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    // Retries run inside CallWithRetry, so a delete whose reply is lost may be
                    // sent again.
                    ServiceClient.DeleteRole(roleId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Copies a role.
        /// </summary>
        public RoleInfo CopyRole(string sourceRoleId, RoleInfo roleInfo)
        {
            RoleInfo role = null;
            try
            {
                role = CallWithRetry<RoleInfo>(delegate
                {
                    // The copy gets the new name and description from roleInfo. Any Id in roleInfo
                    // is not sent.
                    return ServiceClient.CopyRole(sourceRoleId, roleInfo.Name, roleInfo.Description);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return role;
        }

        /// <summary>
        /// Adds a member to a role.
        /// </summary>
        public Identity AddMemberToRole(string roleId, string memberSid)
        {
            Identity member = null;
            try
            {
                member = CallWithRetry<Identity>(delegate
                {
                    return ServiceClient.AddMemberToRole(roleId, memberSid);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return member;
        }

        /// <summary>
        /// Removes a member from a role.
        /// </summary>
        internal void RemoveMemberFromRole(string roleId, string memberSid)
        {
            try
            {
                CallWithRetry(delegate
                {
                    ServiceClient.RemoveMemberFromRole(roleId, memberSid);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Query actions that are possible for a certain object class.
        /// </summary>
        internal SecurityAction[] QueryObjectClassActions(string classId)
        {
            SecurityAction[] actions;
            try
            {
                actions = CallWithRetry<SecurityAction[]>(delegate
                {
                    return ServiceClient.QueryObjectClassActions(classId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return actions;
        }

        /// <summary>
        /// Registers a new security object with its class on the management server.
        /// </summary>
        public void RegisterObject(string objectId, string classId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    // The third argument of the service call is always passed as null here.
                    ServiceClient.RegisterSecurityObject(objectId, classId, null);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Unregisters a security object from the management server.
        /// </summary>
        public void UnregisterObject(string objectId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    ServiceClient.UnregisterSecurityObject(objectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Checks a permission on the management server.
        /// </summary>
        internal void CheckPermission(string objectId, string actionId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    // Returns nothing. A denied permission can only come back as an exception,
                    // which is rethrown through HandleException.
                    ServiceClient.CheckPermission(objectId, actionId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Query Access Control List for a security object.
        /// </summary>
        internal AccessControlEntry[] QueryAccessControlList(string objectId)
        {
            AccessControlEntry[] entries;
            try
            {
                entries = CallWithRetry<AccessControlEntry[]>(delegate
                {
                    return ServiceClient.QueryAccessControlList(objectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return entries;
        }

        /// <summary>
        /// Get access control list for a specific identity and object id.
        /// </summary>
        internal AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
        {
            AccessControlEntry[] entries;
            try
            {
                entries = CallWithRetry<AccessControlEntry[]>(delegate
                {
                    // The service operation takes the identity first and the object second.
                    return ServiceClient.QueryAccessControlListByIdentity(identity, objectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return entries;
        }

        /// <summary>
        /// Adds new access rights to target security object.
        /// </summary>
        /// <param name="objectId">The security object.</param>
        /// <param name="entries">The access control entries to add.</param>
        internal void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            try
            {
                CallWithRetry(delegate
                {
                    ServiceClient.AddAccessControlEntries(objectId, entries);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Removes access rights from a security object.
        /// </summary>
        /// <param name="objectId">The security object.</param>
        /// <param name="entries">The access control entries to remove.</param>
        internal void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            try
            {
                CallWithRetry(delegate
                {
                    ServiceClient.RemoveAccessControlEntries(objectId, entries);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Replaces access rights of a security object.
        /// </summary>
        /// <param name="objectId">The security object.</param>
        /// <param name="entries">The access control entries to set.</param>
        internal void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            try
            {
                CallWithRetry(delegate
                {
                    // Unlike Add and Remove, this sends the full set of entries to use for the
                    // object.
                    ServiceClient.ReplaceAccessControlEntries(objectId, entries);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Sets inheritance for access rights of a security object.
        /// </summary>
        /// <param name="objectId">The security object.</param>
        /// <param name="parentObjectId">The object to inherit from.</param>
        internal void SetInheritance(string objectId, string parentObjectId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    ServiceClient.SetInheritance(objectId, parentObjectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Checks if a list of Identities has permission to perform an operation.
        /// </summary>
        /// <returns>array of booleans true or false</returns>
        internal bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
        {
            bool[] states;
            try
            {
                states = CallWithRetry<bool[]>(delegate
                {
                    // The result array is returned as the service sends it, one flag per identity
                    // as the method summary states.
                    return ServiceClient.IsPermittedByIdentityList(identityList, actionId, objectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return states;

        }

        /// <summary>
        /// Evaluate a list of actions for an identity.
        /// </summary>
        /// <returns>array of booleans true or false</returns>
        internal bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
        {
            bool[] states;
            try
            {
                states = CallWithRetry<bool[]>(delegate
                {
                    return ServiceClient.IsPermittedByActionList(identity, actionIdList, objectId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return states;
        }

        /// <summary>
        /// Evaluate a list of objects for an identity.
        /// </summary>
        /// <returns>array of booleans true or false</returns>
        internal bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
        {
            bool[] states;
            try
            {
                states = CallWithRetry<bool[]>(delegate
                {
                    return ServiceClient.IsPermittedByObjectList(identity, actionId, objectIdList);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return states;
        }

        /// <summary>
        /// Query time based Access control entry.
        /// </summary>
        internal AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            AccessControlTimeProfileEntry entry = null;
            try
            {
                entry = CallWithRetry<AccessControlTimeProfileEntry>(delegate
                {
                    // The parameter order differs from this method's signature: the object id goes
                    // first, then identity, then action.
                    return ServiceClient.QueryAccessControlTimeProfileEntry(objectId, identity, actionId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return entry;
        }

        /// <summary>
        /// Creates or update a time base access entry.
        /// </summary>
        internal AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, bool isDefaultTimeProfile)
        {
            AccessControlTimeProfileEntry entry = null;
            try
            {
                entry = CallWithRetry<AccessControlTimeProfileEntry>(delegate
                {
                    // The object id goes first here too. A single call both creates and updates
                    // the entry.
                    return ServiceClient.AddUpdateAccessControlTimeProfileEntry(objectId, identity, actionId, timeProfileId, isDefaultTimeProfile);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return entry;
        }


        /// <summary>
        /// Deletes a time based access list entry
        /// </summary>
        internal void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            try
            {
                CallWithRetry(delegate
                {
                    // The object id goes first here as well.
                    ServiceClient.DeleteAccessControlTimeProfile(objectId, identity, actionId);
                });
            }
            // Should not hide OutOfMemoryException.
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }

        }


        #endregion


    }
}
