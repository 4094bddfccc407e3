/*
 * Declares a client-side proxy surface for a security service. It covers roles and their members,
 * per-object access control entries, namespace and token permissions, batch permission checks,
 * identity lookup and time-based access entries. Unlike the data collector contracts, it carries
 * no WCF attributes. Through its base interfaces every implementation exposes a settable Timeout
 * and should be disposed by whoever creates it.
 */
using System;
using VideoOS.WebService.Common.Framework;

namespace VideoOS.WebService.Common.SecurityService
{
    /// <summary>
    /// Exposes to the consumer complete set of methods provided by the service
    /// </summary>
    public interface ISecurityProxy : ITimeoutSettings, IDisposable
    {
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);
        Identity AddMemberToRole(string roleId, string memberSid);
        /// <summary>
        /// Adding and removing are offered separately here and in RemovePermissions, and together
        /// in AddRemovePermissions, which takes both entry lists in one call.
        /// </summary>
        void AddPermissions(string namespaceId, string securityToken, AccessControlEntry[] entries);
        void AddRemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries);
        void CheckPermission(string objectId, string actionId);
        RoleInfo CopyRole(string sourceRoleId, string name, string description);
        RoleInfo CreateRole(string name, string description);
        void CreateSecurityNamespace(SecurityNamespaceInfo info, string orderAfterNamespaceId);
        /// <summary>
        /// Create-or-update, query and delete of a time-based entry all take the same identity,
        /// action and object triple; the time profile id and default flag are supplied only on
        /// create or update.
        /// </summary>
        AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, bool isDefaultTimeProfile);
        void DeleteRole(string roleId);
        void DeleteSecurityNamespace(string namespaceId);
        void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId);
        /// <summary>
        /// The HasPermission variants all take a namespaceId, while the IsPermitted variants below
        /// do not; in each, exactly one argument is a string array and the result is a bool array.
        /// </summary>
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);
        bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId);
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);
        bool IsPermittedTimeBasedAction(string actionId, string objectId);
        /// <summary>
        /// Both overloads take only strings, so the compiler picks between them by argument count
        /// alone; passing an identity selects the second.
        /// </summary>
        AccessControlEntry[] QueryAccessControlList(string objectId);
        AccessControlEntry[] QueryAccessControlList(string identity, string objectId);
        SecurityAction[] QueryObjectClassActions(string classId);
        AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity);
        RoleInfo QueryRoleById(string id);
        RoleInfo QueryRoleByName(string name);
        Identity[] QueryRoleMembers(string roleId);
        Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership);
        RoleInfo[] QueryRoles();
        SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId);
        AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId);
        /// <summary>
        /// ReadIdentities takes an array of factor values and ReadIdentity takes one value, yet
        /// both return Identity arrays; only ReadIdentityFromSource returns a single Identity.
        /// </summary>
        Identity[] ReadIdentities(SearchFactor searchFactor, string[] factorValues, QueryMembership queryMembership);
        Identity[] ReadIdentity(SearchFactor searchFactor, string factorValue, QueryMembership queryMembership);
        Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue);
        void RemoveIdentity(string sid);
        void RegisterObject(string objectId, string classId);
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);
        void RemoveMemberFromRole(string roleId, string memberSid);
        void RemovePermissions(string namespaceId, string securityToken, AccessControlEntry[] entries);
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);
        void SetInheritance(string objectId, string parentObjectId);
        void UnregisterObject(string objectId);
        RoleInfo UpdateRole(string id, string name, string description);
        void UpdateSecurityNamespace(SecurityNamespaceInfo info);
    }
}
