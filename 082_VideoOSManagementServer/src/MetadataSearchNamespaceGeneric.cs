/*
 * Exposes metadata search namespaces as read-only generic objects named "MetadataSearchNamespace".
 * Lookups by id, by a list of ids and as children of the management server go to the static
 * MetadataSearchNamespace queries. Each result is converted to a GenericObject2 with Id, Prefix
 * and Uri properties. Create, update and delete all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("MetadataSearchNamespace")]
    internal class MetadataSearchNamespaceGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null result from the lookup is passed through as null.
            return ConvertMetadataSearchNamespaceToGenericObject2(MetadataSearchNamespace.QueryMetadataSearchNamespaceById(requestContext, id));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the ManagementServer parent with this entity name has children. Any other
            // combination returns null rather than an empty array, and parentId is not used.
            if (parentEntityName == "ManagementServer" && entityName == "MetadataSearchNamespace")
            {
                return MetadataSearchNamespace.QueryMetadataSearchNamespaceIds(requestContext);
            }
            return null;
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // The ids are passed on as given, and conversion keeps one entry for each namespace
            // returned.
            return ConvertMetadataSearchNamespaceToGenericObject2s(MetadataSearchNamespace.QueryMetadataSearchNamespacesByIds(requestContext, ids));
        }

        #region Private methods
        private static GenericObject2 ConvertMetadataSearchNamespaceToGenericObject2(MetadataSearchNamespace metadataSearchNamespace)
        {
            if (metadataSearchNamespace == null)
                return null;
            var propertyList = new List<ObjectProperty2>();
            propertyList.Add(new ObjectProperty2(nameof(MetadataSearchNamespace.Id), metadataSearchNamespace.Id));
            propertyList.Add(new ObjectProperty2("Prefix", metadataSearchNamespace.Prefix));
            // Uri is published as its string form, so clients receive text rather than a Uri
            // object.
            propertyList.Add(new ObjectProperty2("Uri", metadataSearchNamespace.Uri.ToString()));
            return new GenericObject2(metadataSearchNamespace.Id,
                "MetadataSearchNamespace",
                propertyList.ToArray(),
                null);
        }

        private static GenericObject2[] ConvertMetadataSearchNamespaceToGenericObject2s(MetadataSearchNamespace[] metadataSearchNamespaces)
        {
            var metadataSearchNamespaceList = new List<GenericObject2>();
            foreach (var item in metadataSearchNamespaces)
            {
                // Null entries are kept in place, so the output has the same length and order as
                // the input.
                metadataSearchNamespaceList.Add(ConvertMetadataSearchNamespaceToGenericObject2(item));
            }
            return metadataSearchNamespaceList.ToArray();
        }

        /// <summary>
        /// This entity cannot be written through the generic interface, and all three write methods
        /// throw the same exception.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
