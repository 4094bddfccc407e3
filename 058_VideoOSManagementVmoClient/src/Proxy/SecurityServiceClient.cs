/*
 * Passes each operation of ISecurityService unchanged to the WCF channel of ClientBase. The
 * operations cover roles and their members, identities, object classes, access control lists, time
 * profiles, permission checks, namespaces and groups. Nothing is validated, cached or converted
 * here: arguments go out in the order received, and results, faults and communication errors come
 * back as the channel gives them. The endpoint comes from configuration or from the binding and
 * address passed in, and the channel opens on the first call. Once the channel is in the Faulted
 * state, calls on the same instance fail, so the caller must discard it and create a new client.
 */
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// The WCF client of the management server's security service: each operation of
    /// <see cref="ISecurityService"/> goes to the channel as it is.
    /// </summary>
    public partial class SecurityServiceClient : System.ServiceModel.ClientBase<ISecurityService>, ISecurityService
    {
        /// <summary>
        /// Takes the endpoint for ISecurityService from the application configuration; ClientBase
        /// throws InvalidOperationException if there is none, or more than one, for the contract.
        /// </summary>
        public SecurityServiceClient()
        {
        }

        /// <summary>
        /// Uses the given binding and address without reading configuration; any credentials must
        /// be set on ClientCredentials before the first call opens the channel.
        /// </summary>
        public SecurityServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public RoleInfo[] QueryRoles() => base.Channel.QueryRoles();

        public RoleInfo QueryRoleById(string roleId) => base.Channel.QueryRoleById(roleId);

        public RoleInfo QueryRoleByName(string name) => base.Channel.QueryRoleByName(name);

        public VideoOS.Management.Common.Identity[] QueryRoleMembers(string roleId) => base.Channel.QueryRoleMembers(roleId);

        /// <summary>
        /// Sends the same role id as QueryRoleMembers plus queryMembership and
        /// includeMappedExternalUsers; how those two change the returned identities is decided by
        /// the service, not here.
        /// </summary>
        public VideoOS.Management.Common.Identity[] QueryRoleMembersExtended(string roleId, VideoOS.Management.Common.QueryMembership queryMembership, bool includeMappedExternalUsers) => base.Channel.QueryRoleMembersExtended(roleId, queryMembership, includeMappedExternalUsers);

        public RoleInfo CreateRole(string name, string description) => base.Channel.CreateRole(name, description);

        public RoleInfo UpdateRole(string id, string name, string description) => base.Channel.UpdateRole(id, name, description);

        /// <summary>
        /// The source role is named only by id, the copy's name and description come from the
        /// caller, and the created role comes back as the result.
        /// </summary>
        public RoleInfo CopyRole(string sourceRoleId, string name, string description) => base.Channel.CopyRole(sourceRoleId, name, description);

        public void DeleteRole(string roleId) => base.Channel.DeleteRole(roleId);

        public VideoOS.Management.Common.Identity AddMemberToRole(string roleId, string memberSid) => base.Channel.AddMemberToRole(roleId, memberSid);

        public void RemoveMemberFromRole(string roleId, string memberSid) => base.Channel.RemoveMemberFromRole(roleId, memberSid);

        /// <summary>
        /// All factorValue entries go out in one request, so looking up many identities costs one
        /// round trip, where ReadIdentityFromSource takes one per value.
        /// </summary>
        public VideoOS.Management.Common.Identity[] ReadIdentities(VideoOS.Management.Common.SearchFactor factor, string[] factorValue, VideoOS.Management.Common.QueryMembership queryMembership) => base.Channel.ReadIdentities(factor, factorValue, queryMembership);

        public VideoOS.Management.Common.Identity ReadIdentityFromSource(VideoOS.Management.Common.SearchFactor factor, string factorValue) => base.Channel.ReadIdentityFromSource(factor, factorValue);

        public void RemoveIdentity(string userSid) => base.Channel.RemoveIdentity(userSid);

        public string[] QueryObjectClasses() => base.Channel.QueryObjectClasses();

        public string QueryObjectClass(string objectId) => base.Channel.QueryObjectClass(objectId);

        public SecurityAction[] QueryObjectClassActions(string classId) => base.Channel.QueryObjectClassActions(classId);

        public void CreateObjectClass(string objectClassId, string[] classActions) => base.Channel.CreateObjectClass(objectClassId, classActions);

        public AccessControlEntry[] QueryAccessControlList(string objectId) => base.Channel.QueryAccessControlList(objectId);

        public AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId) => base.Channel.QueryAccessControlListByIdentity(identity, objectId);

        public void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId) => base.Channel.RegisterSecurityObject(objectId, objectClassId, parentObjectId);

        public void UnregisterSecurityObject(string objectId) => base.Channel.UnregisterSecurityObject(objectId);

        public void AddAccessControlEntries(string objectId, AccessControlEntry[] entries) => base.Channel.AddAccessControlEntries(objectId, entries);

        public void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries) => base.Channel.RemoveAccessControlEntries(objectId, entries);

        public void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries) => base.Channel.ReplaceAccessControlEntries(objectId, entries);

        public AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId) => base.Channel.QueryAccessControlTimeProfileEntry(objectId, identity, actionId);

        public AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile) => base.Channel.AddUpdateAccessControlTimeProfileEntry(objectId, identity, actionId, timeProfileId, isDefaultTimeProfile);

        public void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId) => base.Channel.DeleteAccessControlTimeProfile(objectId, identity, actionId);

        public void SetInheritance(string objectId, string parentObjectId) => base.Channel.SetInheritance(objectId, parentObjectId);

        /// <summary>
        /// Returns nothing, so the caller learns the outcome only from whether the call completes
        /// or throws, unlike the IsPermitted and HasPermission calls below, which return booleans.
        /// </summary>
        public void CheckPermission(string objectId, string actionId) => base.Channel.CheckPermission(objectId, actionId);

        public bool IsMember(string identitySid, string groupSid) => base.Channel.IsMember(identitySid, groupSid);

        /// <summary>
        /// Each IsPermittedBy call turns one of identity, action or object into an array and fixes
        /// the other two, answering the whole list in one round trip as a bool array.
        /// </summary>
        public bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId) => base.Channel.IsPermittedByIdentityList(identityList, actionId, objectId);

        public bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId) => base.Channel.IsPermittedByActionList(identity, actionIdList, objectId);

        public bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList) => base.Channel.IsPermittedByObjectList(identity, actionId, objectIdList);

        public bool IsPermittedTimeBasedAction(string actionId, string objectId) => base.Channel.IsPermittedTimeBasedAction(actionId, objectId);

        public void RegisterObject(string namespaceId, string objectId, string parentObjectId) => base.Channel.RegisterObject(namespaceId, objectId, parentObjectId);

        public void UnregisterObject(string namespaceId, string objectId) => base.Channel.UnregisterObject(namespaceId, objectId);

        public SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId) => base.Channel.QuerySecurityNamespaces(namespaceId);

        /// <summary>
        /// orderAfterNamespaceId is passed through untouched; where the new namespace is placed
        /// relative to it is up to the service.
        /// </summary>
        public void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId) => base.Channel.CreateSecurityNamespace(description, orderAfterNamespaceId);

        public void UpdateSecurityNamespace(SecurityNamespaceInfo description) => base.Channel.UpdateSecurityNamespace(description);

        public void DeleteSecurityNamespace(string namespaceId) => base.Channel.DeleteSecurityNamespace(namespaceId);

        public void CreateSecurityGroup(string namespaceId, string path, string name) => base.Channel.CreateSecurityGroup(namespaceId, path, name);

        public void RenameSecurityGroup(string namespaceId, string path, string newName) => base.Channel.RenameSecurityGroup(namespaceId, path, newName);

        /// <summary>
        /// moveItemsToPath is only a third path passed through; the client neither checks it nor
        /// moves anything itself.
        /// </summary>
        public void DeleteSecurityGroup(string namespaceId, string path, string moveItemsToPath) => base.Channel.DeleteSecurityGroup(namespaceId, path, moveItemsToPath);

        public void MoveSecurityGroup(string namespaceId, string sourcePath, string targetPath) => base.Channel.MoveSecurityGroup(namespaceId, sourcePath, targetPath);

        /// <summary>
        /// Both path arrays are sent as given: nothing here checks for null, or that sourcePath and
        /// targetPath have the same length, so such cases are left to the service.
        /// </summary>
        public void MoveItems(string namespaceId, string[] sourcePath, string[] targetPath) => base.Channel.MoveItems(namespaceId, sourcePath, targetPath);

        public AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity) => base.Channel.QueryPermissions(namespaceId, securityToken, identity);

        public void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries) => base.Channel.AddPermissions(namespaceId, objectId, entries);

        public void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries) => base.Channel.RemovePermissions(namespaceId, objectId, entries);

        /// <summary>
        /// Carries the entries to add and those to remove in one request, so it takes one round
        /// trip instead of separate AddPermissions and RemovePermissions calls.
        /// </summary>
        public void AddRemovePermissions(string namespaceId, string objectId, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries) => base.Channel.AddRemovePermissions(namespaceId, objectId, addEntries, removeEntries);

        /// <summary>
        /// The HasPermissionBy calls mirror the IsPermittedBy ones above, each taking a namespace
        /// id as its first argument.
        /// </summary>
        public bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId) => base.Channel.HasPermissionByIdentityList(namespaceId, identityList, actionId, objectId);

        public bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId) => base.Channel.HasPermissionByActionList(namespaceId, identity, actionList, objectId);

        /// <summary>
        /// Unlike HasPermissionByActionList it sends no identity, so no argument of this call
        /// chooses whose permissions are checked.
        /// </summary>
        public bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId) => base.Channel.HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId);

        public bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList) => base.Channel.HasPermissionByObjectList(namespaceId, identity, actionId, objectList);
    }
}
