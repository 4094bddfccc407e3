using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.MetadataSearch;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server-side placeholder class - metadata search namespace is not implemented in Management Server from VMS 2026 R1
    /// </summary>
    internal class MetadataSearchNamespace
    {
        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        internal static string[] QueryMetadataSearchNamespaceIds(IGeminiRequestContext requestContext)
        {
            // The checks still run, so an unlicensed or unauthorized caller fails, while others
            // always get an empty list.
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            return Array.Empty<string>();
        }

        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        internal static MetadataSearchNamespace QueryMetadataSearchNamespaceById(IGeminiRequestContext requestContext, string id)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            // Always null for any id, once the license and permission checks pass.
            return null;
        }

        /// <summary>
        /// Not implemented in Management Server
        /// </summary>
        internal static MetadataSearchNamespace[] QueryMetadataSearchNamespacesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.ValidateMetadataSearchLicense();
            requestContext.CheckReadMetadataConfigurationPermission();
            // Always empty regardless of ids; an empty array rather than null keeps callers that
            // enumerate the result working.
            return Array.Empty<MetadataSearchNamespace>();
        }
    }
}
