using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for metadata categories
    /// </summary>
    [EntityName("MetadataCategory")]
    internal class MetadataCategoryGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query one metadata category
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">Id of the metadata category</param>
        /// <param name="propertiesToLoad">The properties within the metadata category to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The metadata category.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A missing category yields null rather than an exception, because the converter maps
            // null to null.
            return ConvertMetadataCategoryToGenericObject2(MetadataCategory.QueryCategoryById(requestContext, id));
        }

        /// <summary>
        /// Query metadata category ids
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">Name of the parent entity</param>
        /// <param name="parentId">The parent id</param>
        /// <param name="propertiesToLoad">The properties - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>Metadata category ids - or null if not supported</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Categories are listed only under the management server; any other parent or entity
            // name gives null, meaning not supported here.
            if (parentEntityName == "ManagementServer" && entityName == "MetadataCategory")
            {
                return MetadataCategory.QueryCategoryIds(requestContext);
            }
            return null;
        }

        /// <summary>
        /// Query one or more metadata categories
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="ids">Array of metadata category ids</param>
        /// <param name="propertiesToLoad">The properties within the metadata category to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>An array of metadata categories</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries from the component stay in the result as null objects, so result
            // positions follow the returned array.
            return ConvertMetadataCategoriesToGenericObject2s(MetadataCategory.QueryCategoriesByIds(requestContext, ids));
        }

        /// <summary>
        /// Update one metadata category
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="genericObject">The object to store ('visibility' as parameter)</param>
        /// <param name="customProperties">Array of custom metadata - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The update metadata category.</returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // A property missing from the generic object leaves Id or Visibility null;
            // UpdateCategory's validation then rejects it.
            MetadataCategory metadataCategory = ConvertToMetadataCategory(genericObject);
            metadataCategory = MetadataCategory.UpdateCategory(requestContext, metadataCategory.Id, metadataCategory.Visibility);
            return ConvertMetadataCategoryToGenericObject2(metadataCategory);
        }

        /// <summary>
        /// Visibility.Value throws if a category comes back with a null visibility, so stored
        /// categories must always have one.
        /// </summary>
        private static GenericObject2 ConvertMetadataCategoryToGenericObject2(MetadataCategory metadataCategory)
        {
            if (metadataCategory == null) return null;

            List<ObjectProperty2> genericProperties = new List<ObjectProperty2>();

            genericProperties.Add(new ObjectProperty2("Id", metadataCategory.Id));
            genericProperties.Add(new ObjectProperty2("Visibility", metadataCategory.Visibility.Value));

            // Child collections are passed as null; a category exposes only Id and Visibility.
            return new GenericObject2(metadataCategory.Id, "MetadataCategory", genericProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertMetadataCategoriesToGenericObject2s(MetadataCategory[] metadataCategories)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // A null array from the component throws here; an empty array gives an empty result.
            foreach (MetadataCategory metadataCategory in metadataCategories)
            {
                genericObjects.Add(ConvertMetadataCategoryToGenericObject2(metadataCategory));
            }
            return genericObjects.ToArray();
        }

        private static MetadataCategory ConvertToMetadataCategory(GenericObject2 genericObject)
        {
            var metadataCategory = new MetadataCategory();

            // Properties are copied only when present, so other properties in the generic object
            // are ignored.
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Id"))
            {
                metadataCategory.Id = GenericObjectHelper2.GetProperty<string>(genericObject.Properties, "Id");
            }
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Visibility"))
            {
                // GetProperty is read as bool, so a non-boolean Visibility value fails here before
                // any permission check.
                metadataCategory.Visibility = GenericObjectHelper2.GetProperty<bool>(genericObject.Properties, "Visibility");
            }

            return metadataCategory;
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }
    }
}
