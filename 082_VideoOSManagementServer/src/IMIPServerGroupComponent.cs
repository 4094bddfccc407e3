/*
 * Disposable contract for DRARIVELServerGroup records with string ids. Create takes a whole group
 * object plus a user SID and a structure type, while UpdateServerGroup takes separate fields and a
 * CustomProperty array. The single lookup by parent needs both the parent id and the group id; the
 * list form needs a structure type and the parent id.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IMIPServerGroupComponent : IDisposable
    {
        void CreateDRARIVELServerGroup(DRARIVELServerGroup serverGroup, string userSid, string structureType);

        DRARIVELServerGroup QueryDRARIVELServerGroupById(string serverGroupId);

        DRARIVELServerGroup QueryDRARIVELServerGroupByParentGroupId(string parentGroupId, string serverGroupId);

        DRARIVELServerGroup[] QueryDRARIVELServerGroupsByIds(string[] serverGroupIds);

        DRARIVELServerGroup[] QueryDRARIVELServerGroupsByParentGroupId(string groupStructureType, string parentGroupId);

        void UpdateServerGroup(string id, string name, string description, string customData, CustomProperty[] customProperties);

        void DeleteDRARIVELServerGroup(string serverGroupId);
    }
}
