/*
 * Keeps in-memory indexes of map items and buildings and answers cluster queries from them. Open
 * loads map kinds, enabled items and buildings in a background task. It fills the item clustering
 * service and the building indexer under a write lock, then starts the map data updater with the
 * same lock; Close undoes this. GetClusters reads clusters under a read lock and filters each
 * cluster's items per user after releasing it. The static reader-writer lock is shared by all
 * instances and by the updater, so reads wait while the indexes are rebuilt or changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public class DrarivelItemClusteringService : IDrarivelItemClusteringService
    {
        /// <summary>
        /// Buildings are loaded for this single fixed map id.
        /// </summary>
        public const string MapId = "CEA7BCDA-59BA-4EEB-AE20-31198F3BCC54";
        /// <summary>
        /// Timeouts handed to the lock helpers: the longest covers whole-index writes during init
        /// and clear, and the shorter ones cover updater changes and cluster reads.
        /// </summary>
        public const int InitIndexersTimeout = 30000;
        public const int ChangeIndexersTimeout = 5000;
        public const int ReadClustersTimeout = 5000;

        #region Private fields

        private readonly IServiceContainer _serviceContainer;
        private readonly object _cancellationLocker = new object();
        /// <summary>
        /// Replaced on each Open and guarded by _cancellationLocker together with the completion
        /// flag.
        /// </summary>
        private CancellationTokenSource _initClusterServiceTaskCancellation = new CancellationTokenSource();

        private static readonly ReaderWriterLock ClusteringServicesLocker = new ReaderWriterLock();

        /// <summary>
        /// Set once the init task has ended, whether it succeeded or not, and reset by Open.
        /// </summary>
        private bool _buildingIndexersCompleted;

        #endregion

        #region Public Properties

        /// <summary>
        /// A task that is executed in a background thread.
        /// Indexers for SmartClient's and REST API requests should be built in this background thread.
        /// </summary>
        public Task InitClusterServiceTask { get; private set; }

        #endregion
        #region Public constructors
        public DrarivelItemClusteringService(IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer;
        }

        #endregion

        public void Open()
        {
            lock (_cancellationLocker)
            {
                _buildingIndexersCompleted = false;
                _initClusterServiceTaskCancellation = new CancellationTokenSource();
            }
            // Captured so the continuation disposes the source created by this Open, even if a
            // later Open replaces the field.
            var cancellation = _initClusterServiceTaskCancellation;

            InitClusterServiceTask = Task.Run(async () =>
            {
                var mapData = await ObtainMapData();
                InitIndexers(mapData.Items, mapData.Buildings);
                _serviceContainer.MapDataUpdater.Init(mapData.MapKinds, ClusteringServicesLocker, ChangeIndexersTimeout);
            }, cancellation.Token).ContinueWith(t =>
            {
                // The flag and the disposal change together under the lock, so
                // CancelInitClusterServiceTask never cancels a source that is already disposed.
                lock (_cancellationLocker)
                {
                    _buildingIndexersCompleted = true;
                    cancellation.Dispose();
                }
                // Rethrows any init failure or cancellation. InitClusterServiceTask then does not
                // reach RanToCompletion, and IsNotReady stays true.
                t.GetAwaiter().GetResult();
            });
        }

        public void Close()
        {
            _serviceContainer.MapDataUpdater.Close(); 
            ClearIndexers();
            // Cancellation is only requested: the init task is not awaited, and its reference is
            // dropped.
            CancelInitClusterServiceTask();
        }

        /// <summary>
        /// Becomes false only after the init continuation has finished without an exception; a
        /// failed or cancelled init keeps this true until a later Open succeeds.
        /// </summary>
        public bool IsNotReady => !_buildingIndexersCompleted || InitClusterServiceTask == null || InitClusterServiceTask.Status != TaskStatus.RanToCompletion;

        #region Clustering calculation

        public async Task<IList<IMapItemCluster>> GetClusters(UserId[] userIds, GetDrarivelItemsByKindAndAreaParams parameters)
        {
            var strategy = CreateClusteringStrategy(_serviceContainer.BuildingItemsIndexer, parameters);
            try
            {
                // Only the clustering call holds the read lock; the strategy is built before it,
                // and per-user filtering runs after it is released.
                var clusters = ClusteringServicesLocker.DoRead(ReadClustersTimeout, () =>
                {
                    return _serviceContainer.ItemClusteringService.GetClusters(parameters, strategy);
                });

                // Filtering replaces each cluster's item list in place, so the returned clusters
                // keep only the items that pass the filter for the given users.
                await FilterItemsAsync(userIds, clusters, parameters.Kind);

                return clusters;
            }
            catch (Exception e)
            {
                throw HandleException(e, "Error fetching clusters");
            }
        }

        /// <summary>
        /// Uses the building-unaware whole-cell strategy when no building is in the extent.
        /// </summary>
        private static IClusteringStrategy CreateClusteringStrategy(IBuildingItemsIndexer indexer, GetDrarivelItemsByKindAndAreaParams data)
        {
            //If none visible buildings 
            if (data.BuildingsInExtent.Length == 0)
            {
                return new WholeCellClusterStrategy();
            }

            // Only buildings with a non-empty active level are mapped. For example, A at level L1
            // and B with Guid.Empty give the set {A, B} and the active-level map {A: L1}.
            var activeLevels = data.BuildingsInExtent
                .Where(b => b.ActiveLevelId != Guid.Empty)
                .ToDictionary(b => b.Id, b => b.ActiveLevelId);
            var buildings = new HashSet<Guid>(data.BuildingsInExtent.Select(s => s.Id));
            return new BuildingsAwareClusterStrategy(indexer, buildings, activeLevels);
        }

        #endregion

        #region Indexers update

        /// <summary>
        /// Both indexes are filled under one write lock, so a reader never sees items indexed
        /// without their buildings.
        /// </summary>
        private void InitIndexers(IList<Item> items, IList<BuildingInfo> buildings)
        {
            try
            {
                ClusteringServicesLocker.DoWrite(InitIndexersTimeout, () =>
                {
                    _serviceContainer.ItemClusteringService.Init(items);
                    _serviceContainer.BuildingItemsIndexer.Init(buildings);
                });
            }
            catch (Exception e)
            {
                throw HandleException(e, "Error initializing indexers");
            }
        }

        private void ClearIndexers()
        {
            try
            {
                ClusteringServicesLocker.DoWrite(InitIndexersTimeout, () =>
                {
                    _serviceContainer.ItemClusteringService.Clear();
                    _serviceContainer.BuildingItemsIndexer.Clear();
                });
            }
            catch (Exception e)
            {
                throw HandleException(e, "Error clearing indexers");
            }
        }

        #endregion

        #region Clean up after startup

        private void CancelInitClusterServiceTask()
        {
            if (InitClusterServiceTask != null)
            {
                lock (_cancellationLocker)
                {
                    // Once init completes, the source is disposed, so Cancel is called only while
                    // init is still running.
                    if (!_buildingIndexersCompleted)
                    {
                        _initClusterServiceTaskCancellation.Cancel();
                    }
                }
                InitClusterServiceTask = null;
            }
        }

        #endregion

        #region Obtain initial map data

        private sealed class MapData
        {
            public IList<Item> Items { get; set; }
            public IList<BuildingInfo> Buildings { get; set; }
            public ISet<Guid> MapKinds { get; set; }
        }

        private async Task<MapData> ObtainMapData()
        {
            try
            {
                var obtainer = _serviceContainer.MapDataObtainer;
                // Kinds are fetched first because the enabled-items query is restricted to them;
                // all three calls use the same cancellation token.
                var kinds = await obtainer.GetGisMapKindsAsync(_initClusterServiceTaskCancellation.Token);
                var items = await obtainer.GetEnabledItemsAsync(kinds, _initClusterServiceTaskCancellation.Token);
                var buildings = await obtainer.GetBuildingsAsync(new Guid(MapId), _initClusterServiceTaskCancellation.Token);
                return new MapData {Items = items, Buildings = buildings, MapKinds = kinds};
            }
            catch (Exception e)
            {
                throw HandleException(e, "Error obtaining initial map items and buildings data");
            }
        }

        #endregion

        #region Private methods

        private async Task FilterItemsAsync(UserId[] userIds, IEnumerable<IMapItemCluster> clusters, Guid kind)
        {
            // A single set is created per call and passed to the filter for every cluster.
            var okItems = new HashSet<Guid>();
            foreach (var c in clusters)
            {
                c.SetMapItems(await _serviceContainer.ItemsUserIdFilter.FilterAsync(userIds, c.MapItems, kind, okItems));
            }
        }

        /// <summary>
        /// Logs the message and stack trace to the file logger and returns the same exception, so
        /// callers can write throw HandleException(...).
        /// </summary>
        private Exception HandleException(Exception ex, string errorText)
        {
            _serviceContainer.FileLogger.Error(
                "GisDrarivelItemCommand",
                string.Format(CultureInfo.InvariantCulture, "{0}: {1} => {2}", errorText, ex.Message, ex.StackTrace));
            return ex;
        }

        #endregion
    }
}
