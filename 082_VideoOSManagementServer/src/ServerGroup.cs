using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A group of the server's group structures (view groups, view layout groups, failover groups,
    /// DRARIVEL object groups, access control groups).
    /// Still missing (see 082-progress.md): the permission filter, create/update/delete with their
    /// permission checks, and the access control group's structure type string.
    /// </summary>
    public sealed class ServerGroup
    {
        /// <summary>
        /// The top view group: top-level view groups have it as their parent.
        /// </summary>
        public const string SpecialGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";

        /// <summary>
        /// The root that holds each user's private view group.
        /// </summary>
        public const string PrivateViewGroupId = "4BF8A8B0-54AB-4E82-994F-98D8E9584176";

        public enum EnumStructureType
        {
            ViewGroup,
            ViewLayoutGroup,
            FailoverGroup,
            DRARIVELObjectGroup,
            AccessControlGroup
        }

        public String Id { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }

        public String ParentId { get; set; }

        /// <summary>
        /// The group's path as the old group contract carries it (the database gives none).
        /// </summary>
        public String Path { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        public EnumStructureType StructureType { get; set; }

        /// <summary>
        /// The ';'-separated ids of the group's relations.
        /// </summary>
        public String RelationIds { get; set; }

        public CustomProperty[] CustomProperties { get; set; }

        internal static ServerGroup QueryServerGroupById(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.QueryServerGroupById(serverGroupId);
            }
        }

        internal static ServerGroup[] QueryServerGroupsByIds(IGeminiRequestContext requestContext, string[] serverGroupIds)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.QueryServerGroupsByIds(serverGroupIds);
            }
        }

        internal static ServerGroup QueryServerGroupByParentGroupId(IGeminiRequestContext requestContext, string parentGroupId, string serverGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.QueryServerGroupByParentGroupId(parentGroupId, serverGroupId);
            }
        }

        /// <summary>
        /// Groups of the structures that HasPermissions names are filtered by the caller's permissions.
        /// </summary>
        internal static ServerGroup[] QueryServerGroupsByParentGroupId(IGeminiRequestContext requestContext, EnumStructureType structureType, string parentGroupId)
        {
            ServerGroup[] serverGroups = QueryServerGroupsByParentGroupIdNoSecurity(requestContext, structureType, parentGroupId);

            if (HasPermissions(ConvertFromEnumStructureTypeToStringStructureType(structureType)))
            {
                serverGroups = serverGroups.Select(serverGroup => FilterServerGroupBasedOnPermissions(requestContext, serverGroup)).Where(serverGroup => serverGroup != null).ToArray();
            }

            return serverGroups;
        }

        /// <summary>
        /// Every group of the structure (the hierarchy under its root), filtered by the caller's permissions where
        /// HasPermissions names the structure, as QueryServerGroupsByParentGroupId filters one level.
        /// </summary>
        internal static ServerGroup[] QueryServerGroupAllChecked(IGeminiRequestContext requestContext, EnumStructureType structureType)
        {
            string structure = ConvertFromEnumStructureTypeToStringStructureType(structureType);
            ServerGroup[] serverGroups;
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                serverGroups = component.QueryServerGroupHierarchyById(structure, component.QueryServerGroupRoot(structure));
            }

            if (HasPermissions(structure))
            {
                serverGroups = serverGroups.Select(serverGroup => FilterServerGroupBasedOnPermissions(requestContext, serverGroup)).Where(serverGroup => serverGroup != null).ToArray();
            }

            return serverGroups;
        }

        internal static ServerGroup[] QueryServerGroupsByParentGroupIdNoSecurity(IGeminiRequestContext requestContext, EnumStructureType structureType, string parentGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.QueryServerGroupsByParentGroupId(ConvertFromEnumStructureTypeToStringStructureType(structureType), parentGroupId);
            }
        }

        /// <summary>
        /// The database's structure type strings (as VideoOS.Management.Common's GroupStructureType holds
        /// them). The access control group's string stands nowhere in the tree: "ACCESSCONTROL_GROUP" is this build's own
        /// value (only this server writes and reads it).
        /// </summary>
        internal static string ConvertFromEnumStructureTypeToStringStructureType(EnumStructureType structureType)
        {
            switch (structureType)
            {
                case EnumStructureType.ViewGroup:
                    return "VIEW_GROUP";
                case EnumStructureType.ViewLayoutGroup:
                    return "VIEWLAYOUT_GROUP";
                case EnumStructureType.FailoverGroup:
                    return "FAILOVER_GROUP";
                case EnumStructureType.DRARIVELObjectGroup:
                    return "MIPOBJECT_GROUP";
                case EnumStructureType.AccessControlGroup:
                    return "ACCESSCONTROL_GROUP";
                default:
                    throw new ArgumentOutOfRangeException(nameof(structureType), structureType, null);
            }
        }

        internal static EnumStructureType ConvertFromStringStructureTypeToEnumStructureType(string structureType)
        {
            foreach (EnumStructureType value in Enum.GetValues(typeof(EnumStructureType)))
            {
                if (String.Equals(ConvertFromEnumStructureTypeToStringStructureType(value), structureType, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(structureType), structureType, null);
        }

        /// <summary>
        /// The reverse of the entity names that ServerGroupGeneric gives each structure type; which
        /// structure the entity name "ServerGroup" stands for is not known yet, so it is refused.
        /// </summary>
        internal static EnumStructureType ConvertFromEntityNameToEnumStructureType(string entityName)
        {
            switch (entityName)
            {
                case "ViewGroup":
                case "PublicViewGroup":
                case "PrivateViewGroup":
                    return EnumStructureType.ViewGroup;
                case "ViewLayoutGroup":
                    return EnumStructureType.ViewLayoutGroup;
                case "FailoverServerGroup":
                    return EnumStructureType.FailoverGroup;
                case "DRARIVELObjectGroup":
                    return EnumStructureType.DRARIVELObjectGroup;
                default:
                    throw new ArgumentException("Unsupported entity name for group: " + entityName, nameof(entityName));
            }
        }

        /// <summary>
        /// The whole hierarchy under the group, in the group's own structure type, unfiltered.
        /// </summary>
        internal static ServerGroup[] QueryServerGroupHeriarchyByIdNoSecurity(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                ServerGroup serverGroup = component.QueryServerGroupById(serverGroupId);
                return component.QueryServerGroupHierarchyById(ConvertFromEnumStructureTypeToStringStructureType(serverGroup.StructureType), serverGroupId);
            }
        }

        /// <summary>
        /// The child of the parent group that has the name (ordinal, as the view group name checks
        /// compare), or null.
        /// </summary>
        internal static ServerGroup QueryServerGroupByName(IGeminiRequestContext requestContext, string parentGroupId, string name)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                ServerGroup parentGroup = component.QueryServerGroupById(parentGroupId);
                return component.QueryServerGroupsByParentGroupId(ConvertFromEnumStructureTypeToStringStructureType(parentGroup.StructureType), parentGroupId)
                    .FirstOrDefault(serverGroup => serverGroup.Name == name);
            }
        }

        /// <summary>
        /// The user's private view group, which the component creates on first use.
        /// </summary>
        internal static ServerGroup QueryPrivateViewGroup(IGeminiRequestContext requestContext, string userSid)
        {
            bool created;
            ServerGroup serverGroup;
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                serverGroup = component.QueryPrivateViewGroup(userSid, out created);
            }
            if (created)
            {
                Integration.TryNotifyServerAsync(); // Notify config changed
            }
            return serverGroup;
        }

        /// <summary>
        /// The id of the account's private view group (created on first use); empty when the account has no SID.
        /// </summary>
        internal static string QueryPrivateUserViewGroupId(IGeminiRequestContext requestContext, string accountName)
        {
            string sid = IdentityAccessor.GetSidFromAccountName(requestContext, accountName);
            return string.IsNullOrEmpty(sid) ? string.Empty : QueryPrivateViewGroup(requestContext, sid)?.Id ?? string.Empty;
        }

        internal static string GetRootViewGroupId(IGeminiRequestContext requestContext, string viewGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.FindRootViewGroupId(viewGroupId);
            }
        }

        internal static string GetParentServerGroupId(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.GetParentServerGroupId(serverGroupId);
            }
        }

        internal static string GetItemIdFromServerGroupId(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                return component.GetItemFromServerGroupId(serverGroupId);
            }
        }

        internal static bool IsSpecialType(string id, string specialGroupId)
        {
            return string.Equals(id, specialGroupId, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool IsPrivateViewGroupRoot(string id)
        {
            return IsSpecialType(id, PrivateViewGroupId);
        }

        internal static bool HasPrivateViewGroupInRelations(IEnumerable<string> relationIds)
        {
            return relationIds.Any(IsPrivateViewGroupRoot);
        }

        internal static bool IsStructureTypeViewGroup(EnumStructureType structureType)
        {
            return structureType == EnumStructureType.ViewGroup;
        }

        internal static bool IsStructureTypeViewLayoutGroup(EnumStructureType structureType)
        {
            return structureType == EnumStructureType.ViewLayoutGroup;
        }

        internal static bool IsStructureTypeFailoverGroup(EnumStructureType structureType)
        {
            return structureType == EnumStructureType.FailoverGroup;
        }

        internal static bool IsStructureTypeDRARIVELObjectGroup(EnumStructureType structureType)
        {
            return structureType == EnumStructureType.DRARIVELObjectGroup;
        }

        /// <summary>
        /// View groups are security objects (the ViewGroup security namespace); the other structures' groups are not.
        /// </summary>
        internal static bool HasPermissions(string structureType)
        {
            return structureType == ConvertFromEnumStructureTypeToStringStructureType(EnumStructureType.ViewGroup);
        }

        /// <summary>
        /// The roots of the view groups (the top group and the private groups' root) are no security objects.
        /// </summary>
        internal static bool IsNonSecurityGroup(string serverGroupId)
        {
            return IsSpecialType(serverGroupId, SpecialGroupId) || IsPrivateViewGroupRoot(serverGroupId);
        }

        /// <summary>
        /// The group when the caller may read it (GENERIC_READ on a view group), else null.
        /// </summary>
        internal static ServerGroup FilterServerGroupBasedOnPermissions(IGeminiRequestContext requestContext, ServerGroup serverGroup)
        {
            if (serverGroup == null || !IsStructureTypeViewGroup(serverGroup.StructureType) || IsNonSecurityGroup(serverGroup.Id))
                return serverGroup;
            return requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, VideoOS.Management.Common.SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", serverGroup.Id)
                ? serverGroup : null;
        }

        /// <summary>
        /// Creates the group in its structure (a new id when it has none), then reads it back. The permission
        /// check (GENERIC_WRITE, as DRARIVELServerGroup has it) is skipped when the server creates a group for
        /// another object itself (a role's view group).
        /// </summary>
        internal static ServerGroup CreateServerGroup(IGeminiRequestContext requestContext, ServerGroup serverGroup, bool checkPermission = true)
        {
            if (checkPermission)
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            serverGroup.Id = GeminiResourceComponent.GetGuid(serverGroup.Id);
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                component.CreateServerGroup(serverGroup, ConvertFromEnumStructureTypeToStringStructureType(serverGroup.StructureType), requestContext.AuthenticatedUserSid);
                serverGroup = component.QueryServerGroupById(serverGroup.Id);
            }
            Integration.TryNotifyServerAsync();
            return serverGroup;
        }

        internal static ServerGroup UpdateServerGroup(IGeminiRequestContext requestContext, ServerGroup serverGroup)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                component.UpdateServerGroup(serverGroup.Id, serverGroup.Name, serverGroup.Description, serverGroup.CustomProperties);
                serverGroup = component.QueryServerGroupById(serverGroup.Id);
            }
            Integration.TryNotifyServerAsync();
            return serverGroup;
        }

        internal static void DeleteServerGroup(IGeminiRequestContext requestContext, string serverGroupId)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            using (IServerGroupComponent component = requestContext.CreateServerGroupComponent())
            {
                component.DeleteServerGroup(serverGroupId);
            }
            Integration.TryNotifyServerAsync();
        }

        /// <summary>
        /// The input of an update: the group's id, and a name and description where given.
        /// </summary>
        internal static void UpdateServerGroupValidation(IGeminiRequestContext requestContext, string serverGroupId, string name, string description)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(serverGroupId, "id");
            Validation.CheckName(name, "name", true);
        }
    }
}
