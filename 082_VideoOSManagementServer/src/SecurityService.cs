/*
 * Exposes the security web service over WCF. Each operation wraps one call into the role, identity
 * or security manager layers inside Call, which brackets it with EnterWebMethod and LeaveWebMethod
 * and passes any exception through HandleException. The older object-based operations take only a
 * token: they first resolve its namespace through NamespaceOf, or through NamespaceOfClass for a
 * class name, then hand namespace and token to the security manager. The namespace-based
 * operations parse the caller's namespace string as a Guid instead. A new instance serves each
 * call, and Security is fetched afresh on every access, so nothing is kept between operations.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The permission names that the business objects check.
    /// </summary>
    internal static class SecurityApplications
    {
        /// <summary>
        /// Passed as action names to the permission checks; each value is the same text as its
        /// constant's name.
        /// </summary>
        internal const string GENERIC_READ = "GENERIC_READ";
        internal const string GENERIC_WRITE = "GENERIC_WRITE";
        internal const string VIEW_HARDWARE_PASSWORDS = "VIEW_HARDWARE_PASSWORDS";
    }

    /// <summary>
    /// The base of the security web service, with the permission names that the business objects check.
    /// </summary>
    internal abstract class SecurityServiceBase : GeminiWebServiceBase
    {
        /// <summary>
        /// Repeats the two generic names so derived classes can use them without the
        /// SecurityApplications prefix; VIEW_HARDWARE_PASSWORDS is not repeated here.
        /// </summary>
        internal const string GENERIC_READ = SecurityApplications.GENERIC_READ;
        internal const string GENERIC_WRITE = SecurityApplications.GENERIC_WRITE;
    }

    /// <summary>
    /// The security web service: roles and their members over RoleOld/Role, identities over IdentityAccessor and
    /// IdentityCache, object classes, security objects and permissions over the security manager service, which
    /// checks them. The older calls name a security object (its token) without its namespace: the namespace is
    /// the one the token is registered in; an object class is the namespace of that name.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                     InstanceContextMode = InstanceContextMode.PerCall,
                     UseSynchronizationContext = false)]
    internal class SecurityService : SecurityServiceBase, ISecurityService
    {
        /// <summary>
        /// Each access fetches the security manager service from the request context and casts it
        /// to the concrete SecurityManagerService, so another implementation would fail here with
        /// InvalidCastException.
        /// </summary>
        private SecurityManagerService Security => (SecurityManagerService)((IGeminiRequestContext)RequestContext).GetSecurityManagerService();

        public RoleOld[] QueryRoles() => Call("QueryRoles", () => RoleOld.QueryRoles(RequestContext));
        public RoleOld QueryRoleById(string roleId) => Call("QueryRoleById", () => RoleOld.QueryRoleById(RequestContext, roleId));
        public RoleOld QueryRoleByName(string name) => Call("QueryRoleByName", () => RoleOld.QueryRoleByName(RequestContext, name));
        /// <summary>
        /// Same query as QueryRoleMembersExtended, with no membership expansion and no mapped
        /// external users.
        /// </summary>
        public Identity[] QueryRoleMembers(string roleId) => Call("QueryRoleMembers", () => Role.QueryRoleMembersExtended(RequestContext, roleId, QueryMembership.None, false));
        public Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers) =>
            Call("QueryRoleMembersExtended", () => Role.QueryRoleMembersExtended(RequestContext, roleId, queryMembership, includeMappedExternalUsers));
        public RoleOld CreateRole(string name, string description) => Call("CreateRole", () => RoleOld.CreateRole(RequestContext, name, description));
        public RoleOld UpdateRole(string id, string name, string description) => Call("UpdateRole", () => RoleOld.UpdateRole(RequestContext, id, name, description));
        public RoleOld CopyRole(string sourceRoleId, string name, string description) => Call("CopyRole", () => RoleOld.CopyRole(RequestContext, sourceRoleId, name, description));
        public void DeleteRole(string roleId) => Call("DeleteRole", () => RoleOld.DeleteRole(RequestContext, roleId));
        public Identity AddMemberToRole(string roleId, string memberSid) => Call("AddMemberToRole", () => RoleOld.AddMemberToRole(RequestContext, roleId, memberSid));
        public void RemoveMemberFromRole(string roleId, string memberSid) => Call("RemoveMemberFromRole", () => RoleOld.RemoveMemberFromRole(RequestContext, roleId, memberSid));

        /// <summary>
        /// Each factor value is first turned into a SID through GetSidBySearchFactor, one lookup
        /// per value in array order, and the SIDs are then read from the cache in one call. A null
        /// factorValue throws from Select inside Call and so reaches HandleException.
        /// </summary>
        public Identity[] ReadIdentities(SearchFactor factor, string[] factorValue, QueryMembership queryMembership) =>
            Call("ReadIdentities", () => IdentityCache.ReadIdentitiesFromCache(RequestContext, factorValue.Select(v => IdentityAccessor.GetSidBySearchFactor(RequestContext, factor, v)).ToArray(), queryMembership));
        /// <summary>
        /// Resolves the SID the same way, but reads the identity from its source rather than from
        /// the cache.
        /// </summary>
        public Identity ReadIdentityFromSource(SearchFactor factor, string factorValue) =>
            Call("ReadIdentityFromSource", () => IdentityAccessor.ReadIdentityFromSource(RequestContext, IdentityAccessor.GetSidBySearchFactor(RequestContext, factor, factorValue)));
        public void RemoveIdentity(string userSid) => Call("RemoveIdentity", () => Security.RemoveIdentity(RequestContext, userSid));
        public bool IsMember(string identitySid, string groupSid) => Call("IsMember", () => IdentityCache.IsMember(RequestContext, identitySid, groupSid));

        public string[] QueryObjectClasses() => Call("QueryObjectClasses", () => Security.QueryObjectClasses(RequestContext));
        /// <summary>
        /// Reports the name of the namespace the token is registered in, which the older calls
        /// treat as the object class.
        /// </summary>
        public string QueryObjectClass(string objectId) => Call("QueryObjectClass", () => Security.GetSecurityNamespaceFromToken(RequestContext, objectId).NamespaceInfo.Name);
        public SecurityAction[] QueryObjectClassActions(string classId) => Call("QueryObjectClassActions", () => Security.QueryObjectClassActions(RequestContext, classId));
        public void CreateObjectClass(string objectClassId, string[] classActions) => Call("CreateObjectClass", () => Security.CreateObjectClass(RequestContext, objectClassId, classActions));

        /// <summary>
        /// The object-based calls from here to IsPermittedTimeBasedAction resolve the namespace
        /// from the token before calling the manager, which costs one extra lookup per call.
        /// </summary>
        public AccessControlEntry[] QueryAccessControlList(string objectId) => Call("QueryAccessControlList", () => Security.QueryPermissions(RequestContext, NamespaceOf(objectId), objectId));
        public AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId) =>
            Call("QueryAccessControlListByIdentity", () => Security.QueryPermissions(RequestContext, NamespaceOf(objectId), objectId, identity));
        /// <summary>
        /// The object is not registered yet, so its namespace cannot come from its token; it comes
        /// from the class name through NamespaceOfClass instead.
        /// </summary>
        public void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId) =>
            Call("RegisterSecurityObject", () => Security.RegisterSecurityObject(RequestContext, NamespaceOfClass(objectClassId), objectId, parentObjectId));
        public void UnregisterSecurityObject(string objectId) => Call("UnregisterSecurityObject", () => Security.UnregisterSecurityObject(RequestContext, NamespaceOf(objectId), objectId));
        /// <summary>
        /// objectId fills both token arguments of AddPermissions; the remove, replace and
        /// time-profile edits below pass it the same way.
        /// </summary>
        public void AddAccessControlEntries(string objectId, AccessControlEntry[] entries) =>
            Call("AddAccessControlEntries", () => Security.AddPermissions(RequestContext, NamespaceOf(objectId), objectId, objectId, entries));
        public void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries) =>
            Call("RemoveAccessControlEntries", () => Security.RemovePermissions(RequestContext, NamespaceOf(objectId), objectId, objectId, entries));
        public void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries) =>
            Call("ReplaceAccessControlEntries", () => Security.ReplacePermissions(RequestContext, NamespaceOf(objectId), objectId, objectId, entries));
        public AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId) =>
            Call("QueryAccessControlTimeProfileEntry", () => Security.QueryAccessControlTimeProfile(RequestContext, NamespaceOf(objectId), objectId, identity, actionId));
        public AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile) =>
            Call("AddUpdateAccessControlTimeProfileEntry", () => Security.AddUpdateAccessControlTimeProfileEntry(RequestContext, NamespaceOf(objectId), objectId, objectId, identity, actionId, timeProfileId, isDefaultTimeProfile));
        public void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId) =>
            Call("DeleteAccessControlTimeProfile", () => Security.DeleteAccessControlTimeProfileEntry(RequestContext, NamespaceOf(objectId), objectId, objectId, identity, actionId));
        public void SetInheritance(string objectId, string parentObjectId) => Call("SetInheritance", () => Security.SetInheritance(RequestContext, NamespaceOf(objectId), objectId, parentObjectId));
        public void CheckPermission(string objectId, string actionId) => Call("CheckPermission", () => Security.CheckPermission(RequestContext, NamespaceOf(objectId), actionId, objectId));
        /// <summary>
        /// One HasPermission call per identity, with results in input order, so identities [a, b]
        /// give [result for a, result for b]. NamespaceOf sits inside the lambda, so it runs again
        /// for each element.
        /// </summary>
        public bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId) =>
            Call("IsPermittedByIdentityList", () => identityList.Select(i => Security.HasPermission(RequestContext, NamespaceOf(objectId), i, actionId, objectId)).ToArray());
        public bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId) =>
            Call("IsPermittedByActionList", () => actionIdList.Select(a => Security.HasPermission(RequestContext, NamespaceOf(objectId), identity, a, objectId)).ToArray());
        /// <summary>
        /// Unlike the two calls above, each object resolves its own namespace, so one list may mix
        /// objects from different namespaces.
        /// </summary>
        public bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList) =>
            Call("IsPermittedByObjectList", () => objectIdList.Select(o => Security.HasPermission(RequestContext, NamespaceOf(o), identity, actionId, o)).ToArray());
        public bool IsPermittedTimeBasedAction(string actionId, string objectId) =>
            Call("IsPermittedTimeBasedAction", () => Security.TimeBasedSecurityIsPermitted(RequestContext, NamespaceOf(objectId), objectId, actionId));

        /// <summary>
        /// The namespace-based calls parse the namespace string with new Guid, which throws
        /// FormatException for malformed text and ArgumentNullException for null; both go through
        /// HandleException.
        /// </summary>
        public void RegisterObject(string namespaceId, string objectId, string parentObjectId) =>
            Call("RegisterObject", () => Security.RegisterSecurityObject(RequestContext, new Guid(namespaceId), objectId, parentObjectId));
        public void UnregisterObject(string namespaceId, string objectId) => Call("UnregisterObject", () => Security.UnregisterSecurityObject(RequestContext, new Guid(namespaceId), objectId));
        /// <summary>
        /// A null or empty namespaceId returns every namespace. Otherwise only namespaces whose
        /// NamespaceId equals it, ignoring case, are returned, so an unknown id gives an empty
        /// array rather than an error.
        /// </summary>
        public SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId) =>
            Call("QuerySecurityNamespaces", () => Security.GetSecurityNamespaces(RequestContext).Select(n => n.NamespaceInfo)
                .Where(n => string.IsNullOrEmpty(namespaceId) || string.Equals(n.NamespaceId, namespaceId, StringComparison.OrdinalIgnoreCase)).ToArray());
        public void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId) =>
            Call("CreateSecurityNamespace", () => Security.CreateSecurityNamespace(RequestContext, description, orderAfterNamespaceId));
        public void UpdateSecurityNamespace(SecurityNamespaceInfo description) => Call("UpdateSecurityNamespace", () => Security.UpdateSecurityNamespace(RequestContext, description));
        public void DeleteSecurityNamespace(string namespaceId) => Call("DeleteSecurityNamespace", () => Security.DeleteSecurityNamespace(RequestContext, new Guid(namespaceId)));

        // The security groups (SecurityGroup) have no component operation that stores them.
        public void CreateSecurityGroup(string namespaceId, string path, string name) => Call("CreateSecurityGroup", NotSupported);
        public void RenameSecurityGroup(string namespaceId, string path, string newName) => Call("RenameSecurityGroup", NotSupported);
        public void DeleteSecurityGroup(string namespaceId, string path, string moveItemsToPath) => Call("DeleteSecurityGroup", NotSupported);
        public void MoveSecurityGroup(string namespaceId, string sourcePath, string targetPath) => Call("MoveSecurityGroup", NotSupported);
        public void MoveItems(string namespaceId, string[] sourcePath, string[] targetPath) => Call("MoveItems", NotSupported);

        public AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity) =>
            Call("QueryPermissions", () => Security.QueryPermissions(RequestContext, new Guid(namespaceId), securityToken, identity));
        public void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries) =>
            Call("AddPermissions", () => Security.AddPermissions(RequestContext, new Guid(namespaceId), objectId, objectId, entries));
        public void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries) =>
            Call("RemovePermissions", () => Security.RemovePermissions(RequestContext, new Guid(namespaceId), objectId, objectId, entries));
        public void AddRemovePermissions(string namespaceId, string objectId, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries) =>
            Call("AddRemovePermissions", () => Security.AddRemovePermissions(RequestContext, new Guid(namespaceId), objectId, objectId, addEntries, removeEntries));
        public bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId) =>
            Call("HasPermissionByIdentityList", () => identityList.Select(i => Security.HasPermission(RequestContext, new Guid(namespaceId), i, actionId, objectId)).ToArray());
        public bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId) =>
            Call("HasPermissionByActionList", () => actionList.Select(a => Security.HasPermission(RequestContext, new Guid(namespaceId), identity, a, objectId)).ToArray());
        /// <summary>
        /// Uses the HasPermission overload that takes no identity, unlike HasPermissionByActionList
        /// above.
        /// </summary>
        public bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId) =>
            Call("HasPermissionByActionListCurrentUser", () => actionList.Select(a => Security.HasPermission(RequestContext, new Guid(namespaceId), a, objectId)).ToArray());
        public bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList) =>
            Call("HasPermissionByObjectList", () => objectList.Select(o => Security.HasPermission(RequestContext, new Guid(namespaceId), identity, actionId, o)).ToArray());

        /// <summary>
        /// Maps a token to the Guid of the namespace it is registered in; every object-based
        /// operation goes through it.
        /// </summary>
        private Guid NamespaceOf(string securityToken)
        {
            return Security.GetSecurityNamespaceFromToken(RequestContext, securityToken).NamespaceInfo.NamespaceGuid;
        }

        private Guid NamespaceOfClass(string objectClassId)
        {
            // Matches the class name against namespace names ignoring case and takes the first
            // match.
            var objectClass = Security.GetSecurityNamespaces(RequestContext).FirstOrDefault(n => string.Equals(n.NamespaceInfo.Name, objectClassId, StringComparison.OrdinalIgnoreCase));
            if (objectClass == null)
                throw new ArgumentException("Unknown object class", nameof(objectClassId));
            return objectClass.NamespaceInfo.NamespaceGuid;
        }

        /// <summary>
        /// Passed as the Action to Call, so the NotSupportedException still goes through
        /// EnterWebMethod, HandleException and LeaveWebMethod.
        /// </summary>
        private static void NotSupported()
        {
            throw new NotSupportedException();
        }

        private void Call(string methodName, Action call)
        {
            // Adapts a void operation to the generic overload by returning a dummy true, so both
            // share one enter, handle and leave path.
            Call(methodName, () => { call(); return true; });
        }

        private TResult Call<TResult>(string methodName, Func<TResult> call)
        {
            try
            {
                // Entering inside the try means LeaveWebMethod still runs even when EnterWebMethod
                // itself throws.
                EnterWebMethod(new MethodInformation(methodName));
                return call();
            }
            catch (Exception e)
            {
                // HandleException returns the exception to throw rather than throwing it, and
                // throwing its result here keeps this path from ending without a value.
                throw HandleException(e);
            }
            finally
            {
                // Runs after success or failure alike, pairing every EnterWebMethod attempt.
                LeaveWebMethod();
            }
        }
    }
}
