/*
 * Declares the lower-level security store. It covers registering objects under a namespace with a
 * parent id, creating and changing namespaces, adding and removing access control entries by
 * namespace and security token, matrix permissions, which have no namespace, and time profile
 * entries keyed by namespace, object, identity and action. The permission and time profile writes
 * take a sessionId, while object registration and namespace changes do not. The bulk queries take
 * their object sets as HashSet<Guid>.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component exposing functions for working with security namespaces, objects and permissions.
    /// </summary>
    internal interface ISecurityComponent : IDisposable
    {
        /// <summary>
        /// RegisterObjectWithName has the same arguments plus an objectName, and both report their
        /// outcome as a bool.
        /// </summary>
        bool RegisterObject(Guid namespaceId, string objectId, string parentObjectId);

        bool RegisterObjectWithName(Guid namespaceId, string objectId, string parentObjectId, string objectName);

        bool UnregisterObject(Guid namespaceId, string objectId);

        ResultCollection QueryPrivateViewGroupTokens();

        string[] QuerySecurityObjects(Guid namespaceId, bool userDefined);

        List<Tuple<string, string>> QuerySecurityObjectMaps(Guid namespaceId);

        /// <summary>
        /// This member and QuerySecurityAces take the namespace id as a string, while most other
        /// members take a Guid, so a caller must format the Guid before calling.
        /// </summary>
        ResultCollection QuerySecurityNamespaces(string namespaceId);

        ResultCollection QuerySecurityAces(string namespaceId, bool getInheritanceInformation);

        List<AccessControlDeviceTimeProfileEntry> QueryDeviceTimeProfile(string roleId, string objectId);

        void UpdateDeviceTimeProfile(AccessControlDeviceTimeProfileEntry entry, string deviceName, Guid sessionId);

        void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId);

        void UpdateSecurityNamespace(SecurityNamespaceInfo description);

        void DeleteSecurityNamespace(Guid namespaceId);

        ResultCollection QueryPermissions(Guid namespaceId, string securityToken);

        /// <summary>
        /// The replace flag is all that separates an add from a replace here, whereas
        /// ISecurityManagerService exposes AddPermissions and ReplacePermissions as separate
        /// members with no flag.
        /// </summary>
        bool AddPermission(Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries, bool replace, Guid sessionId);

        bool RemovePermissions(Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries, Guid sessionId);

        /// <summary>
        /// The matrix variants take no namespaceId, unlike AddPermission and RemovePermissions.
        /// </summary>
        bool AddMatrixPermission(string securityToken, string objectName, AccessControlEntry[] entries, bool replace, Guid sessionId);

        bool RemoveMatrixPermissions(string securityToken, string objectName, AccessControlEntry[] entries, Guid sessionId);

        bool QueryMatrixPermission(string securityToken, string objectName);

        void SetInheritance(Guid namespaceId, string securityToken, string parentObjectId);

        bool HasPermission(Guid namespaceId, string userSid, string actionId, string securityToken, string legacySecurityArea, string legacySecurityAttributeId);

        string GetSecurityNamespaceIdFromToken(string securityToken);

        bool TimeBasedSecurityIsPermitted(Guid namespaceId, string objectId, string actionId, AccessControlEntry[] accessControlEntry);

        /// <summary>
        /// This overload checks one role at an explicit evaluationTime and passes the matching time
        /// profile id back through an out parameter, so callers must declare a variable even when
        /// they only need the bool.
        /// </summary>
        bool TimeBasedSecurityIsPermitted(Guid namespaceId, string objectId, string roleId, string actionId, DateTime evaluationTime, out string timeProfileId);

        AccessControlTimeProfileEntry QueryAccessTimeProfileEntry(Guid namespaceId, string objectId, string identity, string actionId);

        void CreateUpdateAccessTimeProfileEntry(Guid namespaceId, string objectId, string objectName, string identitySid, string actionId, string timeProfileId, bool isDefaultTimeProfile, Guid sessionId);

        void DeleteAccessTimeProfileEntry(Guid namespaceId, string objectId, string objectName, string identitySid, string actionId, Guid sessionId);

        AccessControlTimeProfile QueryAccessTimeProfileEntryIsPermitted(Guid namespaceId, string objectId, string userSid, string actionId);

        void RemoveUser(string sid);

        /// <summary>
        /// Passing a HashSet&lt;Guid&gt; removes duplicate object ids before the call, while
        /// QueryPermissionsForObject checks a single Guid across all roles.
        /// </summary>
        RolePermissionObjectEntry[] QueryRolePermissionsForObjects(Guid namespaceId, string roleId, HashSet<Guid> objectIds);

        RolePermissionObjectEntry[] QueryPermissionsForObject(Guid namespaceId, Guid objectId);

        List<AccessControlDeviceTimeProfileEntry> QueryTimeProfiles(string roleId, HashSet<Guid> objectIds);

        List<AccessControlDeviceTimeProfileEntry> QueryTimeProfilesAllRoles(Guid objectId);

        List<AccessControlTimeProfileObjectEntry> QueryNonDeviceTimeProfiles(Guid namespaceId, string roleId, HashSet<Guid> objectIds);

        List<AccessControlTimeProfileObjectEntry> QueryNonDeviceTimeProfilesAllRoles(Guid namespaceId, Guid objectId);

        List<string> VerifySecurityObjects(Guid namespaceId, HashSet<Guid> objectIds);
    }
}
