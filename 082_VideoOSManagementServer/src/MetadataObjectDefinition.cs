using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server implementation of a metadata object definition
    /// </summary>
    internal class MetadataObjectDefinition
    {
        /// <summary>
        /// Id of the metadata object definition (primary field)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Object root of the metadata object definition
        /// </summary>
        public string ObjectRoot { get; set; }

        /// <summary>
        /// Query all metadata object definition ids from database
        /// </summary>
        internal static string[] QueryMetadataObjectDefinitionIds(IGeminiRequestContext requestContext)
        {
            // Each read checks the license, then the read permission, before opening a component.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryObjectDefinitionIds();
            }
        }

        /// <summary>
        /// Query a metadata object definition by id from database
        /// </summary>
        internal static MetadataObjectDefinition QueryMetadataObjectDefinitionById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                // Returns whatever the component gives for an unknown id; the generic wrapper maps
                // null to null.
                return metaDataSearchComponent.QueryObjectDefinitionById(id);
            }
        }

        /// <summary>
        /// Query metadata object definitions from database
        /// </summary>
        internal static MetadataObjectDefinition[] QueryMetadataObjectDefinitionsByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryObjectDefinitionsByIds(ids);
            }
        }
    }
}
