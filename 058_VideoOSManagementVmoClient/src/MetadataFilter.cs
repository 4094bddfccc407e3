using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// For a meta property, assign value(s), can match "Eq" usage, "Eq" usage with multiple values (resulting in an "OR"), "Range" usage (metadata can have Min/Max values or a single value).
    /// Multiple different filters on the same property means "AND". LogicalExpression StartsWith/LIKE "value"
    /// </summary>
    [EntityNameAttribute("MetadataFilter")]
    public class MetadataFilter : VmoObjectGuidBased, IUpdatable
    {
        /// <summary>
        /// isInitialized is passed on to the properties collection, so it starts in the same load
        /// state as the filter.
        /// </summary>
        internal MetadataFilter(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories ,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            MetadataProperties = new MetadataPropertyCollection(LoadProperties, this, isInitialized);
        }

        /// <summary>
        /// Properties are children looked up by this filter's Id. refreshCachedObjects is passed to
        /// the repository unchanged.
        /// </summary>
        private MetadataProperty[] LoadProperties(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<MetadataFilter, MetadataProperty>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Gets metadata properties related to metadata filter.
        /// </summary>
        public MetadataPropertyCollection MetadataProperties { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether filter visibility in search views.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return GetPropertyValue<bool>("Visibility");
            }
            set
            {
                // Stored locally only. The server sees the new value after Update.
                SetPropertyValue<bool>("Visibility", value);
            }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataFilter.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataFilter has not been created on server</exception>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Update this metadata filter on server
        /// </summary>
        public void Update()
        {
            // Throws before sending anything if the filter was never created or has been deleted,
            // or if the server is older than v20_2.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.UpdateObject(this);
        }
    }
}
