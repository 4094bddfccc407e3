/*
 * Exposes metadata search paths as read-only generic objects named "MetadataSearchPath". Reads go
 * through the static MetadataSearchPath queries, which apply the license and permission checks.
 * Each path is converted to a GenericObject2 with Id, SearchPath and PropertyId properties. The
 * write methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("MetadataSearchPath")]
    internal class MetadataSearchPathGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // An unknown id gives null, since the converter returns null for a null path.
            return ConvertSearchPathToGenericObject2(MetadataSearchPath.QueryMetadataSearchPathById(requestContext, id));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Paths are listed only as children of an object definition, and parentId is that
            // definition's id. Any other parent or entity name returns null.
            if (parentEntityName == "MetadataObjectDefinition" && entityName == "MetadataSearchPath")
            {
                return MetadataSearchPath.QueryMetadataSearchPathIdsByObjectDefinitionId(requestContext, parentId);
            }
            return null;
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Entries are converted in the order the component returns them.
            return ConvertSearchPathsToGenericObject2s(MetadataSearchPath.QueryMetadataSearchPathsByIds(requestContext, ids));
        }

        #region Private methods
        private static GenericObject2 ConvertSearchPathToGenericObject2(MetadataSearchPath searchPath)
        {
            if (searchPath == null)
                return null;
            var propertyList = new List<ObjectProperty2>();
            propertyList.Add(new ObjectProperty2(nameof(MetadataSearchPath.Id), searchPath.Id));
            // The Path member is published under the name SearchPath, so clients must use that
            // name rather than Path.
            propertyList.Add(new ObjectProperty2("SearchPath", searchPath.Path));
            propertyList.Add(new ObjectProperty2("PropertyId", searchPath.PropertyId));
            
            // The path id serves both as the object id and as the Id property.
            return new GenericObject2(searchPath.Id,
                "MetadataSearchPath",
                propertyList.ToArray(),
                null);
        }

        /// <summary>
        /// Paths that were not found stay in the result as null elements, unlike DRARIVELActionGeneric,
        /// which drops them.
        /// </summary>
        private static GenericObject2[] ConvertSearchPathsToGenericObject2s(MetadataSearchPath[] searchPaths)
        {
            var searchPathList = new List<GenericObject2>();
            foreach (var item in searchPaths)
            {
                searchPathList.Add(ConvertSearchPathToGenericObject2(item));
            }
            return searchPathList.ToArray();
        }

        /// <summary>
        /// Search paths cannot be created, updated or deleted through this interface.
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
