using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server implementation of a metadata property
    /// </summary>
    internal class MetadataProperty
    {
        /// <summary>
        /// Id of the metadata property (primary field)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Human-readable name of the metadata property
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Query all metadata property ids from database filtered by filter id
        /// </summary>
        internal static string[] QueryMetadataPropertyIdsByFilterId(IGeminiRequestContext requestContext, string filterId)
        {
            // The filter id is passed through unvalidated after the license and permission checks.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryPropertyIdsByFilterId(filterId);
            }
        }

        /// <summary>
        /// Query a metadata property by id from database
        /// </summary>
        internal static MetadataProperty QueryMetadataPropertyById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                // Returns whatever the component gives for an unknown id; the wrapper maps null to
                // null.
                return metaDataSearchComponent.QueryPropertyById(id);
            }
        }

        /// <summary>
        /// Query metadata properties from database
        /// </summary>
        internal static MetadataProperty[] QueryMetadataPropertiesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryPropertiesByIds(ids);
            }
        }
    }
}
