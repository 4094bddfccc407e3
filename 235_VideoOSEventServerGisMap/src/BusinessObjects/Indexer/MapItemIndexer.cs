using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    /// <summary>
    ///     This class keeps track of all the map items to index
    ///     It can insert and remove new items to the index, get details about indexed items and get map item clusters
    ///     for a given area and zoom factor.
    ///     The indexer is instance based.
    /// </summary>
    public class MapItemIndexer : IMapItemIndexer
    {
        /// <summary>
        /// Items in this dictionary are also in AllItems but in no index grid; clustering queries
        /// return each of them on its own.
        /// </summary>
        private readonly Dictionary<Guid, IMapItem> _excludedItems = new Dictionary<Guid, IMapItem>();
        /// <summary>
        /// Each cell's cluster guid is stored here so that a cell keeps the same id across queries;
        /// Clear empties it.
        /// </summary>
        private readonly Dictionary<IndexCell, Guid> _cellIds = new Dictionary<IndexCell, Guid>();
        private readonly IClusteringStrategy _defaultClusteringStrategy = new WholeCellClusterStrategy();
        private bool _hasIndex;
        /// <summary>
        /// Maps level to grid cell to the items in that cell. Each item sits in one cell on every
        /// level from MinLevel to MaxLevel, and a cell is dropped once it holds no items.
        /// </summary>
        private Dictionary<int, Dictionary<GridCell, Dictionary<Guid, IMapItem>>> _mapItemIndexGrids;

        /// <param name="minLevel">the highest level it is possible to zoom out to i.e. the lowest zoom level</param>
        /// <param name="maxLevel">
        ///     the lowest level it is possible to zoom in to i.e. the highest zoom level. The map is
        ///     indexed by this level even if no map items are created of this level.
        /// </param>
        public MapItemIndexer(int minLevel, int maxLevel)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
        }

        private int MinLevel { get; }

        private int MaxLevel { get; }

        public IDictionary<Guid, IMapItem> AllItems { get; } = new Dictionary<Guid, IMapItem>();

        public event EventHandler<ItemsEventArgs> OnItemsInserted = (sender, args) => { };

        public event EventHandler<ItemsEventArgs> OnItemsExcluded = (sender, args) => { };


        /// <summary>
        ///     This method performs the following 3 steps:
        ///     <p>
        ///     </p>
        ///     <p>(1) Removes the passed in map items from the internal map</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(2) Removes the passed in map items from the index grid</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(3) calls OnItemsExcluded event handler with the removed map items</p>
        ///     <p>
        ///
        ///     </p>
        ///     Neither query notifications on item added to the map nor item removed from the map will be received, instead
        ///     the OnItemsExcluded is called
        /// </summary>
        /// <param name="itemsToRemove">the map items to remove from the index</param>
        public void RemoveItems(IEnumerable<IMapItem> itemsToRemove)
        {
            VerifyInitialization();
            itemsToRemove.ValidateNotNull(nameof(itemsToRemove));

            var itemsList = new List<IMapItem>();
            // Ids missing from AllItems are skipped, so duplicates and unknown items raise no
            // event.
            foreach (var item in itemsToRemove)
                if (AllItems.Remove(item.Id))
                {
                    // RemoveMapItem takes an excluded item out of the exclusion list only; an
                    // indexed item is removed from every level.
                    RemoveMapItem(item);
                    itemsList.Add(item);
                }

            if (itemsList.Count > 0)
                OnItemsExcluded(this, new ItemsEventArgs(itemsList));
        }

        /// <summary>
        ///     Adds new items to the list of all items and sets query exclusion on them. Items with query exclusion are not
        ///     placed in the index grid, but are returned as individual items in clustering queries
        /// </summary>
        public void AddItems(IEnumerable<IMapItem> newItems)
        {
            VerifyInitialization();
            newItems.ValidateNotNull(nameof(newItems));

            // New items start out excluded and reach the grid only through InsertExcludedItems.
            // Ids already known are ignored.
            foreach (var newItem in newItems)
                if (!AllItems.ContainsKey(newItem.Id))
                {
                    AllItems.Add(newItem.Id, newItem);
                    _excludedItems.Add(newItem.Id, newItem);
                }
        }

        /// <summary>
        ///     This method performs the following 3 steps:
        ///     <p>
        ///         (1) Adds the given items, which are not already excluded, to an internal exclusion item list.
        ///     </p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(2) remove items with query exclusion from the index grid</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(3) calls OnItemsExcluded event with the removed items</p>
        /// </summary>
        public void ExcludeItems(IEnumerable<IMapItem> items)
        {
            VerifyInitialization();
            items.ValidateNotNull(nameof(items));

            var excludedItems = new List<IMapItem>();
            // The items are not checked against AllItems, so an item that was never added still
            // ends up in the exclusion list and is returned by clustering queries.
            foreach (var item in items)
                if (!_excludedItems.ContainsKey(item.Id))
                {
                    RemoveMapItem(item);
                    _excludedItems.Add(item.Id, item);
                    excludedItems.Add(item);
                }

            if (excludedItems.Count != 0)
                OnItemsExcluded(this, new ItemsEventArgs(excludedItems));
        }

        /// <summary>
        ///     This method performs the following 3 steps:
        ///     <p>
        ///     </p>
        ///     <p>(1) Removes query exclusion from the internal exclusion list</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(2) inserts the items back to the index grid</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(3) calls OnItemsInserted event with the inserted items</p>
        /// </summary>
        public void InsertExcludedItems(IEnumerable<IMapItem> items)
        {
            VerifyInitialization();
            items.ValidateNotNull(nameof(items));

            var insertedItems = new List<IMapItem>();
            foreach (var item in items)
                if (_excludedItems.Remove(item.Id))
                {
                    AddMapItemToIndex(item);
                    insertedItems.Add(item);
                }

            if (insertedItems.Count != 0)
                OnItemsInserted(this, new ItemsEventArgs(insertedItems));
        }

        /// <summary>
        ///     This method performs the following 3 steps:
        ///     <p>
        ///     </p>
        ///     <p>(1) Removes query exclusion from all items in the internal exclusion list</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(2) inserts the items back to the index grid</p>
        ///     <p>
        ///
        ///     </p>
        ///     <p>(3) calls OnItemsInserted event with the inserted items</p>
        /// </summary>
        public bool InsertExcludedItems()
        {
            VerifyInitialization();
            // Returns false and raises no event when nothing is excluded.
            if (_excludedItems.Count == 0) return false;

            // The values are copied to a list first because the dictionary is modified inside the
            // loop.
            var insertedItems = _excludedItems.Values.ToList();
            foreach (var item in insertedItems)
            {
                _excludedItems.Remove(item.Id);
                AddMapItemToIndex(item);
            }

            OnItemsInserted(this, new ItemsEventArgs(insertedItems));
            return true;
        }

        /// <summary>
        ///     Gets clusters of map items for a wanted extent and map scale. This can be used to visualize map items on a map
        ///     and the clusters gets returned in a data structure which is easy to visualize. If map, which is displayed gets
        ///     bigger or smaller. This function should be called again with the new extent and map scale to get new clusters
        ///     for the new display map
        /// </summary>
        /// <param name="extent">
        ///     The extent of the area (i.e. the view port of the map), which needs to be calculated. Map items
        ///     outside this area are not included in the returned result
        /// </param>
        /// <param name="mapScale">The map scale i.e how many meters one pixel represent in the x direction (y)</param>
        /// <param name="minimumScaleToCluster">
        ///     The minimum scale, where clustering should be used. If mapScale is equal to or below
        ///     this value all individual map items are returned.
        /// </param>
        /// <param name="zoomOffset">
        ///     It will under normal circumstances be faster to use a low zoom levels when clustering in order
        ///     to reduce the number of clusters. If zoomOffset is set to e.g. 2, the clusters will be calculated 2 zoom levels
        ///     above the zoom level mapScale directly would result in.
        /// </param>
        /// <param name="clusteringStrategy">
        ///     The strategy to use for clustering, such as whole-cell clustering.
        /// </param>
        /// <returns>Map clusters for the wanted extent and scale</returns>
        public ClusterData GetClusters(MapRectangle extent, double mapScale, double minimumScaleToCluster, int zoomOffset, IClusteringStrategy clusteringStrategy)
        {
            VerifyInitialization();
            clusteringStrategy.ValidateNotNull(nameof(clusteringStrategy));

            // Excluded items always come back as single-item clusters, whatever the extent, and
            // each gets a new guid because they use IndexCell.NotIndexed.
            var allClusters =
                GetIndividualItemsClusters(_excludedItems.Values, IndexCell.NotIndexed).ToList();
            if (_mapItemIndexGrids.Count == 0) return new ClusterData(allClusters);

            var indexExtent = IndexUtility.GetIndexExtent(extent, mapScale, MinLevel, MaxLevel, zoomOffset);
            var level = indexExtent.Level;
            // If the level worked out from the scale has no grid, a higher-numbered level is used
            // and the extent is converted to that level.
            DescendToExistingLevel(ref level, ref indexExtent);
            var indexGrid = _mapItemIndexGrids[level];

            var cells = GetCells(indexExtent);
            foreach (var cell in cells.Where(indexGrid.ContainsKey))
            {
                var indexCell = CreateIndexCell(cell, level);
                // When mapScale is at or below minimumScaleToCluster, the strategy is asked for
                // individual items only.
                foreach (var clusteredIndexCell in BuildClusters(clusteringStrategy, indexCell, indexGrid[cell].Values, mapScale <= minimumScaleToCluster))
                    allClusters.Add(clusteredIndexCell);
            }

            return new ClusterData(allClusters);
        }

        public ClusterData GetClusters(MapRectangle extent, double mapScale, double minimumScaleToCluster, int zoomOffset)
        {
            return GetClusters(extent, mapScale, minimumScaleToCluster, zoomOffset, _defaultClusteringStrategy);
        }

        public void Clear()
        {
            AllItems.Clear();
            _cellIds.Clear();
            _excludedItems.Clear();
            // After Clear, InitializeIndex must run again before any other public method. Excluded
            // items are cleared here as well.
            _mapItemIndexGrids = null;
            _hasIndex = false;
        }

        /// <summary>
        ///     To support index nodes i.e. nodes, which guid is the same for a given level and area, the index needs to be
        ///     pre-initialized. The map items (usually devices) needs to be known in advance
        /// </summary>
        public void InitializeIndex()
        {
            InitializeIndex(Enumerable.Empty<IMapItem>());
        }

        /// <summary>
        ///     To support index nodes i.e. nodes, which guid is the same for a given level and area, the index needs to be
        ///     pre-initialized. The map items (usually devices) needs to be known in advance
        /// </summary>
        /// <param name="items">an enumerable of map items i.e. map devices</param>
        public void InitializeIndex(IEnumerable<IMapItem> items)
        {
            // The index can be built only once, unless Clear runs first.
            if (_hasIndex) throw new InvalidOperationException("Index has already been initialized");

            items.ValidateNotNull(nameof(items));

            var level = MaxLevel;
            _mapItemIndexGrids = CreateEmptyIndexGrids();
            foreach (var item in items)
            {
                // The indexer takes ownership of these items; they join AllItems and the grids
                // directly and are not excluded.
                AllItems[item.Id] = item;
                AddMapItemToIndexGrid(item, level);
            }

            // Each level is filled from the one below it: a cell (x, y) rolls up into (x/2, y/2),
            // so cells (5, 7) and (4, 6) both land in (2, 3) one level up.
            while (level > MinLevel)
            {
                var oneZoomInLevel = level - 1;

                var oneZoomInCellsRow = _mapItemIndexGrids[level];
                var oneZoomOutCellsRow = _mapItemIndexGrids[oneZoomInLevel];

                foreach (var cell in oneZoomInCellsRow.Keys)
                {
                    // Integer division truncates toward zero, so this halving maps negative
                    // coordinates differently from a floor.
                    var parentCell = new GridCell(cell.X/2, cell.Y/2);
                    if (oneZoomOutCellsRow.TryGetValue(parentCell, out var parentItems))
                        foreach (var mapItem in oneZoomInCellsRow[cell])
                            parentItems.Add(mapItem.Key, mapItem.Value);
                    else
                        //we need to have a new dictionary, or else the values will be added to both dictionaries
                        //this is private API, and we have control of how the dictionary is being used
                        //so the performance penalty of a new dictionary each time, is worth it for this special case
                    {
                        var copyOfItemsInCell = new Dictionary<Guid, IMapItem>(oneZoomInCellsRow[cell]);
                        oneZoomOutCellsRow.Add(parentCell, copyOfItemsInCell);
                    }
                }

                level -= 1;
            }

            _hasIndex = true;
        }

        /// <summary>
        ///     Gets map items within a given polygon
        /// </summary>
        /// <param name="outlinePolygon">the polygon to search in</param>
        public IList<IMapItem> GetItemsWithin(Polygon outlinePolygon)
        {
            var outlineIndexGridGeometry = GetIndexGridGeometry(outlinePolygon);
            // A null or empty polygon gives an empty result.
            if (outlineIndexGridGeometry == null) return new List<IMapItem>();

            return GetItemsWithin(outlineIndexGridGeometry);
        }

        /// <summary>
        ///     Determines if a given map item is within a given polygon
        /// </summary>
        /// <param name="item">the map item to check if it is within the given polygon</param>
        /// <param name="outlinePolygon">the polygon to check the location of the map item within i.e. is item within polygon</param>
        /// <returns>Bool indicating if item is within polygon</returns>
        public bool IsWithinOutline(IMapItem item, Polygon outlinePolygon)
        {
            item.ValidateNotNull(nameof(item));
            var indexGridGeometry = GetIndexGridGeometry(outlinePolygon);
            if (indexGridGeometry == null) return false;

            // The item is tested at MaxLevel against the polygon converted at the same level,
            // whether or not the item is indexed.
            var point = IndexUtility.CoordinatesToIndexGridPosition(item.Longitude, item.Latitude, MaxLevel);
            return IndexUtility.IsWithin(point, indexGridGeometry.Geometry);
        }

        private IEnumerable<MapItemCluster> BuildClusters(IClusteringStrategy clusteringStrategy, IndexCell indexCell, IEnumerable<IMapItem> items, bool individualItemsOnly)
        {
            return clusteringStrategy.BuildClusters(GetOrCreateCellGuid(indexCell), indexCell, items, individualItemsOnly);
        }

        private IndexGridGeometry GetIndexGridGeometry(Polygon outlinePolygon)
        {
            if (outlinePolygon == null) return null;

            // The cast throws if the polygon is not a MapPolygon.
            var mapPolygon = (MapPolygon) outlinePolygon;
            if (mapPolygon.IsEmpty)
                return null;

            var indexGridPositions = mapPolygon.GetOuterRing().Select(p => IndexUtility.MapPointToIndexGridPosition(p.ToMapPoint(), MaxLevel));
            var cellBounds = IndexUtility.CreateGeometry(indexGridPositions);

            return new IndexGridGeometry(cellBounds, MaxLevel);
        }

        private List<IMapItem> GetItemsWithin(IndexGridGeometry indexGeometry)
        {
            // The search moves to a coarser level, no lower than MinLevel, whose geometry spans at
            // most 20 cells, so that fewer cells are visited.
            indexGeometry = indexGeometry.ConvertToLevelWithMaxGeometryDiameter(20, MinLevel);
            var cells = IndexUtility.GetGridCellsIntersectingWith(indexGeometry);
            var indexGrid = _mapItemIndexGrids[indexGeometry.Level];
            var allItems = new List<IMapItem>();
            foreach (var gridCell in cells)
            {
                var cell = gridCell.Key;
                var isCellFullyWithin = gridCell.Value;
                // Cells fully inside the outline add all of their items without a per-point test.
                allItems.AddRange(GetItemsWithinCell(cell, isCellFullyWithin, indexGrid, indexGeometry));
            }

            return allItems;
        }

        private static IEnumerable<IMapItem> GetItemsWithinCell(GridCell cell, bool isCellFullyWithin, Dictionary<GridCell, Dictionary<Guid, IMapItem>> indexGrid, IndexGridGeometry indexGeometry)
        {
            var items = indexGrid.Get(cell)?.Values;
            if (items == null) return Enumerable.Empty<IMapItem>();

            //if the whole grid cell is fully inside the geometry's bounding box, all items are valid
            if (isCellFullyWithin)
                return items;

            //else we need to check if the individual points are within the geometry...
            return items.Where(item => IndexUtility.IsWithin(IndexUtility.CoordinatesToIndexGridPosition(item.Longitude, item.Latitude, indexGeometry.Level), indexGeometry.Geometry));
        }

        private static IndexCell CreateIndexCell(GridCell cell, int level)
        {
            return new IndexCell {Level = level, Column = cell.X, Row = cell.Y};
        }

        private void DescendToExistingLevel(ref int level, ref IndexGridExtent indexExtent)
        {
            while (!_mapItemIndexGrids.ContainsKey(level)) level++;

            if (level != indexExtent.Level) indexExtent = indexExtent.ConvertToNewLevel(level);
        }

        private void VerifyInitialization()
        {
            if (!_hasIndex) throw new InvalidOperationException("Index has not been initialized");
        }

        private IEnumerable<IMapItemCluster> GetIndividualItemsClusters(IEnumerable<IMapItem> items, IndexCell cell)
        {
            foreach (var item in items)
            {
                var cluster = new MapItemCluster(GetOrCreateCellGuid(cell))
                {
                    Cell = cell
                };
                cluster.SetMapItems(new Collection<IMapItem> {item});
                yield return cluster;
            }
        }

        private void AddMapItemToIndex(IMapItem mapItem)
        {
            // The item is placed at MaxLevel first, and the resulting cell is then carried up one
            // level at a time, down to MinLevel.
            var cell = AddMapItemToIndexGrid(mapItem, MaxLevel);

            //add items to all above zoom level indices
            var level = MaxLevel;
            while (level > MinLevel)
            {
                level--;
                cell = cell.ConvertToUpperLevel(level);

                var mapItemsInCell = _mapItemIndexGrids[level];
                var gridCell = new GridCell(cell.Column, cell.Row);
                if (mapItemsInCell.TryGetValue(gridCell, out var itemsInCell))
                {
                    if (!itemsInCell.ContainsKey(mapItem.Id)) itemsInCell.Add(mapItem.Id, mapItem);
                }
                else
                {
                    itemsInCell = new Dictionary<Guid, IMapItem> {{mapItem.Id, mapItem}};
                    mapItemsInCell.Add(gridCell, itemsInCell);
                }
            }
        }

        private void RemoveMapItem(IMapItem item)
        {
            // An excluded item is in no grid, so dropping it from the exclusion list is enough.
            if (_excludedItems.Remove(item.Id)) return;

            foreach (var indexGrid in _mapItemIndexGrids)
            foreach (var cell in indexGrid.Value.Keys.ToList())
                RemoveMapItemFromIndexGrid(item.Id, new IndexCell {Level = indexGrid.Key, Row = cell.Y, Column = cell.X});
        }

        private bool RemoveMapItemFromIndexGrid(Guid mapItemId, IndexCell cell)
        {
            // The cell comes from the grid's own keys, so the lookup here does not return null.
            var mapItemsInCell = GetMapItemDictionaryInCell(cell);

            //if not in cell dictionary, it is not in the index list either
            if (mapItemsInCell.Remove(mapItemId))
            {
                //if no map items in dictionary, we can safely remove it entirely
                if (mapItemsInCell.Count == 0) RemoveCellFromGrid(cell);

                return true;
            }

            return false;
        }

        /// <summary>
        ///     returns the dictionary of map items in a given index cell
        /// </summary>
        private Dictionary<Guid, IMapItem> GetMapItemDictionaryInCell(IndexCell cell)
        {
            var level = cell.Level;
            var mapItemsInCell = _mapItemIndexGrids[level];
            var gridCell = new GridCell(cell.Column, cell.Row);
            return !mapItemsInCell.TryGetValue(gridCell, out var items) ? null : items;
        }

        private void RemoveCellFromGrid(IndexCell cell)
        {
            var level = cell.Level;
            var mapItemsInCell = _mapItemIndexGrids[level];
            var gridCell = new GridCell(cell.Column, cell.Row);
            mapItemsInCell.Remove(gridCell);
        }

        private static List<GridCell> GetCells(IndexGridExtent indexExtent)
        {
            // Floor, not truncation, so fractional and negative positions map to the cell that
            // contains them.
            var startColumn = (int) Math.Floor(indexExtent.UpperLeftCellPoint.X);
            var startRow = (int) Math.Floor(indexExtent.UpperLeftCellPoint.Y);
            var endColumn = (int) Math.Floor(indexExtent.LowerRightCellPoint.X);
            var endRow = (int) Math.Floor(indexExtent.LowerRightCellPoint.Y);
            return CreateGridCells(startColumn, endColumn, startRow, endRow);
        }

        private static List<GridCell> CreateGridCells(int startColumn, int endColumn, int startRow, int endRow)
        {
            var cells = CreateCellsList(startColumn, endColumn, startRow, endRow);
            var currentColumn = startColumn;
            var currentRow = startRow;
            while (currentRow <= endRow)
            {
                while (currentColumn <= endColumn)
                {
                    cells.Add(new GridCell(currentColumn, currentRow));
                    currentColumn++;
                }

                currentColumn = startColumn;
                currentRow++;
            }

            return cells;
        }

        private static List<GridCell> CreateCellsList(int startColumn, int endColumn, int startRow, int endRow)
        {
            try
            {
                // The cell count is computed in checked arithmetic; an extent too large to count
                // or to allocate becomes an ArgumentException rather than an overflow or an
                // out-of-memory error.
                return new List<GridCell>(checked((endColumn - startColumn + 1)*(endRow - startRow + 1)));
            }
            catch (OverflowException)
            {
                throw new ArgumentException("Too wide extent area requested for the given zoom level. Please reduce zoom or area.");
            }
            catch (OutOfMemoryException)
            {
                throw new ArgumentException("Too wide extent area requested for the given zoom level. Please reduce zoom or area.");
            }
        }

        private Dictionary<int, Dictionary<GridCell, Dictionary<Guid, IMapItem>>> CreateEmptyIndexGrids()
        {
            var mapItemIndexGrids = new Dictionary<int, Dictionary<GridCell, Dictionary<Guid, IMapItem>>>();
            // Every level from MinLevel to MaxLevel gets a grid, even an empty one.
            for (var level = MaxLevel; level >= MinLevel; level--)
            {
                var indexGrid = new Dictionary<GridCell, Dictionary<Guid, IMapItem>>();
                mapItemIndexGrids.Add(level, indexGrid);
            }

            return mapItemIndexGrids;
        }

        private IndexCell AddMapItemToIndexGrid(IMapItem item, int level)
        {
            var indexGrid = GetOrAddIndexGrid(level);
            var indexPosition = IndexUtility.CoordinatesToIndexGridPosition(item.Longitude, item.Latitude, level);
            // The cast truncates toward zero, unlike the floor used in GetCells, so a negative
            // position can fall into a different cell than the query extent expects.
            var gridCell = new GridCell((int) indexPosition.X, (int) indexPosition.Y);
            if (!indexGrid.TryGetValue(gridCell, out var mapItemsInCell))
            {
                mapItemsInCell = new Dictionary<Guid, IMapItem>();
                indexGrid.Add(gridCell, mapItemsInCell);
            }

            // Adding an item that is already in the cell leaves it as it is.
            if (!mapItemsInCell.ContainsKey(item.Id)) mapItemsInCell.Add(item.Id, item);

            return new IndexCell {Level = level, Column = gridCell.X, Row = gridCell.Y};
        }

        private Dictionary<GridCell, Dictionary<Guid, IMapItem>> GetOrAddIndexGrid(int level)
        {
            if (!_mapItemIndexGrids.TryGetValue(level, out var indexGrid))
            {
                indexGrid = new Dictionary<GridCell, Dictionary<Guid, IMapItem>>();
                _mapItemIndexGrids.Add(level, indexGrid);
            }

            return indexGrid;
        }

        private Guid GetOrCreateCellGuid(IndexCell cell)
        {
            // Cells that are not indexed get a new guid on every call and are never cached.
            if (cell == IndexCell.NotIndexed)
                return Guid.NewGuid();

            //we need index cells to keep the same guid, when adding and removing items
            //this is so that we can use the client side cache for clusters
            if (!_cellIds.TryGetValue(cell, out var guid))
            {
                guid = Guid.NewGuid();
                _cellIds[cell] = guid;
            }

            return guid;
        }
    }
}
