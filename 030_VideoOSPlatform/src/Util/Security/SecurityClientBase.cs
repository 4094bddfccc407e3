using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Platform.Util.ImageServer;

namespace VideoOS.Platform.Util.Security
{
    /// <summary>
    /// A client of an authorization service: keeps the permissions of the logged-on user for the
    /// registered objects and answers permission checks from them.
    /// </summary>
    internal abstract class SecurityClientBase
    {
        internal abstract string ServiceName { get; }

        internal abstract void Initialize();

        internal abstract void Flush();

        internal abstract void Reload();

        internal abstract void CheckIdentities(Collection<string> identities);

        internal abstract UserIdentification GetUserIdentificationViaName(string userName);

        internal abstract UserIdentification GetUserIdentificationViaSid(string userSid);

        internal abstract void SetGroupMembers(Dictionary<string, List<string>> ids);

        internal abstract void SetGeneralRights(string userId, List<string> rights);

        internal abstract void Logoff();

        internal abstract SecurityAction[] QueryObjectClassActions(string classId);

        internal abstract void RegisterObjectWithNamespace(string namespaceId, string objectId);

        internal abstract void RegisterObject(string objectId, string classId);

        internal abstract void RegisterObject(string objectId, string classId, string parentObjectId);

        internal abstract void TryRegisterObject(string objectId, string classId);

        internal abstract void TryRegisterObject(string objectId, string classId, string parentObjectId);

        internal abstract void UnregisterObjectWithNamespace(string namespaceId, string objectId);

        internal abstract void UnregisterObject(string objectId);

        internal abstract void CheckPermission(Guid kind, string objectId, string actionId);

        internal abstract bool IsMember(string sidIdentity, string groupId);

        internal abstract void CreateObjectClass(string classId, string[] classActions);

        internal abstract void UpdateObjectClass(string classId, string[] classActions);

        internal abstract AccessControlEntry[] QueryAccessControlList(Guid kind, string identity, string objectId, List<string> groupIds, List<SecurityAction> actionList);

        internal abstract AccessControlEntry[] QueryAccessControlList(Guid kind, string identity, string objectId, List<string> groupIds, List<string> actionIdList);

        internal abstract void AddAccessControlEntries(Guid namespaceId, string objectId, AccessControlEntry[] entries);

        internal abstract void RemoveAccessControlEntries(Guid namespaceId, string objectId, AccessControlEntry[] entries);

        internal abstract bool[] IsPermittedByActionList(Guid kind, string identity, string[] actionIdList, string objectId);

        internal abstract bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);

        internal abstract bool[] HasPermissionByObjectList(Guid kind, string identity, List<string> groupsIds, string actionId, string[] objectIdList);

        internal abstract bool[] IsPermittedByObjectList(string identity, List<string> groupsIds, string actionId, string[] objectIdList);
    }
}
