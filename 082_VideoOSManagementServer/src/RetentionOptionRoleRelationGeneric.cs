/*
 * Translates retention-option-to-role relations between the generic object interface and
 * RetentionOptionRoleRelation instances, covering query, create, update and delete. Generic
 * property arrays are parsed into a relation, passed to static RetentionOptionRoleRelation
 * operations or a request-scoped component, and the result is converted back into a
 * GenericObject2. Each relation is keyed by its role id: the generic object id is IdRole, and that
 * same id is used for single lookups and deletes. The entity field IdRetention is exposed under
 * the generic property name "IdRetentionOption".
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Management.Handling;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This entity name matches the entityName checked in QueryObjectCollectionIds and the type
    /// name written into every converted GenericObject2.
    /// </summary>
    [EntityName("RetentionOptionRoleRelation")]
    internal class RetentionOptionRoleRelationGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id,
                                          string[] propertiesToLoad, int clientVersion)
        {
            // The id is treated as a role id, and entityName and propertiesToLoad are not
            // consulted, so all three properties come back; a null lookup result becomes a null
            // return.
            return ConvertToRetentionOptionRoleRelationGenericObject2(RetentionOptionRoleRelation.QueryRetentionOptionRoleRelationByRoleId(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad,
                                            int clientVersion)
        {
            // Each returned relation yields one generic object in the same order, and a null entry
            // stays null.
            return ConvertToRetentionOptionRoleRelationGenericObject2s(QueryRetentionOptionRoleRelationByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName,
                                                string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the collection under the ManagementServer parent is served; any other
            // combination returns null rather than an empty array, so callers must handle null.
            if (parentEntityName == "ManagementServer" && entityName == "RetentionOptionRoleRelation")
                return QueryRetentionOptionRoleRelationIds(requestContext);
            return null;
        }

        private static string[] QueryRetentionOptionRoleRelationIds(IGeminiRequestContext requestContext)
        {
            // The GENERIC_READ check runs before the component is created.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            string[] result;
            // The using block disposes the component even when the query throws, so the result is
            // captured in a local before returning.
            using (IRetentionOptionRoleRelationComponent component = requestContext.CreateRetentionOptionRoleRelationComponent())
                result = component.QueryRetentionOptionRoleRelationIds();
            return result;
        }

        private static RetentionOptionRoleRelation[] QueryRetentionOptionRoleRelationByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            RetentionOptionRoleRelation[] result;
            using (IRetentionOptionRoleRelationComponent component = requestContext.CreateRetentionOptionRoleRelationComponent())
                result = component.QueryRetentionOptionRoleRelationsByIds(ids);
            return result;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties,
                                           CustomProperty[] customProperties,
                                           int clientVersion)
        {
            // Only IdRole and IdRetention from the parsed properties are passed on; a supplied
            // RetentionName is not used when creating.
            RetentionOptionRoleRelation retentionOptionRoleRelation = ConvertToRetentionOptionRoleRelation(properties);
            retentionOptionRoleRelation = RetentionOptionRoleRelation.CreateRetentionOptionRoleRelation(requestContext, retentionOptionRoleRelation.IdRole, retentionOptionRoleRelation.IdRetention);
            return ConvertToRetentionOptionRoleRelationGenericObject2(retentionOptionRoleRelation);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties,
                                           int clientVersion)
        {
            RetentionOptionRoleRelation retentionOptionRoleRelation = ConvertToRetentionOptionRoleRelation(genericObject);

            // The role id identifies the relation being changed, while the retention id and name
            // are the values sent with it.
            retentionOptionRoleRelation = RetentionOptionRoleRelation.UpdateRetentionOptionRoleRelation(requestContext, retentionOptionRoleRelation.IdRole, retentionOptionRoleRelation.IdRetention, retentionOptionRoleRelation.RetentionName);
            return ConvertToRetentionOptionRoleRelationGenericObject2(retentionOptionRoleRelation);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string idRole, int clientVersion)
        {
            // The id parameter is the role id, matching the id given to each GenericObject2 during
            // conversion.
            RetentionOptionRoleRelation.DeleteRetentionOptionRoleRelation(requestContext, idRole);
        }

        private static GenericObject2 ConvertToRetentionOptionRoleRelationGenericObject2(RetentionOptionRoleRelation retentionOptionRoleRelation)
        {
            if (retentionOptionRoleRelation == null)
                return null;

            // IdRetention is published under the name "IdRetentionOption", which
            // ConvertToRetentionOptionRoleRelation reads back, so both names must stay in step.
            List<ObjectProperty2> properties = new List<ObjectProperty2>
                                             {
                                                 new ObjectProperty2("IdRole", retentionOptionRoleRelation.IdRole),
                                                 new ObjectProperty2("IdRetentionOption", retentionOptionRoleRelation.IdRetention),
                                                 new ObjectProperty2("RetentionName", retentionOptionRoleRelation.RetentionName)
                                             };
            // For example, a relation with IdRole "r1" becomes a generic object with id "r1", type
            // "RetentionOptionRoleRelation", three properties and a null final argument.
            return new GenericObject2(retentionOptionRoleRelation.IdRole, "RetentionOptionRoleRelation", properties.ToArray(), null);
        }

        private static GenericObject2[] ConvertToRetentionOptionRoleRelationGenericObject2s(RetentionOptionRoleRelation[] retentionOptionRoleRelations)
        {
            List<GenericObject2> objs = new List<GenericObject2>();

            foreach (RetentionOptionRoleRelation retentionOptionRoleRelation in retentionOptionRoleRelations)
                objs.Add(ConvertToRetentionOptionRoleRelationGenericObject2(retentionOptionRoleRelation));
            return objs.ToArray();
        }

        private static RetentionOptionRoleRelation ConvertToRetentionOptionRoleRelation(GenericObject2 genericObject)
        {
            return ConvertToRetentionOptionRoleRelation(genericObject.Properties);
        }

        private static RetentionOptionRoleRelation ConvertToRetentionOptionRoleRelation(ObjectProperty2[] properties)
        {
            RetentionOptionRoleRelation retentionOptionRoleRelation = new RetentionOptionRoleRelation();


            // A property absent from the array leaves that field as the constructor set it, so
            // partial property sets still produce a relation, just with unset fields.
            if (GenericObjectHelper2.Contains(properties, "IdRole"))
                retentionOptionRoleRelation.IdRole = GenericObjectHelper2.GetProperty<string>(properties, "IdRole");

            if (GenericObjectHelper2.Contains(properties, "IdRetentionOption"))
                retentionOptionRoleRelation.IdRetention = GenericObjectHelper2.GetProperty<string>(properties, "IdRetentionOption");

            if (GenericObjectHelper2.Contains(properties, "RetentionName"))
                retentionOptionRoleRelation.RetentionName = GenericObjectHelper2.GetProperty<string>(properties, "RetentionName");

            return retentionOptionRoleRelation;
        }
    }
}
