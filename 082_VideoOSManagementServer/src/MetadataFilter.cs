/*
 * Serves read and visibility-update requests for metadata search filters through a per-call
 * metadata search component obtained from the request context. Each method validates the metadata
 * search license first, then checks a read or edit permission. An update writes the visibility,
 * re-reads the filter with the same component, and writes an audit entry only if the filter is
 * found and its id parses as a Guid.
 */
using System;
using VideoOS.MetadataSearch.Common;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server implementation of a metadata filter
    /// </summary>
    internal class MetadataFilter
    {
        /// <summary>
        /// Id of the metadata filter (primary field)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// If true, the filter is visible in the interface
        /// </summary>
        public bool? Visibility { get; set; }

        /// <summary>
        /// Query a metadata filter by id from database
        /// </summary>
        internal static MetadataFilter QueryFilterById(IGeminiRequestContext requestContext, string id)
        {
            // License before permission: an unlicensed server fails the call before the caller's
            // rights are looked at.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            // The component is disposed when the using block exits, including when the query
            // throws; its result is returned unchanged.
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryFilterById(id);
            }
        }

        /// <summary>
        /// Query metadata filters from database
        /// </summary>
        internal static MetadataFilter[] QueryFiltersByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            // The ids array is passed to the component as given; this method adds no checks of its
            // own.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryFiltersByIds(ids);
            }
        }

        /// <summary>
        /// Query all metadata filter ids for a category id from database
        /// </summary>
        internal static string[] QueryFilterIdsByCategoryId(IGeminiRequestContext requestContext, string categoryId)
        {
            // Returns the ids of the filters under the given category id; nothing here checks that
            // the category exists.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                return metaDataSearchComponent.QueryFilterIdsByCategoryId(categoryId);
            }
        }

        /// <summary>
        /// Update metadata filter with new details
        /// </summary>
        internal static MetadataFilter UpdateFilterVisibility(IGeminiRequestContext requestContext, string id, bool? visibility)
        {
            // License, then argument checks, then edit permission, so bad arguments are reported
            // before the permission check runs.
            requestContext.ValidateMetadataSearchLicense();
            // id is passed by value, so the update below always uses the id exactly as the caller
            // supplied it.
            Validation.CheckObjectId(id, nameof(id), false);
            Validation.CheckBooleanValue(visibility, nameof(visibility), false);
            requestContext.CheckEditMetadataConfigurationPermission();

            MetadataFilter filter;
            using (IMetadataSearchComponent metaDataSearchComponent = requestContext.CreateMetadataSearchComponent())
            {
                // visibility.Value throws if visibility is null; the read-back uses the same
                // component instance that performed the write.
                metaDataSearchComponent.UpdateFilterVisibility(id, visibility.Value);
                filter = metaDataSearchComponent.QueryFilterById(id);
            }

            // A missing filter on read-back skips the audit and null is returned.
            if (filter != null)
            {
                using (VmoLogManager logManager = new VmoLogManager(requestContext))
                {
                    // The description lookup takes a Guid, so a non-Guid id leaves the update in
                    // place but writes no audit entry.
                    if (Guid.TryParse(id, out Guid filterId))
                    {
                        logManager.LogEntryAuditLogger.AuditMetadataSearchFilterVisibilityChanged(id, Filters.GetValue(filterId), visibility.Value, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                }
            }

            // The re-read filter is returned rather than one built from the arguments.
            return filter;
        }
    }
}
