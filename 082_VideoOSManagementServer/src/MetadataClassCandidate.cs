using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Metadata class candidate (pseudo-entity to support the MetadataSearchSelector user control in PRIBEZO)
    /// </summary>
    internal class MetadataClassCandidate
    {
        /// <summary>
        /// Id of the metadata class candidate (primary field)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Human-readable name of the metadata class candidate
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Query a metadata class candidate by id from database
        /// </summary>
        internal static MetadataClassCandidate QueryClassCandidateById(IGeminiRequestContext requestContext, string id)
        {
            // Every query checks the license, then the read-configuration permission, before
            // opening a component.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryClassCandidateById(id);
            }
        }

        /// <summary>
        /// Query metadata class candidates from database
        /// </summary>
        internal static MetadataClassCandidate[] QueryClassCandidatesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryClassCandidatesByIds(ids);
            }
        }

        /// <summary>
        /// Query all metadata class candidate ids from database filtered by category id
        /// </summary>
        internal static string[] QueryClassCandidateIdsByCategoryId(IGeminiRequestContext requestContext, string categoryId)
        {
            // The category id is passed through unvalidated; matching is left to the component.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryClassCandidateIdsByCategoryId(categoryId);
            }
        }
    }
}
