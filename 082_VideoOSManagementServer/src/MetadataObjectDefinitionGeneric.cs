using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object support for metadata object definitions
    /// </summary>
    [EntityName("MetadataObjectDefinition")]
    internal class MetadataObjectDefinitionGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Query one metadata object definition
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">Id of the metadata object definition</param>
        /// <param name="propertiesToLoad">The properties within the metadata object definition to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>The metadata object definition.</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A missing object definition yields null rather than an exception.
            return ConvertObjectDefinitionToGenericObject2(MetadataObjectDefinition.QueryMetadataObjectDefinitionById(requestContext, id));
        }

        /// <summary>
        /// Query metadata object definition ids
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">Name of the parent entity</param>
        /// <param name="parentId">The parent id</param>
        /// <param name="propertiesToLoad">The properties - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>Metadata object definition ids - or null if not supported</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Object definitions are listed only under the management server; other parents give
            // null.
            if (parentEntityName == "ManagementServer" && entityName == "MetadataObjectDefinition")
            {
                return MetadataObjectDefinition.QueryMetadataObjectDefinitionIds(requestContext);
            }
            return null;
        }

        /// <summary>
        /// Query one or more metadata object definitions
        /// </summary>
        /// <param name="requestContext">The context in which the gemini request is made</param>
        /// <param name="ids">Array of metadata object definition ids</param>
        /// <param name="propertiesToLoad">The properties within the metadata object definition to load - not used</param>
        /// <param name="clientVersion">Client version of request</param>
        /// <returns>An array of metadata object definitions</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Null entries from the component stay as null objects in the output.
            return ConvertObjectDefinitionsToGenericObject2s(MetadataObjectDefinition.QueryMetadataObjectDefinitionsByIds(requestContext, ids));
        }

        /// <summary>
        /// Exposes Id and ObjectRoot only; ObjectRoot is passed through unchanged.
        /// </summary>
        private static GenericObject2 ConvertObjectDefinitionToGenericObject2(MetadataObjectDefinition objectDefinition)
        {
            if (objectDefinition == null) return null;

            List<ObjectProperty2> genericProperties = new List<ObjectProperty2>();

            genericProperties.Add(new ObjectProperty2("Id", objectDefinition.Id));
            genericProperties.Add(new ObjectProperty2("ObjectRoot", objectDefinition.ObjectRoot));

            return new GenericObject2(objectDefinition.Id, "MetadataObjectDefinition", genericProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertObjectDefinitionsToGenericObject2s(MetadataObjectDefinition[] objectDefinitions)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            // A null array throws; an empty array gives an empty result.
            foreach (MetadataObjectDefinition objectDefinition in objectDefinitions)
            {
                genericObjects.Add(ConvertObjectDefinitionToGenericObject2(objectDefinition));
            }
            return genericObjects.ToArray();
        }

        /// <summary>
        /// Not supported for this entity
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Object definitions are read-only; update, create and delete always throw.
            throw new NotSupportedException();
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
