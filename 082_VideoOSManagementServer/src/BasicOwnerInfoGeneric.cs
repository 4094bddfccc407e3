/*
 * Exposes owner info records through a generic object interface: incoming property arrays are
 * turned into BasicOwnerInfo values, handed to BasicOwnerInfo's static create, query, update and
 * delete methods or to a component created from the request context, and the results are turned
 * back into GenericObject2 values. Both directions use the same four property keys, Id, Name,
 * Property and Order, so renaming a key means changing both converters. The id list and the batch
 * read check GENERIC_READ before a component is created, and each component is disposed as soon as
 * its single call returns.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;

using VideoOS.Common.SharedTimeProfile;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Registered under the entity name "BasicOwnerInfo", which is also the type name written into
    /// every GenericObject2 this class returns.
    /// </summary>
    [EntityName("BasicOwnerInfo")]
    internal class BasicOwnerInfoGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// entityName, propertiesToLoad and clientVersion are not used, so every result carries all
        /// four properties whatever the caller asked to load.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToBasicOwnerInfoGenericObject2(BasicOwnerInfo.QueryBasicOwnerInfoById(requestContext, id));
        }

        /// <summary>
        /// The ids are passed through as given, and the returned array holds one GenericObject2 per
        /// record the component returns, in the same order.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToBasicOwnerInfoGenericObject2s(QueryBasicOwnerInfoByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName,
            string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the owner info collection under a ManagementServer parent is served; parentId
            // is ignored, and any other parent or entity pairing gets null rather than an empty
            // array.
            if (parentEntityName == "ManagementServer" &&
                entityName == "BasicOwnerInfo")
            {
                return QueryBasicOwnerInfoIds(requestContext);
            }

            return null;
        }

        private static string[] QueryBasicOwnerInfoIds(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            string[] result;
            // The using block disposes the component once the ids are read, so the result must be
            // copied out before the block ends, as it is here.
            using (var resource = requestContext.CreateBasicOwnerInfoComponent())
            {
                result = resource.QueryBasicOwnerInfoIds();
            }
            return result;
        }

        private static BasicOwnerInfo[] QueryBasicOwnerInfoByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            BasicOwnerInfo[] result;
            using (var resource = requestContext.CreateBasicOwnerInfoComponent())
            {
                result = resource.QueryBasicOwnerInfosByIds(ids);
            }
            return result;
        }

        /// <summary>
        /// Properties missing from the request leave the matching field at its default, which is
        /// then passed on to CreateBasicOwnerInfo; customProperties are ignored.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            BasicOwnerInfo basicOwnerInfo = ConvertToBasicOwnerInfo(properties);
            basicOwnerInfo = BasicOwnerInfo.CreateBasicOwnerInfo(requestContext, basicOwnerInfo.Id, basicOwnerInfo.Name, basicOwnerInfo.Property, basicOwnerInfo.Order);
            return ConvertToBasicOwnerInfoGenericObject2(basicOwnerInfo);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The id used for the update comes from the object's "Id" property, not from any other
            // id the GenericObject2 may carry.
            BasicOwnerInfo basicOwnerInfo = ConvertToBasicOwnerInfo(genericObject);
            basicOwnerInfo = BasicOwnerInfo.UpdateBasicOwnerInfo(requestContext, basicOwnerInfo.Id, basicOwnerInfo.Name, basicOwnerInfo.Property, basicOwnerInfo.Order);
            return ConvertToBasicOwnerInfoGenericObject2(basicOwnerInfo);
        }
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            BasicOwnerInfo.DeleteBasicOwnerInfo(requestContext, id);
        }

        /// <summary>
        /// A null record maps to null, so batch results can contain null entries.
        /// </summary>
        private static GenericObject2 ConvertToBasicOwnerInfoGenericObject2(BasicOwnerInfo basicOwnerInfo)
        {
            if (basicOwnerInfo == null)
            {
                return null;
            }
            List<ObjectProperty2> propertiesProperty = new List<ObjectProperty2>();

            propertiesProperty.Add(new ObjectProperty2("Id", basicOwnerInfo.Id));
            propertiesProperty.Add(new ObjectProperty2("Name", basicOwnerInfo.Name));
            propertiesProperty.Add(new ObjectProperty2("Property", basicOwnerInfo.Property));
            propertiesProperty.Add(new ObjectProperty2("Order", basicOwnerInfo.Order));

            // The GenericObject2 id mirrors the "Id" property, and no custom properties are
            // attached.
            return new GenericObject2(basicOwnerInfo.Id, "BasicOwnerInfo", propertiesProperty.ToArray(), null);
        }

        private static GenericObject2[] ConvertToBasicOwnerInfoGenericObject2s(BasicOwnerInfo[] basicOwnerInfos)
        {
            var resultList = new List<GenericObject2>();

            foreach (BasicOwnerInfo basicUser in basicOwnerInfos)
            {
                resultList.Add(ConvertToBasicOwnerInfoGenericObject2(basicUser));
            }

            return resultList.ToArray();
        }

        private static BasicOwnerInfo ConvertToBasicOwnerInfo(GenericObject2 genericObject)
        {
            return ConvertToBasicOwnerInfo(genericObject.Properties);
        }

        /// <summary>
        /// Each key is read only when present, so a partial property array yields a partially
        /// filled record; Order is read as a string like the other three.
        /// </summary>
        private static BasicOwnerInfo ConvertToBasicOwnerInfo(ObjectProperty2[] properties)
        {
            BasicOwnerInfo basicUser = new BasicOwnerInfo();
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                basicUser.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                basicUser.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }
            if (GenericObjectHelper2.Contains(properties, "Property"))
            {
                basicUser.Property = GenericObjectHelper2.GetProperty<string>(properties, "Property");
            }
            if (GenericObjectHelper2.Contains(properties, "Order"))
            {
                basicUser.Order = GenericObjectHelper2.GetProperty<string>(properties, "Order");
            }
            return basicUser;
        }
    }
}
