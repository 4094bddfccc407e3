using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Metadata Object Definition. When metadata is produced, it has some root node, where namespaces apply. At that point there are none.
    /// A specification of parent object belongs only un Search Paths
    /// </summary>
    [VideoOS.Management.Common.EntityNameAttribute("MetadataObjectDefinition")]
    public class MetadataObjectDefinition : VmoObjectGuidBased
    {
        internal MetadataObjectDefinition(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Search paths are loaded through LoadSearchPaths when the collection asks for them,
            // not when this object is built.
            SearchPaths = new MetadataSearchPathCollection(LoadSearchPaths, this, isInitialized);
        }

        private MetadataSearchPath[] LoadSearchPaths(bool refreshCachedObjects)
        {
            // Search paths are children keyed by this definition's Id.
            return Repositories.GetObjectsByParentId<MetadataObjectDefinition, MetadataSearchPath>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Gets metadata search paths related to this object definition.
        /// </summary>
        public MetadataSearchPathCollection SearchPaths { get; private set; }

        /// <summary>
        /// Gets the root XPath.
        /// </summary>
        public string ObjectRoot
        {
            // Read-only. The type has no setter and no Update.
            get { return GetPropertyValue<string>("ObjectRoot"); }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataObjectDefinition.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataObjectDefinition has not been created on server</exception>
        public void Refresh()
        {
            // Needs a created object and a server of v20_2 or later. Otherwise it throws before
            // any refresh request.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.RefreshObject(InternalId, false, false);
        }
    }
}
