/*
 * Exposes server groups through the generic object interface for the six entity names in the
 * attributes, passing each query, create, update and delete to the static methods on ServerGroup.
 * Incoming ObjectProperty2 arrays become ServerGroup instances through ConvertToServerGroup, and
 * results go back through ConvertToGenericObject2. When a parent is given as the management
 * server, the parent id is swapped for a fixed top-level group id chosen by entity name. For
 * private view groups, the parent becomes the current user's own group, found by matching the
 * account name. ViewLayoutGroup entities can be read but not created, updated or deleted here.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("ViewGroup")]
    [EntityName("ServerGroup")]
    [EntityName("PublicViewGroup")]
    [EntityName("PrivateViewGroup")]
    [EntityName("ViewLayoutGroup")]
    [EntityName("FailoverServerGroup")]
    internal class ServerGroupGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id,
            string[] propertiesToLoad, int clientVersion)
        {
            // If the query yields null, the result is null too, because ConvertToGenericObject2
            // maps a null group to null.
            ServerGroup serverGroup = ServerGroup.QueryServerGroupById(requestContext, id);
            return ConvertToGenericObject2(requestContext, serverGroup);
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, 
            string[] propertiesToLoad, int clientVersion)
        {
            // Null entries are dropped during conversion, so the returned array can be shorter
            // than ids.
            ServerGroup[] serverGroups = ServerGroup.QueryServerGroupsByIds(requestContext, ids);
            return ConvertToGenericObject2s(requestContext, serverGroups);
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, 
            string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Because Discovery tree can start from the ManagementServer, need to support ServerGroup under ManagementServer
            parentId = ConvertManagementServerIdToTopServerId(requestContext, parentEntityName, entityName, parentId);
            // The structure type comes from the requested entity name, so one parent id can give
            // different children for different entity names.
            ServerGroup.EnumStructureType structureType = ServerGroup.ConvertFromEntityNameToEnumStructureType(entityName);
            ServerGroup[] serverGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, structureType, parentId);
            List<string> ids = new List<string>();
            foreach (ServerGroup serverGroup in serverGroups)
            {
                // This fixed id is the parent that GetPrivateUserViewGroupId searches for per-user
                // view groups. It is removed from every child list, so that root never appears as
                // an entry itself.
                if (!string.Equals(serverGroup.Id, "4BF8A8B0-54AB-4E82-994F-98D8E9584176", System.StringComparison.OrdinalIgnoreCase))
                {
                    ids.Add(serverGroup.Id);
                }
            }
            return ids.ToArray();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, 
            ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            ServerGroup serverGroup = ConvertToServerGroup(properties, customProperties);
            // A parent given as the home site id, or as the fixed management-server id, is
            // replaced. The literal "ManagementServer" is passed so the swap in
            // ConvertManagementServerIdToTopServerId always applies.
            if (IsManagementServerId(requestContext, serverGroup.ParentId))
            {
                // Converted if the parent group is ManagementServer
                serverGroup.ParentId = ConvertManagementServerIdToTopServerId(requestContext, "ManagementServer", entityName, serverGroup.ParentId);
            }
            // StructureType is set from the entity name and not from the incoming properties,
            // which ConvertToServerGroup never reads for it.
            serverGroup.StructureType = ServerGroup.ConvertFromEntityNameToEnumStructureType(entityName);
            if (string.Equals(entityName, "ViewLayoutGroup", System.StringComparison.OrdinalIgnoreCase))
            {
                // The check runs after conversion, so the exception reports the converted parent
                // id.
                throw new ServerGroupCreationException(serverGroup.Name, serverGroup.ParentId);
            }
            serverGroup = ServerGroup.CreateServerGroup(requestContext, serverGroup);
            return ConvertToGenericObject2(requestContext, serverGroup);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject,
            CustomProperty[] customProperties, int clientVersion)
        {
            // Unlike CreateObject2, this method keeps ParentId as given and does not set
            // StructureType from the entity name.
            ServerGroup serverGroup = ConvertToServerGroup(genericObject.Properties, customProperties);
            if (string.Equals(genericObject.EntityName, "ViewLayoutGroup", System.StringComparison.OrdinalIgnoreCase))
            {
                 throw new ServerGroupUpdateException();
            }
            serverGroup = ServerGroup.UpdateServerGroup(requestContext, serverGroup);
            return ConvertToGenericObject2(requestContext, serverGroup);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id,
            int clientVersion)
        {
            // Only the id is supplied, so the stored group is loaded first to check its structure
            // type before deleting.
            if (ServerGroup.QueryServerGroupById(requestContext, id).StructureType == ServerGroup.EnumStructureType.ViewLayoutGroup)
            {
                throw new ServerGroupDeleteException();
            }
            ServerGroup.DeleteServerGroup(requestContext, id);
        }

        private static string GetPrivateUserViewGroupId(IGeminiRequestContext requestContext)
        {
            // Returns the id of the first child whose Name equals the caller's domain account
            // name, ignoring case. If there is none it returns null, and that null then becomes
            // the parent id.
            ServerGroup[] viewGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext,
                ServerGroup.EnumStructureType.ViewGroup, "4BF8A8B0-54AB-4E82-994F-98D8E9584176");
            foreach (ServerGroup viewGroup in viewGroups)
            {
                if (string.Equals(viewGroup.Name, requestContext.UserDomainAccountName,
                    System.StringComparison.OrdinalIgnoreCase))
                {
                    return viewGroup.Id;
                }
            }
            return null;
        }

        internal static bool IsManagementServerId(IGeminiRequestContext requestContext, string id)
        {
            // Matches the home site id or one fixed id, ignoring case. This replaces the lookups
            // that would otherwise be needed to tell whether an id refers to the management
            // server.
            Site site = Site.QueryHomeSiteNoSecurity(requestContext);
            // Hard coded. This is not great, but alternative would be way more expensive regarding CPU and database calls.
            if (string.Equals(id, site.Id, System.StringComparison.OrdinalIgnoreCase) ||
                string.Equals(id, "909749AE-88C4-4780-A381-383D691E98FA", System.StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        private static string ConvertManagementServerIdToTopServerId(IGeminiRequestContext requestContext, string parentEntityName, 
            string entityName, string parentGroupId)
        {
            // The id changes only when the parent entity is ManagementServer and the entity name
            // is one of the five listed. For example, PublicViewGroup and ViewLayoutGroup both map
            // to the same fixed id. Any other entity name keeps the given id.
            if (string.Equals(parentEntityName, "ManagementServer", System.StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(entityName, "PublicViewGroup", System.StringComparison.OrdinalIgnoreCase))
                {
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                }
                else if (string.Equals(entityName, "PrivateViewGroup", System.StringComparison.OrdinalIgnoreCase))
                {
                    parentGroupId = GetPrivateUserViewGroupId(requestContext);
                }
                else if (string.Equals(entityName, "ViewLayoutGroup", System.StringComparison.OrdinalIgnoreCase))
                {
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                }
                else if (string.Equals(entityName, "FailoverServerGroup", System.StringComparison.OrdinalIgnoreCase))
                {
                    parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
                }
                else if (string.Equals(entityName, "DRARIVELObjectGroup", System.StringComparison.OrdinalIgnoreCase))
                {
                    parentGroupId = "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683";
                }
            }
            return parentGroupId;
        }

        private static GenericObject2[] ConvertToGenericObject2s(IGeminiRequestContext requestContext, ServerGroup[] serverGroups)
        {
            // Skips groups that convert to null, so the output keeps input order minus null
            // entries.
            List<GenericObject2> genericObject2 = new List<GenericObject2>();
            foreach (ServerGroup serverGroup in serverGroups)
            {
                GenericObject2 genericObject = ConvertToGenericObject2(requestContext, serverGroup);
                if (genericObject != null)
                {
                    genericObject2.Add(genericObject);
                }
            }
            return genericObject2.ToArray();
        }

        private static GenericObject2 ConvertToGenericObject2(IGeminiRequestContext requestContext, ServerGroup serverGroup)
        {
            if (serverGroup == null)
            {
                return null;
            }
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", serverGroup.Id));
            properties.Add(new ObjectProperty2("Name", serverGroup.Name));
            properties.Add(new ObjectProperty2("Description", serverGroup.Description));
            properties.Add(new ObjectProperty2("CreatedDate", serverGroup.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", serverGroup.LastModified));
            properties.Add(new ObjectProperty2("ParentServerGroupId", serverGroup.ParentId));

            // Splits on ';', trims each part and drops empty parts. For example, "a; b;;" becomes
            // ["a", "b"].
            string[] relationIdArray = (from r in serverGroup.RelationIds.Split(';') select r.Trim() into r where !string.IsNullOrEmpty(r) select r).ToArray();
            // Computed once and used twice: to pick PrivateViewGroup or PublicViewGroup, and to
            // decide whether to look up the user's private group id.
            bool hasPrivateViewGroupInRelations = ServerGroup.HasPrivateViewGroupInRelations(relationIdArray);
            // Create corresponding relation element name based on what structure type it is.
            string relationEntityName;
            if (ServerGroup.IsStructureTypeViewGroup(serverGroup.StructureType))
            {
                // Decide which relation element based on the ID 
                if (hasPrivateViewGroupInRelations)
                {
                    relationEntityName = "PrivateViewGroup";
                }
                else
                {
                    relationEntityName = "PublicViewGroup";
                }
            }
            else if (ServerGroup.IsStructureTypeViewLayoutGroup(serverGroup.StructureType))
            {
                relationEntityName = "ViewLayoutGroup";
            }
            else if (ServerGroup.IsStructureTypeFailoverGroup(serverGroup.StructureType))
            {
                relationEntityName = "FailoverServerGroup";
            }
            else if (ServerGroup.IsStructureTypeDRARIVELObjectGroup(serverGroup.StructureType))
            {
                relationEntityName = "DRARIVELObjectGroup";
            }
            else
            {
                // Any structure type not matched above is rejected, so a group of another type
                // cannot be returned through this method.
                throw new System.ArgumentException("Unsupported structure type for group: " + serverGroup.StructureType.ToString(), "serverGroup");
            }

            // Find the private view group Id of the current user, only if there is a private view group id
            string privateUserViewGroupId = string.Empty;
            // The lookup runs only when a private view group is present. Otherwise
            // privateUserViewGroupId stays empty and the filter below matches nothing for it.
            if (hasPrivateViewGroupInRelations)
            {
                privateUserViewGroupId = ServerGroup.QueryPrivateUserViewGroupId(requestContext, requestContext.UserDomainAccountName);
            }

            // Remove self and hide special Ids from the relation list.
            List<RelationProperty> relationIds = new List<RelationProperty>();
            // Drops the group's own id, the caller's private group id, the private view group root
            // and the three fixed top-level ids, so only ordinary related groups are listed.
            foreach (string relationId in relationIdArray.Where(r =>
                    !string.Equals(r, serverGroup.Id, System.StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(r, privateUserViewGroupId, System.StringComparison.OrdinalIgnoreCase) &&
                    !ServerGroup.IsPrivateViewGroupRoot(r) &&
                    !ServerGroup.IsSpecialType(r, "6A85FFC3-C134-4338-A072-024817CB5820") &&
                    !ServerGroup.IsSpecialType(r, "430C2FE2-B233-42DA-B508-1A22EF03383D") &&
                    !ServerGroup.IsSpecialType(r, "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683")
                ))
            {
                // Each relation is tagged with the group's own relation entity name, not with a
                // type looked up per related id.
                relationIds.Add(new RelationProperty(relationEntityName, relationId));
            }
            return new GenericObject2(serverGroup.Id, relationEntityName, properties.ToArray(), relationIds.ToArray());
        }

        internal static ServerGroup ConvertToServerGroup(ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            ServerGroup serverGroup = new ServerGroup();
            // Id defaults to an empty string when absent. Other absent properties keep whatever
            // ServerGroup's constructor sets.
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                serverGroup.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            else
            {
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
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                serverGroup.CreatedDate = GenericObjectHelper2.GetProperty<System.DateTime>(properties, "CreatedDate");
            }
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                serverGroup.LastModified = GenericObjectHelper2.GetProperty<System.DateTime>(properties, "LastModified");
            }
            if (GenericObjectHelper2.Contains(properties, "ParentServerGroupId"))
            {
                serverGroup.ParentId = GenericObjectHelper2.GetProperty<string>(properties, "ParentServerGroupId");
            }

            // Custom properties are passed on as given, including null.
            serverGroup.CustomProperties = customProperties;

            return serverGroup;
        }
    }
}
