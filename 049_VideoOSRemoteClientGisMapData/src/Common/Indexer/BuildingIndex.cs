/*
 * Keeps the spatial indexes of the point map items that lie inside one building's outline, so
 * their clusters can be queried for an extent. A whole-building indexer holds every item. Once the
 * building's levels are loaded, there is also one indexer per level, plus one keyed by the
 * building itself for items that are on no level, and cluster queries combine that one with the
 * selected level's. InitializeIndex must run first: it sets the outline, fills the item set and
 * subscribes to the building's outline and property changes. When the outline moves, items in the
 * area the building lost are handed back to the host, and items in the area it gained are taken
 * from the host's main index.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Microsoft.SqlServer.Types;
using VideoOS.RemoteClient.GisMapData.Common.ExtensionMethods;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    /// <summary>
    /// Represents a quad tree for indexing mapitemss for a building
    /// </summary>
    public class BuildingIndex: IDisposable
    {
        #region members

        /// <summary>
        /// Indexer for every item of the building, whatever its level; supplied by InitializeIndex
        /// and null until then.
        /// </summary>
        private MapItemIndexer _buildingIndex;
        /// <summary>
        /// Grid level at which the outline geometry and the changed areas are expressed; set from
        /// maxLevel in InitializeIndex.
        /// </summary>
        private int _referenceLevel;
        /// <summary>
        /// One indexer per MapLevel, plus one keyed by the building that holds the items on no
        /// level. Empty until InitializeLevels runs.
        /// </summary>
        private ConcurrentDictionary<IMapItemsContainer, MapItemIndexer> _levelIndexes = new ConcurrentDictionary<IMapItemsContainer, MapItemIndexer>();
        /// <summary>
        /// Membership set mirroring _buildingIndex, used for quick contains checks and for
        /// filtering level items in InitializeLevels.
        /// </summary>
        private HashSet<IPointMapItem> _itemsInIndex = new HashSet<IPointMapItem>();
        protected bool _disposed;

        #endregion

        #region construction

        /// <summary>
        /// Only stores the references; no index, outline or event subscription exists until
        /// InitializeIndex is called.
        /// </summary>
        public BuildingIndex(IBuildingsAwareIndexer host, IMapBuilding building)
        {
            Building = building;
            Host = host;
        }  
        #endregion

        #region properties

        /// <summary>
        /// The indexer managing this building indexer
        /// </summary>
        public IBuildingsAwareIndexer Host { get; private set; }

        /// <summary>
        /// The building for which this indexer is 
        /// </summary>
        internal IMapBuilding Building { get; }

        /// <summary>
        /// The outline of the building in the current mapmode
        /// </summary>
        internal IndexGridGeometry Outline { get; private set; }

        /// <summary>
        /// True if this indexer has been initialized with an index
        /// </summary>
        internal bool HasIndex { get; private set; }

        /// <summary>
        /// True if there is a index for each level
        /// </summary>
        internal bool HasLevelIndexes { get; private set; }

        #endregion

        #region index mgmt

        /// <summary>
        /// Initializes the index
        /// </summary>
        /// <param name="indexer">The indexer that prepared the index based on the items</param>
        /// <param name="maxLevel">The max level of the spatial index (zoomlevel 21 = 1 pixel per grid)</param>
        public void InitializeIndex(MapItemIndexer indexer, int maxLevel)
        {
            // A second call would subscribe the event handlers again and replace the index, so it
            // is rejected.
            if (HasIndex)
            {
                throw new InvalidOperationException("Index has already been initialized");
            }

            _buildingIndex = indexer;
            _referenceLevel = maxLevel;

            // The outline is kept twice: as a geometry in index-grid coordinates at the reference
            // level, used for cell math, and as a geography built from map points, used for exact
            // within tests.
            var geometry = IndexUtil.CreateGeometry(Building.Outline.OuterRing.Select(p => IndexUtil.GisPointToIndexGridPosition(p.ToMapPoint(), _referenceLevel)), true, true);
            var geography = IndexUtil.CreateGeography(Building.Outline.OuterRing.Select(p => p.ToMapPoint().ToPoint()));
            Outline = new IndexGridGeometry(geometry, geography, _referenceLevel);

            foreach (var item in indexer.GetAllItems())
            {
                _itemsInIndex.Add(item);
            }

            // Levels may still be loading; in that case Building_PropertyChanged builds the level
            // indexes once LevelsLoadState reaches DataReady.
            if ((!HasLevelIndexes) && (Building.LevelsLoadState == LoadStates.DataReady))
            {
                InitializeLevels();
            }
            
            Building.OutlineChanged += Building_OutlineChanged;
            Building.PropertyChanged += Building_PropertyChanged;
            
            HasIndex = true;
        }

        /// <summary>
        /// Removes the index for a building level and returns the items within.
        /// The indexed items for the level will not be deleted from the build index.
        /// </summary>
        /// <param name="level">The level to remove</param>
        /// <returns>An enumeration of the items indexed for the removed level</returns>
        internal IEnumerable<IPointMapItem> DeleteIndexFor(MapLevel level)
        {
            // Returns an empty sequence when the level has no index. The items stay in
            // _buildingIndex and _itemsInIndex and are not moved to the building-keyed index,
            // unlike the Remove branch of Levels_CollectionChanged.
            var items = Enumerable.Empty<IPointMapItem>();
            if (_levelIndexes.TryRemove(level, out var indexer))
            {
                items = indexer.GetAllItems();
            }

            return items;
        }

        /// <summary>
        /// Returns the items in this index
        /// </summary>
        /// <returns>An enumeration of the indexed items</returns>
        internal IEnumerable<IPointMapItem> GetAllItems()
        {
            return _itemsInIndex.AsEnumerable();
        }

        /// <summary>
        /// Outputs if the mapitem exists in the index
        /// </summary>
        /// <param name="mapItem"></param>
        /// <returns>true if the item exists in the index</returns>
        internal bool ContainsItem(IPointMapItem mapItem)
        {
            return _itemsInIndex.Contains(mapItem);
        }

        /// <summary>
        /// Removes the item if it exists in the index
        /// </summary>
        /// <param name="mapItem"></param>
        internal void RemoveItem(IPointMapItem mapItem)
        {
            // Unknown items are ignored. A known item is removed from every level index, since one
            // item can sit on several levels, and then from the building index and the set.
            if (_itemsInIndex.Contains(mapItem))
            {
                foreach (var kvp in _levelIndexes)
                {
                    kvp.Value.RemoveItem(mapItem);
                }

                _buildingIndex.RemoveItem(mapItem);
                _itemsInIndex.Remove(mapItem);
            }
        }

        /// <summary>
        /// Returns all the map items in the given extent that are at the most zoomed out mapitem layer. Sums up all the items that have been clustered
        /// with smaller zoomlevels.
        /// </summary>
        /// <param name="indexGridExtent">The extent for which this buildingindex finds mapitems</param>
        /// <returns>An enumeration of the mapitems</returns>
        internal ClusterData GetClusters(IndexGridExtent indexGridExtent)
        {
            // Before the levels are loaded only the whole-building index exists, so every item is
            // clustered regardless of its level.
            if (!HasLevelIndexes)
            {
                return GetClustersFromAllLevels(indexGridExtent);
            }

            // Items on no level are always included; items on levels are included only for the
            // selected level. Example: with levels L1 and L2 and L2 selected, an item only on L1
            // is left out, while an item on L2 or on no level is included.
            var clusters = _levelIndexes[Building].GetClusters(indexGridExtent);
            if ((Building.SelectedLevel != null) && _levelIndexes.ContainsKey(Building.SelectedLevel))
            {
                var selectedLevelClusters = _levelIndexes[Building.SelectedLevel].GetClusters(indexGridExtent);
                clusters.MergeWith(selectedLevelClusters);
            }

            return clusters;
        }

        /// <summary>
        /// Returns all the clusters in the given extent that are at the most zoomed out mapitem layer
        /// </summary>
        /// <param name="indexGridExtent">The extent for which this buildingindex finds clusters</param>
        /// <returns>An enumeration of the clusters</returns>
        internal ClusterData GetClustersFromAllLevels(IndexGridExtent indexGridExtent)
        {
            return _buildingIndex.GetClusters(indexGridExtent);
        }

        #endregion

        #region building changed

        private void Levels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Level changes are ignored until InitializeLevels has built indexes from the Levels
            // collection as it then stands.
            if (!HasLevelIndexes)
            {
                return;
            }

            // Only Add and Remove are handled, and only the first MapLevel in each event's items;
            // other actions leave the level indexes unchanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        var level = e.NewItems.OfType<MapLevel>().First();
                        // A new level starts empty; items reach it through AddItem.
                        AddEmptyLevelIndex(level);
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        var level = e.OldItems.OfType<MapLevel>().First();
                        // Items of the removed level that remain on another level stay in that
                        // level's index. The rest move to the building-keyed index, so they stay
                        // visible whatever level is selected.
                        if (_levelIndexes.TryRemove(level, out var indexer))
                        {
                            var items = indexer.GetAllItems();

                            var itemsWithMultipleOccurences = GetItemsNotOnAnyLevels(items);

                            _levelIndexes[Building].AddItems(itemsWithMultipleOccurences);
                        }

                        break;
                    }
            }
        }

        private void AddEmptyLevelIndex(MapLevel level)
        {
            // Same constructor arguments as the level indexers in InitializeLevels, initialized
            // with no items so it can accept AddItems later.
            var levelIndex = new MapItemIndexer(3, 21);
            levelIndex.InitializeIndex(Enumerable.Empty<IPointMapItem>());
            _levelIndexes.TryAdd(level, levelIndex);
        }

        /// <summary>
        /// Lazy iterator: membership is checked when the caller enumerates, here inside AddItems,
        /// against the level indexes at that moment. Example: item A is on L1 and L2 and item B
        /// only on L2; after L2 is removed, A is still found in L1's index and skipped, while B is
        /// yielded.
        /// </summary>
        private IEnumerable<IPointMapItem> GetItemsNotOnAnyLevels(IEnumerable<IPointMapItem> items)
        {
            foreach (var item in items)
            {
                var foundAtLeastOneInstance = false;
                // Each level still in Building.Levels must have an entry in _levelIndexes, or this
                // lookup throws.
                foreach (var level in Building.Levels)
                {
                    if (_levelIndexes[level].ContainsItem(item))
                    {
                        foundAtLeastOneInstance = true;
                        break;
                    }
                }

                if (!foundAtLeastOneInstance)
                {
                    yield return item;
                }
            }
        }

        private void Building_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to LevelsLoadState becoming DataReady, and only once, because
            // InitializeLevels throws if it runs twice.
            if (e.PropertyName != nameof(Building.LevelsLoadState))
            {
                return;
            }

            if (Building.LevelsLoadState != LoadStates.DataReady)
            {
                return;
            }

            if (HasLevelIndexes)
            {
                return;
            }

            InitializeLevels();
        }

        private void Building_OutlineChanged(object sender, EventArgs e)
        {
            // The old outline is captured before Outline is replaced, because both the lost and
            // the gained area are computed from the old and new shapes.
            var oldGeometry = Outline.Geometry;
            var oldGeography = Outline.Geography;

            var newGeometry = IndexUtil.CreateGeometry(Building.Outline.OuterRing.Select(p => IndexUtil.GisPointToIndexGridPosition(p.ToMapPoint(), _referenceLevel)), true, true);
            var newGeography = IndexUtil.CreateGeography(Building.Outline.OuterRing.Select(p => p.ToMapPoint().ToPoint()));

            // An invalid new outline is ignored: the old outline and all item placements stay as
            // they are.
            if (IndexUtil.IsInvalidOutline(newGeography))
            {
                return;
            }

            Outline = new IndexGridGeometry(newGeometry, newGeography, _referenceLevel);
            // Old minus new is the area the building lost; RemoveArea takes the items there out of
            // this index.
            var excludedFromOldGeometry = Geometry.Combine(oldGeometry, newGeometry, GeometryCombineMode.Exclude, null);
            var excludedFromOldGeography = oldGeography.STDifference(newGeography);
            var itemsOutsideBuilding = RemoveArea(new IndexGridGeometry(excludedFromOldGeometry, excludedFromOldGeography, _referenceLevel));

            // New minus old is the area the building gained; items that the host's main index
            // holds there are moved into the building.
            var excludedFromNewGeometry = Geometry.Combine(newGeometry, oldGeometry, GeometryCombineMode.Exclude, null);
            var excludedFromNewGeography = newGeography.STDifference(oldGeography);
            var returningItems = new List<IPointMapItem>();
            if (!excludedFromNewGeometry.IsEmpty())
            {
                returningItems.AddRange(Host.MainIndex.RemoveItemsWithin(new IndexGridGeometry(excludedFromNewGeometry, excludedFromNewGeography, _referenceLevel)));
                // Added to the selected level's items before AddItem runs, so AddItem finds them
                // on that level and indexes them there; with no selected level they land in the
                // building-keyed index.
                Building.SelectedLevel?.Items.AddRange(returningItems);
            }

            // Items that left the building are handed back to the host to be indexed outside it.
            Host.AddItems(itemsOutsideBuilding);
            returningItems.ForEach(item => AddItem(item));
        }

        /// <summary>
        /// Removes all items that are not within the outline anymore
        /// </summary>
        /// <param name="areaToRemove"></param>
        private HashSet<IPointMapItem> RemoveArea(IndexGridGeometry areaToRemove)
        {
            var itemsOutsideBuilding = new HashSet<IPointMapItem>();
            if (areaToRemove.Geometry.IsEmpty())
            {
                return itemsOutsideBuilding;
            }

            // The area is converted before the cell lookup, and clusters below are fetched at its
            // resulting Level, so cells and clusters use the same grid.
            areaToRemove = areaToRemove.ConvertToLevelWithMaxGeometryDiameter(20);
            var gridCellsWithinOrIntersecting = IndexUtil.GetGridCellsIntersectingWith(areaToRemove);

            foreach (var kvp in _levelIndexes)
            {
                var levelIndex = kvp.Value;
                var level = kvp.Key;
                foreach (var cellKvp in gridCellsWithinOrIntersecting)
                {
                    var cell = cellKvp.Key;
                    var within = cellKvp.Value;
                    var cluster = levelIndex.GetCluster(cell, areaToRemove.Level);

                    if (cluster == null)
                    {
                        continue;
                    }

                    // A cell fully inside the area drops its whole cluster without point tests; a
                    // cell that only intersects it tests each item's position against the exact
                    // geography.
                    if (within)
                    {
                        cluster.MapItems.ForEach(item =>
                                                     {
                                                         itemsOutsideBuilding.Add(item);
                                                         // For the building-keyed entry the container is the
                                                         // building itself, so the item is removed from the
                                                         // building's own Items.
                                                         level.Items.Remove(item);
                                                     });
                    }
                    else
                    {
                        cluster.MapItems.ForEach(item =>
                                                     {
                                                         // Already collected from another cell or level, so
                                                         // it is not tested again.
                                                         if (itemsOutsideBuilding.Contains(item))
                                                         {
                                                             return;
                                                         }

                                                         if (!IndexUtil.IsWithin(item.Position, areaToRemove.Geography))
                                                         {
                                                             return;
                                                         }

                                                         itemsOutsideBuilding.Add(item);
                                                         level.Items.Remove(item);
                                                     });
                    }
                }
            }

            // Removal from the indexes waits until every cell of every level has been read, so the
            // cluster lookups above see the indexes unchanged.
            foreach (var item in itemsOutsideBuilding)
            {
                RemoveItem(item);
            }

            return itemsOutsideBuilding;
        }
        #endregion

        #region levelhandling

        private void InitializeLevels()
        {
            if (HasLevelIndexes)
            {
                throw new Exception("The level indexes have already been created");
            }

            // The building key starts as a copy of the whole-building index, and each level's
            // items are removed from it below, leaving only the items on no level.
            _levelIndexes.TryAdd(Building, _buildingIndex.Copy());
            foreach (var level in Building.Levels)
            {
                // Only the level's items that are already in this index are taken; an item on
                // several levels goes into each of those level indexes.
                var items = level.Items.Where(item => _itemsInIndex.Contains<IMapItem>(item)).OfType<IPointMapItem>().ToList();
                var levelIndexer = new MapItemIndexer(3, 21);
                levelIndexer.InitializeIndex(items);
                _levelIndexes[Building].RemoveItems(items);

                _levelIndexes.TryAdd(level, levelIndexer);
            }
            // Subscribed only now, so collection changes are handled only after every existing
            // level has an index.
            Building.Levels.CollectionChanged += Levels_CollectionChanged;
            HasLevelIndexes = true;
        }
        #endregion

        #region isWithin
        internal bool IsWithinOutline(MapPoint position)
        {
            // Requires InitializeIndex to have run, because Outline is null before it.
            return IndexUtil.IsWithin(position, Outline.Geography);
        }
        #endregion

        #region add/remove single items

        internal void AddItem(IPointMapItem mapItem)
        {
            // Lazy query, evaluated by Any and again by foreach, against the levels' item
            // collections at call time.
            var levels = Building.Levels.Where(l => l.Items.Contains(mapItem));
            if (HasLevelIndexes)
            {
                if (!levels.Any())
                {
                    _levelIndexes[Building].AddItems(new[] { mapItem });
                }
                else
                {
                    foreach (var level in levels)
                    {
                        _levelIndexes[level].AddItems(new[] { mapItem });
                    }
                }
            }

            // Every item goes into the whole-building index and the set, with or without level
            // indexes, so GetClustersFromAllLevels always sees it.
            _buildingIndex.AddItems(new[] { mapItem });
                
            _itemsInIndex.Add(mapItem);
        }

        /// <summary>
        /// Detaches all three handlers so the building's events no longer reach this index.
        /// </summary>
        private void RemoveEventHandlers()
        {
            Building.OutlineChanged -= Building_OutlineChanged;
            Building.PropertyChanged -= Building_PropertyChanged;
            Building.Levels.CollectionChanged -= Levels_CollectionChanged;
        }

        /// <summary>
        /// Only an explicit Dispose unsubscribes, and only once; a call with disposing false does
        /// nothing and leaves _disposed unset.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (!disposing)
            {
                return;
            }

            _disposed = true;
            RemoveEventHandlers();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
