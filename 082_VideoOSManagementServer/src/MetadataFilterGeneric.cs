using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for metadata filters
    /// </summary>
    [EntityName("MetadataFilter")]
    internal class MetadataFilterGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query one metadata filter
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">Id of the metadata filter</param>
        /// <param name="propertiesToLoad">The properties within the metadata filter to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The metadata filter.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A missing filter yields null rather than an exception.
            return ConvertMetadataFilterToGenericObject2(MetadataFilter.QueryFilterById(requestContext, id));
        }

        /// <summary>
        /// Query metadata filter ids
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">Name of the parent entity</param>
        /// <param name="parentId">The parent id</param>
        /// <param name="propertiesToLoad">The properties - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>Metadata filter ids - or null if not supported</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Filters are listed only under a category, with parentId used as the category id;
            // other parents give null.
            if (parentEntityName == "MetadataCategory" && entityName == "MetadataFilter")
            {
                return MetadataFilter.QueryFilterIdsByCategoryId(requestContext, parentId);
            }
            return null;
        }

        /// <summary>
        /// Query one or more metadata filters
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="ids">Array of metadata filter ids</param>
        /// <param name="propertiesToLoad">The properties within the metadata filter to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>An array of metadata filters</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries stay as null objects, so output positions follow the component's array.
            return ConvertMetadataFiltersToGenericObject2s(MetadataFilter.QueryFiltersByIds(requestContext, ids));
        }

        /// <summary>
        /// Update one metadata filter
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="genericObject">The object to store ('visibility' as parameter)</param>
        /// <param name="customProperties">Array of custom metadata - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The update metadata filter.</returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            MetadataFilter metadataFilter = ConvertGenericObject2ToMetadataFilter(genericObject);
            // Missing Id or Visibility arrive as null and are rejected by UpdateFilterVisibility's
            // validation.
            metadataFilter = MetadataFilter.UpdateFilterVisibility(requestContext, metadataFilter.Id, metadataFilter.Visibility);
            return ConvertMetadataFilterToGenericObject2(metadataFilter);
        }

        /// <summary>
        /// Visibility.Value throws if a filter comes back with null visibility, so stored filters
        /// must always have one.
        /// </summary>
        private static GenericObject2 ConvertMetadataFilterToGenericObject2(MetadataFilter metadataFilter)
        {
            if (metadataFilter == null) return null;

            List<ObjectProperty2> genericProperties = new List<ObjectProperty2>();

            genericProperties.Add(new ObjectProperty2("Id", metadataFilter.Id));
            genericProperties.Add(new ObjectProperty2("Visibility", metadataFilter.Visibility.Value));

            return new GenericObject2(metadataFilter.Id, "MetadataFilter", genericProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertMetadataFiltersToGenericObject2s(MetadataFilter[] metadataFilters)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // A null array throws; an empty array gives an empty result.
            foreach (MetadataFilter metadataFilter in metadataFilters)
            {
                genericObjects.Add(ConvertMetadataFilterToGenericObject2(metadataFilter));
            }
            return genericObjects.ToArray();
        }

        private static MetadataFilter ConvertGenericObject2ToMetadataFilter(GenericObject2 genericObject)
        {
            var metadataFilter = new MetadataFilter();

            if (GenericObjectHelper2.Contains(genericObject.Properties, "Id"))
            {
                metadataFilter.Id = GenericObjectHelper2.GetProperty<string>(genericObject.Properties, "Id");
            }
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Visibility"))
            {
                // A non-boolean Visibility value fails on this read before any license or
                // permission check.
                metadataFilter.Visibility = GenericObjectHelper2.GetProperty<bool>(genericObject.Properties, "Visibility");
            }

            return metadataFilter;
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        GenericObject2 IGenericObjectSupport2.CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Filters cannot be created or deleted; these members are reachable only through the
            // interface.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        void IGenericObjectSupport2.DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }
    }
}
