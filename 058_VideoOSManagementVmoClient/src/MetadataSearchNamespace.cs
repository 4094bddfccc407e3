using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// For a metadata file - settle namespaces to be able to use the XPath - prefixed lookups.
    /// </summary>
    [VideoOS.Management.Common.EntityNameAttribute("MetadataSearchNamespace")]
    [Obsolete("Metadata search namespaces are not used anymore. Query methods on this class will return null or empty arrays. " +
        "We are keeping the method for backwards compatibility reasons.")]
    public class MetadataSearchNamespace : VmoObjectGuidBased
    {
        /// <summary>
        /// The type is marked obsolete but can still be built by the repository. Existing code that
        /// refers to it still compiles, with a warning.
        /// </summary>
        internal MetadataSearchNamespace(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the prefix.
        /// </summary>
        public string Prefix
        {
            // Read-only, like Uri. Both read the stored property by key as the other types do.
            get { return GetPropertyValue<string>("Prefix"); }
        }
        /// <summary>
        /// Gets the URI.
        /// </summary>
        public string Uri
        {
            get { return GetPropertyValue<string>("Uri"); }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataSearchNamespace.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataSearchNamespace has not been created on server</exception>
        public void Refresh()
        {
            // Still guarded like the live metadata types: the object must exist, and the server
            // must be v20_2 or later.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
