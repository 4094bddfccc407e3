using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a FQ type and actions related to this.<br />
    /// Each category can have many filters.
    /// </summary>
    [EntityNameAttribute("MetadataCategory")]
    public class MetadataCategory : VmoObjectGuidBased, IUpdatable
    {
        /// <summary>
        /// Instances come from the repository. isInitialized goes to the base and to both child
        /// collections, so they start in the same load state as the category.
        /// </summary>
        internal MetadataCategory(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories ,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Filters and class candidates are not fetched here. Each collection calls its loader
            // delegate, which looks the children up by this category's Id.
            MetadataFilters = new MetadataFilterCollection(LoadFilters, this, isInitialized);
            MetadataClassCandidates = new MetadataClassCandidateCollection(LoadClassCandidates, this, isInitialized);
        }

        /// <summary>
        /// refreshCachedObjects is passed to the repository unchanged. The collection decides when
        /// to call this.
        /// </summary>
        private MetadataFilter[] LoadFilters(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<MetadataCategory, MetadataFilter>(Id, refreshCachedObjects);
        }

        private MetadataClassCandidate[] LoadClassCandidates(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<MetadataCategory, MetadataClassCandidate>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Gets metadata filters related to metadata category.
        /// </summary>
        public MetadataFilterCollection MetadataFilters { get; private set; }

        /// <summary>
        /// Gets metadata candidates related to metadata category. Candidates are metadata filters without filter values.
        /// </summary>
        public MetadataClassCandidateCollection MetadataClassCandidates { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether metadata category shall be visible in database search views.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return GetPropertyValue<bool>("Visibility");
            }
            set
            {
                SetPropertyValue<bool>("Visibility", value);
            }
        }

        /// <summary>
        /// Refreshes this instance of the MetadataCategory.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">MetadataCategory has not been created on server</exception>
        public void Refresh()
        {
            // The guards run in this order: a category never created, or already deleted, fails
            // first, then a server older than v20_2. No refresh request is sent in either case.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Update this metadata category on server
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v20_2);
            // Property changes such as Visibility stay on the client until this call sends them.
            Repository.UpdateObject(this);
        }
    }
}
