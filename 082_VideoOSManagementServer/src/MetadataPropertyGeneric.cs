using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for metadata properties
    /// </summary>
    [EntityName("MetadataProperty")]
    internal class MetadataPropertyGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query one metadata property
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">Id of the metadata property</param>
        /// <param name="propertiesToLoad">The properties within the metadata property to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The metadata property.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A missing property yields null rather than an exception.
            return ConvertPropertyToGenericObject2(MetadataProperty.QueryMetadataPropertyById(requestContext, id));
        }

        /// <summary>
        /// Query metadata property ids
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">Name of the parent entity</param>
        /// <param name="parentId">The parent id</param>
        /// <param name="propertiesToLoad">The properties - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>Metadata property ids - or null if not supported</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Properties are listed only under a filter, with parentId used as the filter id;
            // other parents give null.
            if (parentEntityName == "MetadataFilter" && entityName == "MetadataProperty")
            {
                return MetadataProperty.QueryMetadataPropertyIdsByFilterId(requestContext, parentId);
            }
            return null;
        }

        /// <summary>
        /// Query one or more metadata properties
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="ids">Array of metadata property ids</param>
        /// <param name="propertiesToLoad">The properties within the metadata property to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>An array of metadata properties</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries stay as null objects in the output.
            return ConvertPropertiesToGenericObject2s(MetadataProperty.QueryMetadataPropertiesByIds(requestContext, ids));
        }

        /// <summary>
        /// Exposes Id and Name only.
        /// </summary>
        private static GenericObject2 ConvertPropertyToGenericObject2(MetadataProperty property)
        {
            if (property == null) return null;

            List<ObjectProperty2> genericProperties = new List<ObjectProperty2>();

            genericProperties.Add(new ObjectProperty2("Id", property.Id));
            genericProperties.Add(new ObjectProperty2("Name", property.Name));

            return new GenericObject2(property.Id, "MetadataProperty", genericProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertPropertiesToGenericObject2s(MetadataProperty[] properties)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // A null array throws; an empty array gives an empty result.
            foreach (MetadataProperty property in properties)
            {
                genericObjects.Add(ConvertPropertyToGenericObject2(property));
            }
            return genericObjects.ToArray();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties are read-only; create, update and delete always throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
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
