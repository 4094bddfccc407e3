/*
 * Declares the server security calls: reading and removing identities, managing role members,
 * registering objects with classes, editing access control lists and inheritance, checking
 * permissions, and handling time-based access entries. Objects, classes, actions and roles are all
 * passed as string ids. The using aliases tie AccessControlEntry, AccessControlTimeProfileEntry
 * and SecurityAction to the Client.Proxy types.
 */
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Common;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;
using AccessControlTimeProfileEntry = VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry;
using SecurityAction = VideoOS.Management.Client.Proxy.SecurityAction;

namespace VideoOS.Management.VmoClient
{
    internal interface ISecurity
    {
        Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership);
        /// <summary>
        /// Batch form of ReadIdentity, taking several factor values for one search factor.
        /// </summary>
        Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership);
        Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue);
        void RemoveIdentity(string userSid);
        Identity[] QueryRoleMembers(string roleId);
        Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership);
        /// <summary>
        /// This overload names Common.Identity as its element type and adds a flag for mapped
        /// external users.
        /// </summary>
        Common.Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers);
        VMOWebserviceObject CopyRole(string sourceRoleId, string name, string description);
        Common.Identity AddMemberToRole(string roleId, string memberSid);
        void RemoveMemberFromRole(string roleId, string memberSid);

        SecurityAction[] QueryObjectClassActions(string classId);

        void RegisterObject(string objectId, string classId);
        void UnregisterObject(string objectId);
        /// <summary>
        /// Returns void, so it gives callers no yes or no value.
        /// </summary>
        void CheckPermission(string objectId, string actionId);

        AccessControlEntry[] QueryAccessControlList(string objectId);
        AccessControlEntry[] QueryAccessControlList(string identity, string objectId);
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);
        void SetInheritance(string objectId, string parentObjectId);

        /// <summary>
        /// Each call fixes two of identity, action and object and passes the third as an array,
        /// returning a bool array for it.
        /// </summary>
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);

        bool IsPermittedTimeBasedAction(string actionId, string objectId);
        AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId);
        /// <summary>
        /// Creates or updates the entry for one identity, action and object, with a time profile id
        /// and a default-profile flag.
        /// </summary>
        AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, bool isDefaultTimeProfile);
        void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId);

        /// <summary>
        /// Same pattern as the IsPermittedBy calls, plus a namespace id; the CurrentUser variant
        /// takes no identity.
        /// </summary>
        bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId);
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);

        bool IsAdministrator();
    }
}
