/*
 * Serves read and visibility-update requests for metadata search categories by delegating to a
 * metadata search component created from the request context. Every method validates the metadata
 * search license first and then checks a read or edit permission before the component is touched.
 * Each call creates its own component and disposes it on exit. An update writes the new
 * visibility, reads the category back, and records an audit entry when that read-back finds the
 * category.
 */
using System;
using VideoOS.Management.Common;
using System.Linq;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;
using VideoOS.MetadataSearch.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server implementation of a metadata category
    /// </summary>
    internal class MetadataCategory
    {
        /// <summary>
        /// Id of the metadata category (primary field)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// If true, the category is visible in the interface
        /// </summary>
        public bool? Visibility { get; set; }

        /// <summary>
        /// Query a metadata category by id from database
        /// </summary>
        internal static MetadataCategory QueryCategoryById(IGeminiRequestContext requestContext, string id)
        {
            // The license is validated before the permission check, so an unlicensed server
            // rejects the call whatever the caller's rights are.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            // The component lives only for this call and is disposed when the using block exits,
            // even if the query throws; its result is passed back unchanged.
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryCategoryById(id);
            }
        }

        /// <summary>
        /// Query metadata categories from database
        /// </summary>
        internal static MetadataCategory[] QueryCategoriesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            // Same license-then-read-permission order as the single lookup; the ids array goes to
            // the component as given, with no validation here.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryCategoriesByIds(ids);
            }
        }

        /// <summary>
        /// Query all metadata category ids from database
        /// </summary>
        internal static string[] QueryCategoryIds(IGeminiRequestContext requestContext)
        {
            // Takes no filter: the full id list comes straight from the component, which is
            // disposed before the array reaches the caller.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryCategoryIds();
            }
        }

        /// <summary>
        /// Update metadata category with new details
        /// </summary>
        internal static MetadataCategory UpdateCategory(IGeminiRequestContext requestContext, string id, bool? visibility)
        {
            // The order is license, then argument validation, then edit permission, so malformed
            // arguments are reported before the permission check runs.
            requestContext.ValidateMetadataSearchLicense();
            // id is passed by ref, so the update, read-back and audit below all use whatever value
            // the validator leaves in it.
            ValidateCategoryParameters(ref id, ref visibility);
            requestContext.CheckEditMetadataConfigurationPermission();

            MetadataCategory metadataCategory = null;
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                // visibility.Value throws if visibility is still null; the read-back runs on the
                // same component instance that just did the write.
                metaDataSearchComponent.UpdateCategoryVisibility(id, visibility.Value);
                metadataCategory = metaDataSearchComponent.QueryCategoryById(id);
            }

            // When the read-back finds no category, nothing is audited and null is returned.
            if (metadataCategory != null)
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    // The description lookup is keyed by Guid, so only ids that parse as one are
                    // audited; for any other id the update stands but no entry is logged.
                    if (Guid.TryParse(id, out Guid categoryId))
                    {
                        logManager.LogEntryAuditLogger.AuditMetadataSearchCategoryVisibilityChanged(id, Categories.GetValue(categoryId), visibility.Value, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                }
            }

            return metadataCategory;
        }

        /// <summary>
        /// Argument checks for the update; because id is a ref parameter, the caller continues with
        /// the value Validation.CheckObjectId leaves in it.
        /// </summary>
        private static void ValidateCategoryParameters(ref string id, ref bool? visibility)
        {
            Validation.CheckObjectId(ref id, "id", false);
            Validation.CheckBooleanValue(visibility, "visibility", false);
        }
    }
}
