using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.WebService.Common.Framework;
using VideoOS.WebService.Common.SecurityService;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common.SecurityService
{
    /// <summary>
    /// Wrapper for Security Service.
    /// Construct using CreateNew() methods.
    /// Methods in this class can cause <see cref="System.ServiceModel.EndpointNotFoundException"/> and others if
    /// the network/sever is not accessible
    /// </summary>
    public class SecurityProxy : WebServiceManagerBase<SecurityServiceClient, ISecurityService>, ISecurityProxy
    {
        /// <summary>
        /// Creates a new SecurityProxy object using the Management Server OAuth endpoint.
        /// Verifies that the Management server is available in the network.
        /// </summary>
        /// <param name="hostName">The server name or IP address of the Management Server</param>
        /// <param name="port">The port number to connect to</param>
        /// <param name="runSecure">Set this to true to use HTTPS instead of HTTP</param>
        /// <param name="tokenCache">Token cache instance to use to store and retrieve tokens.</param>
        /// <returns>A SecurityProxy object</returns>
        /// <exception cref="System.ServiceModel.EndpointNotFoundException"></exception>
        public new static ISecurityProxy CreateNew(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // Declared with "new" because the base already exposes a CreateNew; calling through
            // the base type reaches that one, not this overload.
            return new SecurityProxy(hostName, port, runSecure, tokenCache, exceptionHandler);
        }


        /// <summary>
        /// Only this constructor selects the OAuth endpoint and hands the token cache to the base;
        /// the scheme follows runSecure, so the same port is used as given for either HTTP or
        /// HTTPS.
        /// </summary>
        private SecurityProxy(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(runSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName,
                    port, "ManagementServer/SecurityServiceOAuth.svc").Uri, "http://schemas.videoos/SecurityService/2008/05/Vmo/01", tokenCache, exceptionHandler)
        {
        }

        /// <summary>
        /// Creates a new SecurityProxy object using the Management Server NounceConfigured endpoint.
        /// Verifies that the Management server is available in the network.
        /// </summary>
        /// <param name="hostName">The server name or IP address of the Management Server</param>
        /// <param name="port">The port number to connect to</param>
        /// <returns>A SecurityProxy object</returns>
        /// <exception cref="System.ServiceModel.EndpointNotFoundException"></exception>
        public static ISecurityProxy CreateNew(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // This overload and the one taking userName, password and domain differ only in their
            // parameter lists, so adding or reordering optional parameters can silently change
            // which overload a call binds to.
            return new SecurityProxy(hostName, port, exceptionHandler);
        }

        /// <summary>
        /// Creates a new SecurityProxy object using the Management Server NonceConfigurationWithTestMode endpoint.
        /// Verifies that the Management server is available in the network.
        /// </summary>
        /// <param name="hostName">The server name or IP address of the Management Server</param>
        /// <param name="port">The port number to connect to</param>
        /// <param name="userName">The user name to login with</param>
        /// <param name="password">The password for the user to login</param>
        /// <param name="domain">The domain for the user to login</param>
        /// <returns>A SecurityProxy object</returns>
        /// <exception cref="System.ServiceModel.EndpointNotFoundException"></exception>
        public static ISecurityProxy CreateNew(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new SecurityProxy(hostName, port, userName, password, domain, exceptionHandler);
        }

        /// <summary>
        /// Creates a new SecurityProxy object using the Management Server NonceConfigured endpoint.
        /// Verifies that the Management server is available in the network.
        /// </summary>
        /// <param name="hostName">The server name or IP address of the Management Server</param>
        /// <param name="securePort">The secure port number to connect to</param>
        /// <param name="userName">The user name to login with</param>
        /// <param name="password">The password for the user to login</param>
        /// <returns>A SecurityProxy object</returns>
        /// <exception cref="System.ServiceModel.EndpointNotFoundException"></exception>
        public static ISecurityProxy CreateNew(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // With no domain argument this overload selects the HTTPS constructor; adding a domain
            // switches to the HTTP one, so the transport depends on which arguments are supplied.
            return new SecurityProxy(hostName, securePort, userName, password, exceptionHandler);
        }

        /// <summary>
        /// Always uses plain HTTP against SecurityService.svc and passes no credentials, so
        /// whatever identity the base applies by default is what the server sees.
        /// </summary>
        private SecurityProxy(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttp, hostName,
                    port, "ManagementServer/SecurityService.svc").Uri, "http://schemas.videoos/SecurityService/2008/05/Vmo/01", exceptionHandler)
        {
        }

        /// <summary>
        /// Also plain HTTP; the user name, password and domain go to the base as separate values,
        /// so an empty domain is passed through unchanged rather than dropped.
        /// </summary>
        private SecurityProxy(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttp, hostName,
                    port, "ManagementServer/SecurityService.svc").Uri, "http://schemas.videoos/SecurityService/2008/05/Vmo/01", userName, password, domain, exceptionHandler)
        {
        }

        /// <summary>
        /// The only non-OAuth constructor that forces HTTPS; callers must pass the server's secure
        /// port here, because an HTTP port would fail the TLS handshake.
        /// </summary>
        private SecurityProxy(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttps, hostName,
                    securePort, "ManagementServer/SecurityService.svc").Uri, "http://schemas.videoos/SecurityService/2008/05/Vmo/01", userName, password, exceptionHandler)
        {
        }

        #region Implementation of WebServiceManagerBase<T>
        /// <summary>
        /// Override this method to create a specific class
        /// </summary>
        /// <param name="binding">The binding to use for service client</param>
        /// <param name="remoteAddress">The remote address of the service to connect to</param>
        /// <returns>The correct service client instance</returns>
        protected override SecurityServiceClient CreateClientObject(Binding binding, EndpointAddress remoteAddress)
        {
            // The base calls this each time it needs a fresh client, for example after a failed
            // call has faulted the channel, so it must build a new instance every time and never
            // cache one.
            return new SecurityServiceClient(binding, remoteAddress);
        }

        #endregion

        #region Implementation of ISecurityService

        /// <seealso cref="ISecurityService.QueryRoles"/>
        public RoleInfo[] QueryRoles()
        {
            // Every call goes through CallWithRetry, so a call that fails may reach the server
            // more than once; this matters for the operations that create or change data.
            return CallWithRetry(c => c.QueryRoles());
        }

        /// <seealso cref="ISecurityService.QueryRoleById"/>
        public RoleInfo QueryRoleById(string id)
        {
            return CallWithRetry(c => c.QueryRoleById(id));
        }

        /// <seealso cref="ISecurityService.QueryRoleByName"/>
        public RoleInfo QueryRoleByName(string name)
        {
            return CallWithRetry(c => c.QueryRoleByName(name));
        }

        /// <seealso cref="ISecurityService.QueryRoleMembers"/>
        public Identity[] QueryRoleMembers(string roleId)
        {
            return CallWithRetry(c => c.QueryRoleMembers(roleId));
        }

        /// <seealso cref="ISecurityService.QueryRoleMembersExtended"/>
        public Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership)
        {
            return CallWithRetry(c => c.QueryRoleMembersExtended(roleId, queryMembership));
        }

        /// <seealso cref="ISecurityService.AddMemberToRole"/>
        public Identity AddMemberToRole(string roleId, string memberSid)
        {
            // A retry after a lost reply can send the add a second time for a member that is
            // already in the role, so the outcome then depends on how the server treats that
            // duplicate.
            return CallWithRetry(c => c.AddMemberToRole(roleId, memberSid));
        }

        /// <seealso cref="ISecurityService.RemoveMemberFromRole"/>
        public void RemoveMemberFromRole(string roleId, string memberSid)
        {
            // The lambda body returns nothing, so the void overload of CallWithRetry is used and
            // any value the client call might give is discarded.
            CallWithRetry((c) => { c.RemoveMemberFromRole(roleId, memberSid); return; });
        }

        /// <seealso cref="ISecurityService.CreateRole"/>
        public RoleInfo CreateRole(string name, string description)
        {
            // If the first attempt succeeded but its reply was lost, a retry may try to create a
            // role whose name now exists.
            return CallWithRetry(c => c.CreateRole(name, description));
        }

        /// <seealso cref="ISecurityService.UpdateRole"/>
        public RoleInfo UpdateRole(string id, string name, string description)
        {
            return CallWithRetry(c => c.UpdateRole(id, name, description));
        }

        /// <seealso cref="ISecurityService.CopyRole"/>
        public RoleInfo CopyRole(string sourceRoleId, string name, string description)
        {
            // A retried copy can meet the same duplicate-name situation as CreateRole.
            return CallWithRetry(c => c.CopyRole(sourceRoleId, name, description));
        }

        /// <seealso cref="ISecurityService.DeleteRole"/>
        public void DeleteRole(string roleId)
        {
            CallWithRetry((c) => {c.DeleteRole(roleId);return;});
        }

        /// <seealso cref="ISecurityService.QuerySecurityNamespaces"/>
        public SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId)
        {
            return CallWithRetry(c => c.QuerySecurityNamespaces(namespaceId));
        }

        /// <seealso cref="ISecurityService.QueryPermissions"/>
        public AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity)
        {
            return CallWithRetry(c => c.QueryPermissions(namespaceId, securityToken, identity));
        }

        /// <seealso cref="ISecurityService.AddPermissions"/>
        public void AddPermissions(string namespaceId, string securityToken, AccessControlEntry[] entries)
        {
            CallWithRetry((c) => { c.AddPermissions(namespaceId, securityToken, entries); return;});
        }

        /// <seealso cref="ISecurityService.RemovePermissions"/>
        public void RemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] entries)
        {
            CallWithRetry((c) => { c.RemovePermissions(namespaceId, securityToken, entries); return; });
        }

        /// <seealso cref="ISecurityService.AddRemovePermissions"/>
        public void AddRemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] addEntries,
            AccessControlEntry[] removeEntries)
        {
            // Both lists go in one request, so the additions and removals travel together rather
            // than as two separate calls.
            CallWithRetry((c) => { c.AddRemovePermissions(namespaceId, securityToken, addEntries, removeEntries); return; });
        }

        /// <seealso cref="ISecurityService.ReadIdentities"/>
        public Identity[] ReadIdentity(SearchFactor searchFactor, string factorValue, QueryMembership queryMembership)
        {
            // Wraps the single value in a one-element array and calls the batch operation, so the
            // result is still an array that may hold zero or several identities.
            return CallWithRetry(c => c.ReadIdentities(searchFactor, new string[] { factorValue }, queryMembership));
        }

        /// <seealso cref="ISecurityService.ReadIdentities"/>
        public Identity[] ReadIdentities(SearchFactor searchFactor, string[] factorValues, QueryMembership queryMembership)
        {
            return CallWithRetry(c => c.ReadIdentities(searchFactor, factorValues, queryMembership));
        }

        /// <seealso cref="ISecurityService.ReadIdentityFromSource"/>
        public Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
        {
            return CallWithRetry(c => c.ReadIdentityFromSource(searchFactor, factorValue));
        }

        /// <seealso cref="ISecurityService.RemoveIdentity"/>
        public void RemoveIdentity(string userSid)
        {
            CallWithRetry((c) => { c.RemoveIdentity(userSid); return;});
        }

        /// <seealso cref="ISecurityService.QueryObjectClassActions"/>
        public SecurityAction[] QueryObjectClassActions(string classId)
        {
            return CallWithRetry(c => c.QueryObjectClassActions(classId));
        }

        /// <seealso cref="ISecurityService.RegisterSecurityObject"/>
        public void RegisterObject(string objectId, string classId)
        {
            // The third argument of the service call is always null here; callers have no way to
            // supply it through this method.
            CallWithRetry((c) => { c.RegisterSecurityObject(objectId, classId, null); return;});
        }

        /// <seealso cref="ISecurityService.UnregisterSecurityObject"/>
        public void UnregisterObject(string objectId)
        {
            CallWithRetry((c) => { c.UnregisterSecurityObject(objectId); return;});
        }

        /// <seealso cref="ISecurityService.CheckPermission"/>
        public void CheckPermission(string objectId, string actionId)
        {
            // Nothing is returned, so a denied permission can only show up as an exception from
            // the call.
            CallWithRetry((c) => { c.CheckPermission(objectId, actionId); return;});
        }

        /// <seealso cref="ISecurityService.QueryAccessControlList"/>
        public AccessControlEntry[] QueryAccessControlList(string objectId)
        {
            return CallWithRetry(c => c.QueryAccessControlList(objectId));
        }

        /// <seealso cref="ISecurityService.QueryAccessControlListByIdentity"/>
        public AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
        {
            // Named the same as the single-argument overload above but calls the by-identity
            // operation; the identity comes first and the object id second.
            return CallWithRetry(c => c.QueryAccessControlListByIdentity(identity, objectId));
        }

        /// <seealso cref="ISecurityService.AddAccessControlEntries"/>
        public void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            CallWithRetry((c) => { c.AddAccessControlEntries(objectId, entries); return;	});
        }

        /// <seealso cref="ISecurityService.CreateSecurityNamespace"/>
        public void CreateSecurityNamespace(SecurityNamespaceInfo info, string orderAfterNamespaceId)
        {
            CallWithRetry((c) => { c.CreateSecurityNamespace(info, orderAfterNamespaceId); return;});
        }

        /// <seealso cref="ISecurityService.UpdateSecurityNamespace"/>
        public void UpdateSecurityNamespace(SecurityNamespaceInfo info)
        {
            CallWithRetry((c) => { c.UpdateSecurityNamespace(info); return;	});
        }

        /// <seealso cref="ISecurityService.DeleteSecurityNamespace"/>
        public void DeleteSecurityNamespace(string namespaceId)
        {
            CallWithRetry((c) => { c.DeleteSecurityNamespace(namespaceId); return; });
        }

        /// <seealso cref="ISecurityService.RemoveAccessControlEntries"/>
        public void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            CallWithRetry((c) => { c.RemoveAccessControlEntries(objectId, entries); return;});
        }

        /// <seealso cref="ISecurityService.ReplaceAccessControlEntries"/>
        public void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            CallWithRetry((c) => { c.ReplaceAccessControlEntries(objectId, entries); return; });
        }

        /// <seealso cref="ISecurityService.SetInheritance"/>
        public void SetInheritance(string objectId, string parentObjectId)
        {
            CallWithRetry((c) => { c.SetInheritance(objectId, parentObjectId); return; });
        }

        /// <seealso cref="ISecurityService.IsPermittedByIdentityList"/>
        public bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
        {
            // The returned flags line up with the input list, so entry i answers for
            // identityList[i].
            return CallWithRetry(c => c.IsPermittedByIdentityList(identityList, actionId, objectId));
        }

        /// <seealso cref="ISecurityService.IsPermittedByActionList(string, string[], string)"/>
        public bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
        {
            // Entry i of the result answers for actionIdList[i].
            return CallWithRetry(c => c.IsPermittedByActionList(identity, actionIdList, objectId));
        }

        /// <seealso cref="ISecurityService.IsPermittedByObjectList"/>
        public bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
        {
            // Entry i of the result answers for objectIdList[i].
            return CallWithRetry(c => c.IsPermittedByObjectList(identity, actionId, objectIdList));
        }

        /// <seealso cref="ISecurityService.IsPermittedTimeBasedAction"/>
        public bool IsPermittedTimeBasedAction(string actionId, string objectId)
        {
            return CallWithRetry(c => c.IsPermittedTimeBasedAction(actionId, objectId));
        }

        /// <seealso cref="ISecurityService.QueryAccessControlTimeProfileEntry"/>
        public AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            return CallWithRetry(c => c.QueryAccessControlTimeProfileEntry(identity, actionId, objectId));
        }

        /// <seealso cref="ISecurityService.AddUpdateAccessControlTimeProfileEntry"/>
        public AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId,
            string timeProfileId, bool isDefaultTimeProfile)
        {
            // A single call both adds and updates: it creates the entry when none exists and
            // replaces it otherwise.
            return CallWithRetry(c => c.AddUpdateAccessControlTimeProfileEntry(identity, actionId, objectId, timeProfileId, isDefaultTimeProfile));
        }

        /// <seealso cref="ISecurityService.DeleteAccessControlTimeProfile"/>
        public void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            CallWithRetry((c) => { c.DeleteAccessControlTimeProfile(identity, actionId, objectId); return;});
        }

        /// <seealso cref="ISecurityService.HasPermissionByIdentityList"/>
        public bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId)
        {
            return CallWithRetry(c => c.HasPermissionByIdentityList(namespaceId, identityList, actionId, objectId));
        }

        /// <seealso cref="ISecurityService.HasPermissionByActionList"/>
        public bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId)
        {
            return CallWithRetry(c => c.HasPermissionByActionList(namespaceId, identity, actionList, objectId));
        }

        /// <seealso cref="ISecurityService.HasPermissionByActionListCurrentUser"/>
        public bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId)
        {
            return CallWithRetry(c => c.HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId));
        }

        /// <seealso cref="ISecurityService.HasPermissionByObjectList"/>
        public bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList)
        {
            return CallWithRetry(c => c.HasPermissionByObjectList(namespaceId, identity, actionId, objectList));
        }
        #endregion
    }
}
