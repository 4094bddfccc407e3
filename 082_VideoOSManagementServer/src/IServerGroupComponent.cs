/*
 * Declares the operations for creating, reading, updating and deleting server groups, which are
 * looked up by id, by parent group id or by structure type, plus lookups that map group ids to
 * names, parents, items and roots.
 */
using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Extends IDisposable, so whoever obtains an implementation must dispose it when finished.
    /// </summary>
    interface IServerGroupComponent : IDisposable
    {
        void CreateServerGroup(ServerGroup serverGroup, string structureType, string userSid);

        ServerGroup QueryServerGroupById(string serverGroupId);

        ServerGroup QueryServerGroupByParentGroupId(string parentGroupId, string serverGroupId);

        ServerGroup[] QueryServerGroupsByIds(string[] serverGroupIds);

        ServerGroup[] QueryServerGroupsByParentGroupId(string groupStructureType, string parentGroupId);

        ServerGroup[] QueryServerGroupHierarchyById(string groupStructureType, string parentGroupId);

        ServerGroup[] QueryServerGroupAllNoSecurity(string groupStructureType);

        /// <summary>
        /// C# requires every implementation to assign the out flag created before returning
        /// normally, so callers can read it right after the call.
        /// </summary>
        ServerGroup QueryPrivateViewGroup(string userSid, out bool created);

        void UpdateServerGroup(string id, string name, string description, CustomProperty[] customProperties);

        void DeleteServerGroup(string serverGroupId);

        string FindRootViewGroupId(string viewGroupId);

        string GetGroupStructure(string serverGroupId);

        string GetIdFromName(string parentId, string name);

        string GetParentServerGroupId(string serverGroupId);

        string GetServerGroupIdFromItem(string objectId);

        string GetItemFromServerGroupId(string serverGroupId);

        string QueryServerGroupRoot(string structureType);
    }
}
