namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Linq;

    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapBuildings;
    using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.Utilities.Validation;

    /// <summary>
    /// Keeps one main index for items outside buildings and one BuildingIndex per building, plus a
    /// set of items left out of clustering. All public state changes run under _lockObject, and
    /// each one raises IndexChanged once when it finishes.
    /// </summary>
    public class BuildingsAwareIndexer : IBuildingsAwareIndexer, IDisposable
    {
        [NotNull]
        private readonly MapItemIndexer _mainIndex;

        /// <summary>
        /// Monitor locks are reentrant, so public methods can call each other (for example
        /// RemoveBuilding calling AddItems) while already holding this lock.
        /// </summary>
        private readonly object _lockObject = new object();

        [NotNull]
        private readonly HashSet<IPointMapItem> _excludedItems = new HashSet<IPointMapItem>();

        private readonly SafeDictionary<IMapBuilding, BuildingIndex> _buildingIndexes =
            new SafeDictionary<IMapBuilding, BuildingIndex>();

        internal bool _isDisposed = false;

        public BuildingsAwareIndexer(IMapBuildingsController buildingsController, int minClusteringZoomLevel = 3, int fullPrecisionZoomLevel = 21)
        {
            this.BuildingsController = buildingsController;
            this.MinLevel = minClusteringZoomLevel;
            this.MaxLevel = fullPrecisionZoomLevel;
            this._mainIndex = new MapItemIndexer(this.MinLevel, this.MaxLevel);

            // The index must exist before any building can pull a sub-index out of it in
            // AddBuilding.
            if (!this._mainIndex.HasIndex)
            {
                this._mainIndex.InitializeIndex();
            }

            ((ObservableCollection<IMapBuilding>)this.BuildingsController.Buildings).CollectionChanged += this.Buildings_CollectionChanged;
        }

        /// <summary>The entry point to the whole indexing solution</summary>
        /// <param name="extent">Map extent</param>
        /// <param name="mapScale">Map scale in units/screen pixel</param>
        /// <param name="buildingsInExtent">Buildings within the extent or wider than the actual screen. It is assumed that the "mainIndex" list covers the rest</param>
        /// <param name="buildingsTooSmallToRender">Buildings too small to render on their own</param>
        /// <returns>A List of 1 or more clusters, the first (at index 0) contains the global clustering, the rest are specific building data for buildings rendered with their own clustering</returns>
        public List<ClusterData> GetClusters(
            MapRectangle extent,
            double mapScale,
            List<IMapBuilding> buildingsInExtent,
            List<IMapBuilding> buildingsTooSmallToRender)
        {
            lock (this._lockObject)
            {
                var clusters = new List<ClusterData>();

                // The index extent is computed once, so the main index and every building index
                // are queried on the same grid level and cell range.
                var indexExtent = IndexUtil.GetIndexExtent(extent, mapScale, this.MinLevel, this.MaxLevel);

                // generate global clustering
                var mainIndexClusterData = this._mainIndex.GetClusters(indexExtent);

                // add excluded items to map cluster data
                if (this._excludedItems.Any())
                {
                    // Excluded items go only into the first (global) entry, never into building
                    // entries.
                    mainIndexClusterData.ExcludedItems.AddRange(this._excludedItems.ToList());
                }

                clusters.Add(mainIndexClusterData);

                // Merge too small building items into global clustering
                foreach (var building in buildingsTooSmallToRender)
                {
                    // Buildings that have no BuildingIndex are skipped silently, here and in the
                    // loop below.
                    if (this._buildingIndexes.TryGetValue(building, out var buildingItemIndexer))
                    {
                        // Items from all floors are flattened, because a building this small shows
                        // no per-floor detail.
                        var clusterData = buildingItemIndexer.GetClustersFromAllLevels(indexExtent);

                        mainIndexClusterData.MergeWith(clusterData);
                    }
                }

                // process building areas
                foreach (var building in buildingsInExtent)
                {
                    if (this._buildingIndexes.TryGetValue(building, out var buildingItemIndexer))
                    {
                        // Layer visibility is checked per building, but it is the same flag for
                        // every building in the loop.
                        if (this.BuildingsController.BuildingsLayer.IsVisible)
                        {
                            // Building displayed as expected, add its items (with correct level of detail) to the clustering
                            var clusterData = this._buildingIndexes[building].GetClusters(indexExtent);
                            clusterData.IsInBuilding = true;
                            clusters.Add(clusterData);
                        }
                        else
                        {
                            // Building is not rendered, merge its items into global clustering
                            var clusterData = this._buildingIndexes[building].GetClustersFromAllLevels(indexExtent);

                            mainIndexClusterData.MergeWith(clusterData);
                        }
                    }
                }

                return clusters;
            }
        }

        /// <summary>
        /// All items that haven't been clustered in global clustering, to be used when initializing index
        /// </summary>
        public void IncludeAllExcludedItems()
        {
            lock (this._lockObject)
            {
                // Nested Gates share one counter, so only the outermost Dispose can raise
                // IndexChanged. Insert itself opens no Gate.
                using var gate = new Gate(this.RaiseIndexChanged);

                // have to make a copy as Insert will remove the items from the excludedItems list
                var excludedItems = this._excludedItems.ToList();
                // Nothing was excluded, so no change event is raised.
                gate.Suppress = !excludedItems.Any();
                // Clearing before Insert leaves _excludedItems empty even if an item is routed
                // into a building index.
                this._excludedItems.Clear();
                foreach (var item in excludedItems)
                {
                    this.Insert(item);
                }
            }
        }

        /// <summary>
        /// Includes all excluded items except those specified in the parameter
        /// In this case, we want to keep from which list they were picked up from
        /// </summary>
        /// <param name="itemsToKeepSelected">Excluded items to skip for</param>
        public void IncludeAllExcludedItemsExcept([NotNull] IEnumerable<IPointMapItem> itemsToKeepSelected)
        {
            itemsToKeepSelected.NullCheck();
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // Except uses the items' equality, so items to keep are matched by equality, not
                // by reference.
                var excludedItems = this._excludedItems.Except(itemsToKeepSelected).ToList();
                gate.Suppress = !excludedItems.Any();
                foreach (var item in excludedItems)
                {
                    this._excludedItems.Remove(item);
                    this.Insert(item);
                }
            }
        }

        /// <summary>
        /// Method to include excluded items in the clustering again.
        /// </summary>
        /// <param name="items">Items that are no longer to be excluded from clustering</param>
        public void IncludeExcludedItems(IEnumerable<IPointMapItem> items)
        {
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // Only items that are currently excluded are re-inserted. Items in the argument
                // that were never excluded are ignored, which keeps them from being added twice.
                var excludedItems = this._excludedItems.Intersect(items).ToList();
                gate.Suppress = !excludedItems.Any();
                foreach (var item in excludedItems)
                {
                    this._excludedItems.Remove(item);
                    this.Insert(item);
                }
            }
        }

        public void ExcludeFromClustering(IEnumerable<IPointMapItem> items)
        {
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // Items that are already excluded are filtered out, so excluding an item twice
                // does not remove it from the index again.
                var itemsToRemove = items.Except(this._excludedItems).ToList();

                if (!itemsToRemove.Any())
                {
                    gate.Suppress = true;
                    return;
                }

                // RemoveItems opens its own Gate inside this one. Because of the shared counter,
                // only this outer Gate raises the event.
                this.RemoveItems(itemsToRemove);
                this._excludedItems.UnionWith(itemsToRemove);
            }
        }

        /// <summary>
        /// Add items to the indexer. Items completely within a building footprint have additional indexers.
        /// </summary>
        /// <param name="items">New items to add</param>
        public void AddItems(IEnumerable<IPointMapItem> items)
        {
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // A single selected item is treated as excluded rather than indexed. This also
                // applies when RemoveBuilding hands back exactly one item that is selected.
                // Multiple items are always inserted, whatever their selection state.
                if (items.Count() == 1 && items.First().IsSelected)
                {
                    this._excludedItems.Add(items.First());
                    return;
                }

                foreach (var item in items)
                {
                    this.Insert(item);
                }
            }
        }

        /// <summary>
        /// Remove items from the indexer.
        /// </summary>
        /// <param name="items">Items to remove</param>
        public void RemoveItems(IEnumerable<IPointMapItem> items)
        {
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // The list is materialized once because it is iterated for the main index and
                // again for every building.
                var mapItems = items.ToList();
                this._mainIndex.RemoveItems(mapItems);

                // An item is removed from every building index, whichever one holds it, so the
                // caller does not need to know where the item lives.
                foreach (var buildingIndex in this._buildingIndexes.Values)
                {
                    foreach (var item in mapItems)
                    {
                        buildingIndex.RemoveItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// The actual quadschemed index for all items
        /// </summary>
        public MapItemIndexer MainIndex => this._mainIndex;

        /// <summary>
        /// Check if item is within any building
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>The IMapBuilding it is located in, if any</returns>
        [CanBeNull]
        public IMapBuilding IsInBuilding(IPointMapItem item)
        {
            lock (this._lockObject)
            {
                // Excluded items sit in no index, so their position is tested against the building
                // outlines instead of against the index contents.
                if (this._excludedItems.Contains(item))
                {
                    foreach (var indexer in this._buildingIndexes)
                    {
                        if (indexer.Value.IsWithinOutline(item.Position))
                        {
                            return indexer.Key;
                        }
                    }
                }
                else
                {
                    foreach (var indexer in this._buildingIndexes)
                    {
                        if (indexer.Value.ContainsItem(item))
                        {
                            return indexer.Key;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Check if the item is exluded from clustering
        /// </summary>
        /// <param name="item">The item to check</param>
        /// <returns>True is the item is excluded, false otherwise</returns>
        public bool IsExcluded(IPointMapItem item)
        {
            lock (this._lockObject)
            {
                return this._excludedItems.Contains(item);
            }
        }

        /// <summary>
        /// Retrieve all items within a given map building
        /// </summary>
        /// <param name="building">The building to retrieve items from</param>
        /// <returns>List of map items</returns>
        public IEnumerable<IPointMapItem> GetItemsIn(IMapBuilding building)
        {
            lock (this._lockObject)
            {
                if (this._buildingIndexes.TryGetValue(building, out var indexer))
                {
                    return indexer.GetAllItems();
                }

                return Enumerable.Empty<IPointMapItem>();
            }
        }

        /// <summary>
        /// Insert one item into the index structure
        /// </summary>
        /// <param name="mapItem"></param>
        private void Insert(IPointMapItem mapItem)
        {
            var inBuilding = new List<IMapBuilding>();
            var outside = new List<IMapBuilding>();
            lock (this._lockObject)
            {
                foreach (var indexer in this._buildingIndexes.Values)
                {
                    if (indexer.IsWithinOutline(mapItem.Position))
                    {
                        // Here "outside" collects buildings whose levels explicitly list the item.
                        // That explicit membership beats plain containment inside the outline.
                        if (indexer.Building.Levels.Any(l => l.Items.Contains(mapItem)))
                        {
                            outside.Add(indexer.Building);
                        }
                        else
                        {
                            inBuilding.Add(indexer.Building);
                        }
                    }
                }

                if (outside.Any())
                {
                    this._buildingIndexes[outside.First()].AddItem(mapItem);
                    return;
                }

                if (inBuilding.Any())
                {
                    this._buildingIndexes[inBuilding.First()].AddItem(mapItem);
                    return;
                }

                this._mainIndex.AddItems(new[] { mapItem });
            }
        }

        /// <summary>
        /// Add a new BuildingIndex for the actual building, which contains buckets of clustering per building map level
        /// </summary>
        /// <param name="building">The building to add</param>
        public void AddBuilding([NotNull] IMapBuilding building)
        {
            building.NullCheck();
            lock (this._lockObject)
            {
                using var gate = new Gate(this.RaiseIndexChanged);

                // Cut the ground level from the main index
                var mainLevelBuildingIndex = this._mainIndex.PullOutSubIndex(building.Outline);

                var buildingIndex = new BuildingIndex(this, building);
                buildingIndex.InitializeIndex(mainLevelBuildingIndex, this.MaxLevel);

                // If the building is already present, TryAdd keeps the existing index. The newly
                // built one is dropped, while its items have already been pulled out of the main
                // index.
                this._buildingIndexes.TryAdd(building, buildingIndex);
            }
        }

        /// <summary>
        /// Remove a building and all local items from the indexer. The items
        /// of the building are added back to the global clustering.
        /// </summary>
        /// <param name="building">The building to remove</param>
        /// <returns>True if removed</returns>
        public bool RemoveBuilding([NotNull] IMapBuilding building)
        {
            building.NullCheck();
            lock (this._lockObject)
            {
                // No Gate is opened here. The change event comes from the Gate inside AddItems,
                // which runs even when nothing was removed.
                var isRemoved = false;
                IEnumerable<IPointMapItem> itemsFromBuilding = Enumerable.Empty<IPointMapItem>();

                if (this._buildingIndexes.TryRemove(building, out var buildingIndex))
                {
                    isRemoved = true;
                    itemsFromBuilding = buildingIndex.GetAllItems();
                    // Items are collected before Dispose so they can be returned to the main index
                    // afterwards.
                    buildingIndex.Dispose();
                }

                // Put the items, for that building, back into the main indexer
                this.AddItems(itemsFromBuilding);

                return isRemoved;
            }
        }

        /// <summary>
        /// Determine existence of the provided building in this indexer
        /// </summary>
        /// <param name="building">The building to check for</param>
        /// <returns>true if the building is in the indexer</returns>
        public bool HasBuilding([NotNull] IMapBuilding building)
        {
            building.NullCheck();
            lock (this._lockObject)
            {
                return this._buildingIndexes.ContainsKey(building);
            }
        }

        /// <summary>
        /// Get a string reflecting the state of the indexer
        /// </summary>
        /// <returns>Readable string</returns>
        public override string ToString()
            => FormattableString.Invariant($"{nameof(this.MainIndex.HasIndex)}:{this.MainIndex.HasIndex} Items:{this.MainIndex.GetAllItems().Count()} Excluded:{this._excludedItems.Count} Buildings:{this._buildingIndexes.Count}");

        /// <summary>
        /// Batches change notifications. The counter is thread-static, so it is shared only by the
        /// Gates opened on the same thread: the callback runs only when all Gates open on that
        /// thread have closed and the closing one is not suppressed. Each thread has its own
        /// counter, so it needs no interlocking.
        /// </summary>
        private class Gate : IDisposable
        {
            [ThreadStatic]
            private static int _pending;

            private readonly Action _fn;

            public bool Suppress { get; set; }

            public Gate([NotNull] Action fn)
            {
                fn.NullCheck();

                this._fn = fn;
                _pending++;
            }

            public void Dispose()
            {
                // Only the last Gate to close checks its own Suppress flag. An inner Gate's
                // suppression has no effect if an outer Gate is still open.
                if (--_pending < 1 && !this.Suppress)
                {
                    this._fn();
                }
            }
        }

        public event EventHandler IndexChanged;

        public IMapBuildingsController BuildingsController { get; private set; }

        public int MinLevel { get; }

        public int MaxLevel { get; }


        protected virtual void RaiseIndexChanged()
        {
            this.IndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only Add and Remove are handled. Replace, Move and Reset leave the building indexes
        /// unchanged.
        /// </summary>
        private void Buildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var addedBuildings = e.NewItems.OfType<IMapBuilding>();
                    foreach (var building in addedBuildings)
                    {
                        this.AddBuilding(building);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:

                    var removedBuildings = e.OldItems.OfType<IMapBuilding>();
                    foreach (var building in removedBuildings)
                    {
                        this.RemoveBuilding(building);
                    }

                    break;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Conditional("DEBUG")]
        private static void __DumpStack()
        {
        }

        [Conditional("DEBUG")]
        public void __Dump(BuildingsAwareIndexer index, IMapBuilding building, string message)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            var __str_index_mainIndex = index._mainIndex.__Dump($"{nameof(index._mainIndex)}", string.Empty + "   ");
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        public string __Dump(MapBuilding building, string header, string prefix)
        {
            return string.Empty;
        }

        [Conditional("DEBUG")]
        private void __DataSanityCheck(List<ClusterData> clusterDatas)
        {
            var allItems = clusterDatas
                .SelectMany(cd => cd.MapItemClusters).SelectMany(mic => mic.Value.MapItems)
                .ToList();

            var itemsToCompare = allItems.Count;
            var itemsRemaining = allItems.Distinct().Count();
        }

        #region IDispose pattern

        protected virtual void Dispose(bool disposing)
        {
            // This is idempotent. A second Dispose call, or a call from a finalizer path, does
            // nothing.
            if (this._isDisposed || !disposing)
            {
                return;
            }

            this._isDisposed = true;

            ((ObservableCollection<IMapBuilding>)this.BuildingsController.Buildings).CollectionChanged -= this.Buildings_CollectionChanged;

            // Each building index is disposed before the dictionary is cleared, so none is left
            // undisposed.
            this._buildingIndexes.ForEach(buildingIndex => { buildingIndex.Value.Dispose(); });

            this._buildingIndexes.Clear();

            this._mainIndex.Close();
        }

        #endregion
    }
}
