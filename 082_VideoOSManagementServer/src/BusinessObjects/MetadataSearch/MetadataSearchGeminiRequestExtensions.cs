/*
 * Extension methods on the request context that guard metadata search configuration. Two of them
 * check permissions on the root object of the metadata search security namespace. The third checks
 * the license, which needs both the search categories feature and at least one licensed category
 * parameter.
 */
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.BusinessObjects.MetadataSearch
{
    internal static class MetadataSearchGeminiRequestExtensions
    {
        /// <summary>
        /// Parameter value that marks a category as licensed; it is compared by exact string
        /// equality.
        /// </summary>
        private const string Licensed = "1";

        public static void CheckEditMetadataConfigurationPermission(this IGeminiRequestContext requestContext)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.MetadataSearch, "EDIT_METADATA_SEARCHCONF", "/");
        }

        public static void CheckReadMetadataConfigurationPermission(this IGeminiRequestContext requestContext)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.MetadataSearch, "GENERIC_READ", "/");
        }

        public static void ValidateMetadataSearchLicense(this IGeminiRequestContext requestContext)
        {
            // Because of the short circuit, the category parameters are only read when the feature
            // itself is licensed; either failure raises FeatureNotLicensedException.
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SearchCategories") || !requestContext.IsAnyMetadataCategoryLicensed())
            {
                throw new FeatureNotLicensedException();
            }
        }

        /// <summary>
        /// Reads the three category parameters in turn, keyed by fixed GUID strings, and stops at
        /// the first whose value is exactly "1". A parameter that cannot be read counts as not
        /// licensed, as does any other value.
        /// </summary>
        private static bool IsAnyMetadataCategoryLicensed(this IGeminiRequestContext requestContext)
        {
            string firstCategoryOn = null;
            string secondCategoryOn = null;
            string thirdCategoryOn = null;
            if (GeminiApplicationCore.FeatureCacheManager.TryGetFeatureParameterValue(requestContext, "SearchCategories", "7C4765C6-BD67-45A1-9E0B-84313207379C", out firstCategoryOn) && firstCategoryOn == Licensed)
                return true;
            if (GeminiApplicationCore.FeatureCacheManager.TryGetFeatureParameterValue(requestContext, "SearchCategories", "DE799EAA-7564-4882-8E86-B0FA85919559", out secondCategoryOn) && secondCategoryOn == Licensed)
                return true;
            return GeminiApplicationCore.FeatureCacheManager.TryGetFeatureParameterValue(requestContext, "SearchCategories", "4E22B171-B878-4751-8184-DD87B2DD65F1", out thirdCategoryOn) && thirdCategoryOn == Licensed;
        }
    }
}
