/*
 * Stores hierarchical server groups through a component created per call from the request context,
 * and exposes them to the generic object layer as GenericObject2 values under the entity name
 * DRARIVELObjectGroup. DRARIVELServerGroupGeneric turns incoming property arrays into
 * DRARIVELServerGroup instances, maps a Management Server parent to a fixed top-level group id,
 * and calls the static create, update, query and delete methods. Each write checks the
 * GENERIC_WRITE application permission first, rereads the stored group after a create or update,
 * and signals a configuration change at the end. Relations are rebuilt on the way out from the
 * semicolon-separated RelationIds string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DateTime = System.DateTime;
using String = System.String;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// DRARIVEL Server Group to organize Gemini PRIBEZO Objects
    /// </summary>
    public sealed class DRARIVELServerGroup
    {
        /// <summary>
        /// Gets or sets the Server Group Id.
        /// </summary>
        /// <value>
        /// The Server Group Id.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>
        /// The Name.
        /// </value>
        public String Name { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        /// <value>
        /// The Description.
        /// </value>
        public String Description { get; set; }

        /// <summary>
        /// Gets or sets the Path.
        /// </summary>
        /// <value>
        /// The Path.
        /// </value>
        public String Path { get; set; }

        /// <summary>
        /// Gets or sets the Kind.
        /// </summary>
        /// <value>
        /// The Kind.
        /// </value>
        public String Kind { get; set; }

        /// <summary>
        /// Gets or sets the PluginId.
        /// </summary>
        /// <value>
        /// The PluginId.
        /// </value>
        public String PluginId { get; set; }

        /// <summary>
        /// Gets or sets the CustomData.
        /// </summary>
        /// <value>
        /// The CustomData.
        /// </value>
        public String CustomData { get; set; }

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        /// <value>
        /// The ParentId.
        /// </value>
        public String ParentId { get; set; }

        /// <summary>
        /// Gets or sets the CreatedDate.
        /// </summary>
        /// <value>
        /// The CreatedDate.
        /// </value>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        /// <value>
        /// The LastModified.
        /// </value>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the RelationIds.
        /// </summary>
        /// <value>
        /// The RelationIds.
        /// </value>
        public String RelationIds { get; set; }

        /// <summary>
        /// Gets or sets the CustomProperties.
        /// </summary>
        /// <value>
        /// The CustomProperties.
        /// </value>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Reads the children of parentGroupId for the given structure type. The list is filtered
        /// only when ServerGroup.HasPermissions reports that this structure type is permission
        /// controlled; otherwise the stored list is returned as is.
        /// </summary>
        internal static DRARIVELServerGroup[] QueryServerGroupsByParentGroupId(IGeminiRequestContext requestContext, ServerGroup.EnumStructureType structureType, string parentGroupId)
        {
            string structureTypeString = ServerGroup.ConvertFromEnumStructureTypeToStringStructureType(structureType);

            DRARIVELServerGroup[] serverGroups = null;
            // The component is disposed before filtering, so no component is held open during the
            // permission step.
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                serverGroups = component.QueryDRARIVELServerGroupsByParentGroupId(structureTypeString, parentGroupId);
            }

            if (ServerGroup.HasPermissions(structureTypeString))
            {
                serverGroups = FilterServerGroupsBasedOnPermissions(requestContext, serverGroups);
            }

            return serverGroups;
        }

        /// <summary>
        /// Returns whatever the component gives for the id, with no permission filter. A null
        /// result travels on to ConvertToGenericObject2, which returns null for it.
        /// </summary>
        internal static DRARIVELServerGroup QueryServerGroupById(IGeminiRequestContext requestContext, string serverGroupId)
        {
            DRARIVELServerGroup serverGroup = null;
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                serverGroup = component.QueryDRARIVELServerGroupById(serverGroupId);
            }

            return serverGroup;
        }

        /// <summary>
        /// Also unfiltered; the result is whatever the component returns for the id list.
        /// </summary>
        internal static DRARIVELServerGroup[] QueryServerGroupsByIds(IGeminiRequestContext requestContext, string[] serverGroupIds)
        {
            DRARIVELServerGroup[] serverGroup = null;
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                serverGroup = component.QueryDRARIVELServerGroupsByIds(serverGroupIds);
            }

            return serverGroup;
        }

        internal static DRARIVELServerGroup CreateServerGroup(IGeminiRequestContext requestContext, DRARIVELServerGroup serverGroup)
        {
            // The write permission is checked before the id is assigned or anything is stored.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            // The Id is overwritten with the result of GeminiResourceComponent.GetGuid, and that
            // Id is what FindServerGroup looks up below.
            serverGroup.Id = GeminiResourceComponent.GetGuid(serverGroup.Id);
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                // Stores the new group together with the authenticated user's SID and the fixed
                // type string MIPOBJECT_GROUP.
                component.CreateDRARIVELServerGroup(serverGroup, requestContext.AuthenticatedUserSid, "MIPOBJECT_GROUP");
                // Reuses the open component to reread the group by parent and id, so the caller
                // gets the stored values, such as CreatedDate, rather than its own input.
                // FindServerGroup leaves a passed component open, and the using block disposes it.
                serverGroup = FindServerGroup(requestContext, component, serverGroup.ParentId, serverGroup.Id);
            }
            // Runs only after the create and the reread have returned without throwing and the
            // component has been disposed.
            Integration.TryNotifyServerAsync(); // Notify config changed
            return serverGroup;
        }

        internal static DRARIVELServerGroup UpdateServerGroup(IGeminiRequestContext requestContext, DRARIVELServerGroup serverGroup)
        {
            // Issue 188840 Same ad CreateServerGroup, should the user have a good permission to create and edit DRARIVEL server group
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            // Any ParentServerGroupId the client sent is replaced with the parent looked up from
            // the store. An update therefore never moves a group, and the reread below uses the
            // stored parent.
            serverGroup.ParentId = ServerGroup.GetParentServerGroupId(requestContext, serverGroup.Id);
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                // Only Name, Description, CustomData and CustomProperties are written; Kind,
                // PluginId, the dates and the parent in the incoming object are not passed on.
                component.UpdateServerGroup(serverGroup.Id, serverGroup.Name, serverGroup.Description, serverGroup.CustomData, serverGroup.CustomProperties);
                // Passes null, so FindServerGroup opens and disposes a second component while this
                // one is still open.
                serverGroup = FindServerGroup(requestContext, null, serverGroup.ParentId, serverGroup.Id);
            }
            Integration.TryNotifyServerAsync(); // Notify config changed
            return serverGroup;
        }

        internal static void DeleteServerGroup(IGeminiRequestContext requestContext, string serverGroupId)
        {
            // Issue 188840 Same ad CreateServerGroup, should the user have a good permission to create and edit DRARIVEL server group
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            using (IMIPServerGroupComponent component = requestContext.CreateDRARIVELServerGroupComponent())
            {
                // Deletes by the id as given; no lookup or existence check happens here first.
                component.DeleteDRARIVELServerGroup(serverGroupId);
            }
            Integration.TryNotifyServerAsync(); // Notify config changed
        }

        /// <summary>
        /// Returns the group it is given, so every non-null group passes; callers treat a null
        /// result as no access.
        /// </summary>
        internal static DRARIVELServerGroup FilterServerGroupBasedOnPermissions(IGeminiRequestContext requestContext, DRARIVELServerGroup serverGroup)
        {
            return serverGroup;
        }
        /// <summary>
        /// Together with the single-group filter above, the result is the input with null entries
        /// removed, in the same order. The array itself must not be null, because foreach
        /// enumerates it directly.
        /// </summary>
        internal static DRARIVELServerGroup[] FilterServerGroupsBasedOnPermissions(IGeminiRequestContext requestContext, DRARIVELServerGroup[] serverGroups)
        {
            List<DRARIVELServerGroup> accessibleServerGroups = new List<DRARIVELServerGroup>();

            foreach (DRARIVELServerGroup serverGroup in serverGroups)
            {
                if (DRARIVELServerGroup.FilterServerGroupBasedOnPermissions(requestContext, serverGroup) != null)
                {
                    accessibleServerGroups.Add(serverGroup);
                }
            }

            return accessibleServerGroups.ToArray();
        }

        /// <summary>
        /// Looks a group up by parent and id, using the caller's component when one is passed and
        /// otherwise creating one. The flag makes sure only a component created here is disposed,
        /// so the caller's component stays usable after the call.
        /// </summary>
        private static DRARIVELServerGroup FindServerGroup(IGeminiRequestContext requestContext, IMIPServerGroupComponent serverGroupComponent, string parentGroupId, string serverGroupId)
        {
            bool newCreatewServerGroupComponent = false;
            try
            {
                if (serverGroupComponent == null)
                {
                    serverGroupComponent = requestContext.CreateDRARIVELServerGroupComponent();
                    newCreatewServerGroupComponent = true;
                }
                return serverGroupComponent.QueryDRARIVELServerGroupByParentGroupId(parentGroupId, serverGroupId);
            }
            finally
            {
                if (newCreatewServerGroupComponent)
                {
                    serverGroupComponent.Dispose();
                }
            }
        }
    }


    /// <summary>
    /// Adapter for the generic object layer. Each method converts between ObjectProperty2 arrays
    /// and DRARIVELServerGroup and delegates to the static methods of DRARIVELServerGroup.
    /// </summary>
    [VideoOS.Management.Common.EntityName("DRARIVELObjectGroup")]
    internal sealed class DRARIVELServerGroupGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext,
            string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            var serverGroup = DRARIVELServerGroup.QueryServerGroupById(requestContext, id);
            return ConvertToGenericObject2(requestContext, serverGroup);
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Groups that come back null are dropped during conversion, so the result can be
            // shorter than ids.
            var serverGroups = DRARIVELServerGroup.QueryServerGroupsByIds(requestContext, ids);
            return ConvertToGenericObject2s(requestContext, serverGroups);
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // A Management Server parent is first mapped to the top group id, so listing the root
            // returns the children of that group.
            parentId = ConvertManagementServerIdToTopServerId(parentEntityName, entityName, parentId);
            var structureType = ServerGroup.ConvertFromEntityNameToEnumStructureType(entityName);
            var serverGroups = DRARIVELServerGroup.QueryServerGroupsByParentGroupId(requestContext, structureType, parentId);
            var serverGroupIds = new List<string>();
            // The excluded id is matched with OrdinalIgnoreCase, so that group is left out
            // whatever casing the store returns; all other ids keep their order.
            foreach (var serverGroup in serverGroups)
            {
                // Don't send DRARIVELObjectGroup type Server Group Recorders
                if (!string.Equals(serverGroup.Id, "4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                {
                    serverGroupIds.Add(serverGroup.Id);
                }
            }
            return serverGroupIds.ToArray();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName,
            ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            var newServerGroup = ConvertToServerGroup(properties, customProperties);
            // Only a parent that is the Management Server id is remapped, and
            // ConvertManagementServerIdToTopServerId changes it only when entityName is
            // DRARIVELObjectGroup.
            if (ServerGroupGeneric.IsManagementServerId(requestContext, newServerGroup.ParentId))
            {
                newServerGroup.ParentId = ConvertManagementServerIdToTopServerId("ManagementServer", entityName, newServerGroup.ParentId);
            }
            // Creation under the ViewLayoutGroup entity is refused before anything is stored.
            // Because the check comes after the remap, the exception carries the possibly remapped
            // parent id.
            if (string.Equals(entityName, "ViewLayoutGroup", StringComparison.OrdinalIgnoreCase))
            {
                throw new ServerGroupCreationException(newServerGroup.Name, newServerGroup.ParentId);
            }
            newServerGroup = DRARIVELServerGroup.CreateServerGroup(requestContext, newServerGroup);
            return ConvertToGenericObject2(requestContext, newServerGroup);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The group is rebuilt from the incoming properties; its ParentId is later replaced by
            // the stored parent inside UpdateServerGroup.
            var serverGroup = ConvertToServerGroup(genericObject.Properties, customProperties);
            serverGroup = DRARIVELServerGroup.UpdateServerGroup(requestContext, serverGroup);
            return ConvertToGenericObject2(requestContext, serverGroup);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            DRARIVELServerGroup.DeleteServerGroup(requestContext, id);
        }

        /// <summary>
        /// Both names are compared case-insensitively. For any other pair, such as a
        /// non-Management-Server parent or another entity name, the given id is returned unchanged.
        /// </summary>
        private static string ConvertManagementServerIdToTopServerId(string parentEntityName, string entityName, string parentGroupId)
        {
            // When the parent entity is the Management Server, use the top server group
            if (string.Equals(parentEntityName, "ManagementServer", StringComparison.OrdinalIgnoreCase) 
                && string.Equals(entityName, "DRARIVELObjectGroup", StringComparison.OrdinalIgnoreCase))
            {
                parentGroupId = "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683";
            }
            return parentGroupId;
        }

        #region Helper Methods

        /// <summary>
        /// Converts each group in order and skips null results, which ConvertToGenericObject2
        /// returns only for null groups.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2s(IGeminiRequestContext requestContext, DRARIVELServerGroup[] serverGroups)
        {
            var genericObject2s = new List<GenericObject2>();
            foreach (var serverGroup in serverGroups)
            {
                var genericObject2 = ConvertToGenericObject2(requestContext, serverGroup);
                if (genericObject2 != null)
                {
                    genericObject2s.Add(genericObject2);
                }
            }

            return genericObject2s.ToArray();
        }

        private static GenericObject2 ConvertToGenericObject2(IGeminiRequestContext requestContext, DRARIVELServerGroup serverGroup)
        {
            if (serverGroup == null)
            {
                return null;
            }

            // These names match the ones read back in ConvertToServerGroup, except that ParentId
            // travels as ParentServerGroupId. Path, RelationIds and CustomProperties are not sent
            // as properties.
            var properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", serverGroup.Id));
            properties.Add(new ObjectProperty2("Name", serverGroup.Name));
            properties.Add(new ObjectProperty2("Description", serverGroup.Description));
            properties.Add(new ObjectProperty2("Kind", serverGroup.Kind));
            properties.Add(new ObjectProperty2("PluginId", serverGroup.PluginId));
            properties.Add(new ObjectProperty2("CustomData", serverGroup.CustomData));
            properties.Add(new ObjectProperty2("CreatedDate", serverGroup.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", serverGroup.LastModified));
            properties.Add(new ObjectProperty2("ParentServerGroupId", serverGroup.ParentId));

            // RelationIds must be non-null, since Split is called on it, and the first segment is
            // never used because the loop starts at index 1. For example, "a;b; ;c" gives a, b, a
            // blank segment that is trimmed and skipped, and c; only b and c are looked up.
            string[] relationGroupIds = serverGroup.RelationIds.Split(new char[] { ';' });
            int index = 1;
            string parentEntityName = "DRARIVELObjectGroup";
            var relations = new List<RelationProperty>();
            while (index < relationGroupIds.Length)
            {
                string relationGroupId = relationGroupIds[index].Trim();
                if (!string.IsNullOrEmpty(relationGroupId))
                {
                    // Each relation id is read as a ServerGroup and passed through that class's
                    // permission filter.
                    var relationGroup = ServerGroup.QueryServerGroupById(requestContext, relationGroupId);
                    relationGroup = ServerGroup.FilterServerGroupBasedOnPermissions(requestContext, relationGroup);
                    // The first relation that is missing, filtered out, the special top group, or
                    // not of the DRARIVELObjectGroup structure type ends the loop. Relations
                    // collected before it are kept, and later ids are dropped even if they would
                    // qualify.
                    if (relationGroup == null || ServerGroup.IsSpecialType(relationGroup.Id, "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683") ||
                        !ServerGroup.IsStructureTypeDRARIVELObjectGroup(relationGroup.StructureType))
                    {
                        break;
                    }

                    relations.Add(new RelationProperty(parentEntityName, relationGroupId));
                }
                index++;
            }

            // Every relation is tagged with the DRARIVELObjectGroup entity name, and the same name
            // is used as the object's own entity name.
            return new GenericObject2(serverGroup.Id, parentEntityName, properties.ToArray(), relations.ToArray());
        }

        /// <summary>
        /// Copies only the properties present in the array; absent ones keep their defaults, null
        /// strings and default(DateTime).
        /// </summary>
        private static DRARIVELServerGroup ConvertToServerGroup(ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            var serverGroup = new DRARIVELServerGroup();
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                serverGroup.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            else
            {
                // Id becomes an empty string rather than null when absent; CreateServerGroup then
                // replaces it through GetGuid.
                serverGroup.Id = string.Empty;
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                serverGroup.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                serverGroup.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }

            if (GenericObjectHelper2.Contains(properties, "Kind"))
            {
                serverGroup.Kind = GenericObjectHelper2.GetProperty<string>(properties, "Kind");
            }

            if (GenericObjectHelper2.Contains(properties, "PluginId"))
            {
                serverGroup.PluginId = GenericObjectHelper2.GetProperty<string>(properties, "PluginId");
            }

            if (GenericObjectHelper2.Contains(properties, "CustomData"))
            {
                serverGroup.CustomData = GenericObjectHelper2.GetProperty<string>(properties, "CustomData");
            }

            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                serverGroup.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                serverGroup.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "ParentServerGroupId"))
            {
                serverGroup.ParentId = GenericObjectHelper2.GetProperty<string>(properties, "ParentServerGroupId");
            }

            // The array reference is attached as given, so the group shares it with the caller.
            serverGroup.CustomProperties = customProperties;
            return serverGroup;
        }

        #endregion
    }
}
