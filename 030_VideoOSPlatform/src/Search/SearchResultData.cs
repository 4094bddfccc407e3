using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Search.Results;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// One result of a search, and the base class of richer ones. A search agent creates or derives from it, fills in the times,
    /// title and item, and overrides the Get...Async methods for the details that are fetched on
    /// demand. Details are cached until <see cref="ClearCachedData"/> is called.
    /// </summary>
    public class SearchResultData
    {
        private readonly object _cacheLock = new object();
        private Task<ICollection<ResultProperty>> _propertiesTask;
        private Task<ICollection<SearchResultDataMetadataObjects>> _metadataObjectsTask;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultData"/> class.
        /// </summary>
        /// <param name="id">The result identifier, unique within the search definition.</param>
        public SearchResultData(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultData"/> class with a newly
        /// generated identifier, for results that have no identity of their own.
        /// </summary>
        protected SearchResultData()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Gets the result identifier.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the search definition that found this result.
        /// </summary>
        public SearchDefinition SearchDefinition { get; internal set; }

        /// <summary>
        /// Gets or sets the title shown for the result.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the start of the result, including padding before it.
        /// </summary>
        public DateTime BeginTimeWithPadding { get; set; }

        /// <summary>
        /// Gets or sets the start of the result (UTC).
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// Gets or sets the time that made the result match (UTC).
        /// </summary>
        public DateTime TriggerTime { get; set; }

        /// <summary>
        /// Gets or sets the end of the result (UTC).
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the end of the result, including padding after it.
        /// </summary>
        public DateTime EndTimeWithPadding { get; set; }

        /// <summary>
        /// Gets or sets the item, normally a camera, that the result is from.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// Gets or sets other items related to the result.
        /// </summary>
        public IEnumerable<Item> RelatedItems { get; set; }

        /// <summary>
        /// Gets or sets the search filters that the search agent could not apply to this result.
        /// </summary>
        public IEnumerable<SearchFilter> IgnoredSearchFilters { get; set; }

        /// <summary>
        /// Gets or sets a warning shown with the result.
        /// </summary>
        public string WarningText { get; set; }

        /// <summary>
        /// Gets the type of user control that shows the result.
        /// </summary>
        public virtual Guid SearchResultUserControlType => SearchResultUserControlTypes.Video;

        /// <summary>
        /// Gets the search result type shown in the list view.
        /// </summary>
        public virtual Guid ListResultType => SearchResultTypes.ListVideoSearchResult;

        /// <summary>
        /// Gets the search result type shown in the tile view.
        /// </summary>
        public virtual Guid TileResultType => SearchResultTypes.TileVideoSearchResult;

        /// <summary>
        /// Gets the properties of the result, fetching them once.
        /// </summary>
        public Task<ICollection<ResultProperty>> GetCachedPropertiesAsync(CancellationToken cancellationToken)
        {
            lock (_cacheLock)
            {
                // A fetch that failed or was canceled is not kept, so the next call tries again.
                if (_propertiesTask == null || _propertiesTask.IsFaulted || _propertiesTask.IsCanceled)
                {
                    _propertiesTask = GetPropertiesAsync(cancellationToken);
                }
                return _propertiesTask;
            }
        }

        /// <summary>
        /// Gets the metadata objects of the result, fetching them once.
        /// </summary>
        public Task<ICollection<SearchResultDataMetadataObjects>> GetCachedMetadataObjectsAsync(CancellationToken cancellationToken)
        {
            lock (_cacheLock)
            {
                if (_metadataObjectsTask == null || _metadataObjectsTask.IsFaulted || _metadataObjectsTask.IsCanceled)
                {
                    _metadataObjectsTask = GetMetadataObjectsAsync(cancellationToken);
                }
                return _metadataObjectsTask;
            }
        }

        /// <summary>
        /// Gets the bounding shapes of the result at the given time. Shapes change with time, so
        /// they are fetched at each call.
        /// </summary>
        public Task<ICollection<BoundingShape>> GetCachedBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
        {
            return GetBoundingShapesAsync(time, cancellationToken);
        }

        /// <summary>
        /// Forgets all cached details, so they are fetched again when next asked for.
        /// </summary>
        public void ClearCachedData()
        {
            lock (_cacheLock)
            {
                _propertiesTask = null;
                _metadataObjectsTask = null;
            }
        }

        /// <summary>
        /// Forgets the cached properties, e.g. after the data they are built from changed.
        /// </summary>
        protected void ResetPropertiesCache()
        {
            lock (_cacheLock)
            {
                _propertiesTask = null;
            }
        }

        /// <summary>
        /// Gets the properties of the result. The default has none.
        /// </summary>
        protected virtual Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<ICollection<ResultProperty>>(new Collection<ResultProperty>());
        }

        /// <summary>
        /// Gets the metadata objects of the result. The default has none.
        /// </summary>
        protected virtual Task<ICollection<SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<ICollection<SearchResultDataMetadataObjects>>(new Collection<SearchResultDataMetadataObjects>());
        }

        /// <summary>
        /// Gets the bounding shapes of the result at the given time. The default gives those of
        /// <see cref="GetBoundingShapesAsync(CancellationToken)"/>, which do not depend on time.
        /// </summary>
        protected virtual Task<ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
        {
            return GetBoundingShapesAsync(cancellationToken);
        }

        /// <summary>
        /// Gets the bounding shapes of the result. The default has none.
        /// </summary>
        protected virtual Task<ICollection<BoundingShape>> GetBoundingShapesAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult<ICollection<BoundingShape>>(new Collection<BoundingShape>());
        }

        /// <summary>
        /// Two results are equal when they are of the same type and have the same id.
        /// </summary>
        public override bool Equals(object obj)
        {
            SearchResultData other = obj as SearchResultData;
            return other != null && other.GetType() == GetType() && other.Id == Id;
        }

        /// <summary>
        /// Serves as a hash function for this type.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
