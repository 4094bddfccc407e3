/*
 * Declares the permission service that request handlers use. Every member takes an
 * IGeminiRequestContext as its first argument. The Check* members return void and the Has* members
 * return bool, so code that must branch on the outcome calls a Has* member. Other members query,
 * add, replace and remove access control entries, manage namespaces and security objects, and work
 * with time profiles. None of them take a sessionId, unlike the matching writes on
 * ISecurityComponent.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Service for checking and managing permissions and security namespaces
    /// </summary>
    internal interface ISecurityManagerService
    {
        void CheckApplicationPermission(IGeminiRequestContext requestContext, string actionId);

        void CheckOverallPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId);

        bool HasApplicationPermission(IGeminiRequestContext requestContext, string userSid, string actionId);

        /// <summary>
        /// This overload has no userSid parameter, so any identity it checks comes from
        /// requestContext.
        /// </summary>
        bool HasApplicationPermission(IGeminiRequestContext requestContext, string actionId);

        void CheckObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId);

        bool HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string userSid, string actionId, string objectId);

        bool HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId);

        /// <summary>
        /// The extra checkAdministrator flag is the only difference from the overload above it.
        /// </summary>
        bool HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId, bool checkAdministrator);

        void CheckTimeBasedPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId);

        /// <summary>
        /// Returns the evaluation time and the time profile ids through out parameters, so both
        /// must be declared by the caller even if only the bool is used.
        /// </summary>
        bool HasApplicationLoginPermission(IGeminiRequestContext requestContext, out DateTime evaluationTime, out string[] timeProfileIds);

        AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken);

        AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string identity);

        /// <summary>
        /// Unlike the two overloads above, this one takes an objectId instead of a security token
        /// and checks several identities in one call.
        /// </summary>
        AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string[] identities);

        bool AddPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries);

        bool ReplacePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries);

        bool RemovePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries);

        /// <summary>
        /// Takes the entries to add and the entries to remove in a single call, instead of separate
        /// AddPermissions and RemovePermissions calls.
        /// </summary>
        bool AddRemovePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries);

        void CreateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description, string orderAfterNamespaceId);

        void UpdateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description);

        void DeleteSecurityNamespace(IGeminiRequestContext requestContext, Guid namespaceId);

        /// <summary>
        /// Returns void, while ISecurityComponent.RegisterObject reports its outcome as a bool.
        /// </summary>
        void RegisterSecurityObject(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string parentObjectId);

        void UnregisterSecurityObject(IGeminiRequestContext requestContext, Guid namespaceId, string objectId);

        bool IsAdministrator(IGeminiRequestContext requestContext);

        void ForceReloadOfAllNamespaces(IGeminiRequestContext requestContext);

        IGeminiSecurityNamespace GetSecurityNamespace(IGeminiRequestContext requestContext, Guid namespaceId);

        IGeminiSecurityNamespace GetSecurityNamespaceFromToken(IGeminiRequestContext requestContext, string securityToken);

        List<AccessControlDeviceTimeProfileEntry> QueryDeviceTimeProfile(IGeminiRequestContext requestContext, string userId, string deviceId);

        /// <summary>
        /// Each ValueTuple pairs an entry with a string, in the same order as the entry and
        /// deviceName arguments of ISecurityComponent.UpdateDeviceTimeProfile.
        /// </summary>
        void UpdateDeviceTimeProfilePermissions(IGeminiRequestContext requestContext, Guid namespaceId, List<ValueTuple<AccessControlDeviceTimeProfileEntry, string>> entries);

        List<Tuple<AccessControlEntry, AccessControlTimeProfile>> QueryAccessEntryAndTimeProfile(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string roleId);

        /// <summary>
        /// Takes only a userSid, in the same way ISecurityComponent.RemoveUser takes a sid.
        /// </summary>
        void RemoveIdentity(IGeminiRequestContext requestContext, string userSid);
    }
}
