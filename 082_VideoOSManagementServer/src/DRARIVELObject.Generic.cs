/*
 * Adapts DRARIVELObject records to the generic object interface. Each read method fetches records
 * through DRARIVELObject's static queries and flattens them with ConvertToGenericObject2. Each
 * write method rebuilds a DRARIVELObject from the incoming properties with ConvertToDRARIVELObject
 * before calling the matching static create or update. A parent id that refers to the management
 * server, by entity name or by matching the home site id or a fixed id, is rewritten to one fixed
 * top group id before it reaches a query or create call. The class holds no state, so every member
 * works only on its arguments and the request context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Management.ServiceContracts;
using VideoOS.Management.Server.Messaging;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Server;
using VideoOS.Telemetry;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exposes plugin-defined objects through the generic object interface under the entity name
    /// "DRARIVELObject", mapping each one to and from a flat property list.
    /// </summary>
    [EntityName("DRARIVELObject")]
    internal sealed class DRARIVELObjectGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// The entity name, property filter and client version are not used here. A lookup that
        /// yields null returns null, because ConvertToGenericObject2 passes null through.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(DRARIVELObject.QueryDRARIVELObject(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Records that convert to null are dropped by ConvertToGenericObject2s, so the result
            // can be shorter than ids.
            return ConvertToGenericObject2s(DRARIVELObject.QueryDRARIVELObjectsByIds(requestContext, ids, true));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // For a parent entity named "ManagementServer" (in any letter case), the given
            // parentId is replaced by the fixed top group id; any other parent id passes through
            // unchanged.
            parentId = ConvertManagementServerIdToTopServerId(parentEntityName, parentId);
            DRARIVELObject[] drarivelObjects = DRARIVELObject.QueryDRARIVELObjects(requestContext, parentId, true);

            List<string> ids = new List<string>();

            // Only the ids are returned, in the order the query yields the records.
            foreach (DRARIVELObject drarivelObject in drarivelObjects)
            {
                ids.Add(drarivelObject.Id);
            }

            return ids.ToArray();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // An Id missing from the properties arrives here as an empty string; the other fields
            // keep the values the new object was constructed with.
            DRARIVELObject newItem = ConvertToDRARIVELObject(properties);
            // IsManagementServerId decides by the id value alone. The conversion call is then
            // given the entity name "ManagementServer", so it always returns the fixed top group
            // id.
            if (IsManagementServerId(requestContext, newItem.ParentGroupId))
            {
                newItem.ParentGroupId = ConvertManagementServerIdToTopServerId("ManagementServer", newItem.ParentGroupId);
            }
            // CreatedDate, LastModified and any relation data in the properties are not passed on;
            // the caller receives whatever the static create call returns.
            newItem = DRARIVELObject.CreateDRARIVELObject(requestContext, newItem.Id, newItem.ParentGroupId, newItem.Name, newItem.Kind, newItem.SubKind, newItem.PluginId, newItem.CustomData);

            return ConvertToGenericObject2(newItem);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id, Name and CustomData reach the update. Kind, SubKind, PluginId and any
            // parent group sent by the client are ignored.
            DRARIVELObject updateItem = ConvertToDRARIVELObject(genericObject.Properties);

            updateItem = DRARIVELObject.UpdateDRARIVELObject(requestContext, updateItem.Id, updateItem.Name, updateItem.CustomData);

            return ConvertToGenericObject2(updateItem);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // The lookup comes first so that an unknown id is reported as
            // DRARIVELObjectNotFoundException before the delete runs.
            if (DRARIVELObject.QueryDRARIVELObject(requestContext, id) == null)
            {
                throw new DRARIVELObjectNotFoundException();
            }
            DRARIVELObject.DeleteDRARIVELObject(requestContext, id);
        }

        private static bool IsManagementServerId(IGeminiRequestContext requestContext, string id)
        {
            Site site = Site.QueryHomeSiteNoSecurity(requestContext);
            // An id counts as the management server when it equals the home site's id or the fixed
            // id below, compared ordinally and case-insensitively; the site id written in lower
            // case still matches.
            if (String.Equals(id, site.Id, StringComparison.OrdinalIgnoreCase)
                || String.Equals(id, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        private static string ConvertManagementServerIdToTopServerId(string parentEntityName, string parentGroupId)
        {
            // Despite the parameter names, the result depends only on parentEntityName; the
            // incoming id is never inspected.
            if (String.Equals(parentEntityName, "ManagementServer", StringComparison.OrdinalIgnoreCase))
            {
                parentGroupId = "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683";
            }

            return parentGroupId;
        }

        private static GenericObject2[] ConvertToGenericObject2s(DRARIVELObject[] drarivelObjects)
        {
            List<GenericObject2> objs = new List<GenericObject2>();
            foreach (DRARIVELObject drarivelObject in drarivelObjects)
            {
                GenericObject2 obj = ConvertToGenericObject2(drarivelObject);
                if (obj != null)
                {
                    objs.Add(obj);
                }
            }
            return objs.ToArray();
        }

        private static GenericObject2 ConvertToGenericObject2(DRARIVELObject drarivelObject)
        {
            if (drarivelObject == null)
            {
                return null;
            }
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", drarivelObject.Id));
            properties.Add(new ObjectProperty2("Name", drarivelObject.Name));
            properties.Add(new ObjectProperty2("CreatedDate", drarivelObject.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", drarivelObject.LastModified));
            properties.Add(new ObjectProperty2("Kind", drarivelObject.Kind));
            properties.Add(new ObjectProperty2("SubKind", drarivelObject.SubKind));
            properties.Add(new ObjectProperty2("PluginId", drarivelObject.PluginId));
            properties.Add(new ObjectProperty2("CustomData", drarivelObject.CustomData));

            // RelationIds is split on ';' and each piece is trimmed. Blank pieces, such as the one
            // after a trailing ';', are skipped.
            string[] ids = drarivelObject.RelationIds.Split(new char[] { ';' });
            bool found = false;
            List<RelationProperty> relationProperties = new List<RelationProperty>();
            for (int i = 0; i < ids.Length; i++)
            {
                string id = ids[i].Trim();

                if (String.IsNullOrEmpty(id))
                {
                    continue;
                }

                // Scanning stops at the first id that IsSpecialType matches against the fixed top
                // group id, and that fixed id becomes ParentServerGroupId only if no earlier id
                // was seen. Example: "g1; g2" gives parent g1 and relations g1, g2; "g1;S;g3" with
                // S special gives parent g1 and relation g1 only; "S;g1" gives the fixed parent
                // and no relations.
                if (ServerGroup.IsSpecialType(id, "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683"))
                {
                    if (found)
                    {
                        break;
                    }
                    properties.Add(new ObjectProperty2("ParentServerGroupId", "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683"));
                    found = true;
                    break;
                }
                else
                {
                    // The first ordinary id becomes ParentServerGroupId. Every ordinary id before
                    // the stop, that first one included, is also listed as a DRARIVELObjectGroup
                    // relation.
                    if (!found)
                    {
                        properties.Add(new ObjectProperty2("ParentServerGroupId", id));
                        found = true;
                    }
                    relationProperties.Add(new RelationProperty("DRARIVELObjectGroup", id, true));
                }
            }

            // When RelationIds holds no usable id, no ParentServerGroupId property is emitted at
            // all.
            return new GenericObject2(drarivelObject.Id, "DRARIVELObject", properties.ToArray(), relationProperties.ToArray());
        }

        private static DRARIVELObject ConvertToDRARIVELObject(ObjectProperty2[] properties)
        {
            DRARIVELObject drarivelObject = new DRARIVELObject();

            // Id is the only property given a fallback (an empty string). An absent optional
            // property leaves its field as constructed rather than clearing it.
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                drarivelObject.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            else
            {
                drarivelObject.Id = string.Empty;
            }
            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                drarivelObject.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                drarivelObject.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                drarivelObject.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }
            if (GenericObjectHelper2.Contains(properties, "Kind"))
            {
                drarivelObject.Kind = GenericObjectHelper2.GetProperty<string>(properties, "Kind");
            }
            if (GenericObjectHelper2.Contains(properties, "SubKind"))
            {
                drarivelObject.SubKind = GenericObjectHelper2.GetProperty<string>(properties, "SubKind");
            }
            if (GenericObjectHelper2.Contains(properties, "PluginId"))
            {
                drarivelObject.PluginId = GenericObjectHelper2.GetProperty<string>(properties, "PluginId");
            }
            // The property name ParentServerGroupId maps to the ParentGroupId field, matching the
            // property ConvertToGenericObject2 emits.
            if (GenericObjectHelper2.Contains(properties, "ParentServerGroupId"))
            {
                drarivelObject.ParentGroupId = GenericObjectHelper2.GetProperty<string>(properties, "ParentServerGroupId");
            }
            if (GenericObjectHelper2.Contains(properties, "CustomData"))
            {
                drarivelObject.CustomData = GenericObjectHelper2.GetProperty<string>(properties, "CustomData");
            }

            return drarivelObject;
        }
    }
}
