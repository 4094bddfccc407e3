/*
 * Holds one metadata search path and offers static lookups of paths by object definition, by id
 * and by a list of ids. Each lookup validates the metadata search license first, then checks read
 * permission for metadata configuration. Only after both does it open a metadata search component,
 * which the using block disposes before the method returns.
 */
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class to hold information about a meta data search path
    /// </summary>
    class MetadataSearchPath
    {
        /// <summary>
        /// Id of the path
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// A single path to a location within a <see cref="MetadataDocument"/>
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Id of the property type
        /// </summary>
        public string PropertyId { get; set; }

        /// <summary>
        /// Returns the ids of the paths that belong to the given object definition. The id is
        /// handed to the component with no validation here.
        /// </summary>
        internal static string[] QueryMetadataSearchPathIdsByObjectDefinitionId(IGeminiRequestContext requestContext, string objectDefinitionId)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metadataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metadataSearchComponent.QuerySearchPathIdsByObjectDefinitionId(objectDefinitionId);
            }
        }

        /// <summary>
        /// The returned path object is used after the component that produced it has been disposed.
        /// </summary>
        internal static MetadataSearchPath QueryMetadataSearchPathById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metadataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                var searchPath = metadataSearchComponent.QuerySearchPathById(id);
                return searchPath;
            }
        }

        /// <summary>
        /// The array from the component is returned unchanged, so MetadataSearchPathGeneric gets
        /// whatever null entries it contains.
        /// </summary>
        internal static MetadataSearchPath[] QueryMetadataSearchPathsByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metadataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                var searchPaths = metadataSearchComponent.QuerySearchPathsByIds(ids);
                return searchPaths;
            }
        }

    }
}
