/*
 * Keeps point map items in a multi-level spatial grid index and answers containment, region
 * removal and clustering queries from it. Each level from MaxLevel down to MinLevel maps grid
 * cells to dictionaries of items keyed by Id, and an item sits in one cell per level. Positions
 * are mapped to cells at MaxLevel, and InitializeIndex builds each lower level by halving cell
 * coordinates. The index is usable only after InitializeIndex or Copy sets HasIndex, and adds and
 * removals then update every level. Most members serialize on one lock, while SafeDictionary adds
 * a reader/writer lock per collection and hands out snapshot copies for enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using Microsoft.SqlServer.Types;
using VideoOS.Shared.Gis;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public class MapItemIndexer
    {
        #region Data Structure to hold cameras in index grids
        /// <summary>
        /// Inclusive level range of the index; items are first placed in cells at MaxLevel, and
        /// every level down to MinLevel holds the same items in coarser cells.
        /// </summary>
        private int MinLevel { get; }
        private int MaxLevel { get; }
        /// <summary>
        /// Level number to that level's grid; replaced wholesale by InitializeIndex and set to null
        /// by Close.
        /// </summary>
        private SafeDictionary<int, MapItemIndexGrid> MapItemIndexGrids { get; set; } = new SafeDictionary<int, MapItemIndexGrid>();
        /// <summary>
        /// Guards MapItemIndexGrids and the multi-step updates across levels; a C# lock is
        /// reentrant, so locked members can call each other on the same thread.
        /// </summary>
        private object _mapItemIndexGridsLock = new object();
        /// <summary>
        /// Set by InitializeIndex or Copy; while false, AddItems and RemoveItems return without
        /// doing anything.
        /// </summary>
        public bool HasIndex { get; private set; }
        #endregion

        public MapItemIndexer(int minLevel, int maxLevel)
        {
            MinLevel = minLevel;
            MaxLevel = maxLevel;
        }

        /// <summary>
        /// Throws InvalidOperationException while HasIndex is still false.
        /// </summary>
        private void VerifyInitialization()
        {
            if (!HasIndex)
            {
                throw new InvalidOperationException("Index has not been initialized");
            }

        }

        #region Index initialization, either from existing index or from new

        /// <summary>
        /// Creates one empty grid for every level from MaxLevel to MinLevel; a second call on the
        /// same indexer throws rather than discarding existing items.
        /// </summary>
        internal void InitializeIndex()
        {
            lock (_mapItemIndexGridsLock)
            {
                if (HasIndex)
                {
                    throw new InvalidOperationException("Index has already been initialized");
                }

                MapItemIndexGrids = this.CreateEmptyIndexGrids();

                HasIndex = true;
            }
        }

        /// <summary>
        /// Builds the whole index from items: places each one at MaxLevel, then fills each coarser
        /// level from the one above it; throws if already initialized.
        /// </summary>
        internal void InitializeIndex(IEnumerable<IPointMapItem> items)
        {
            lock (_mapItemIndexGridsLock)
            {
                if (HasIndex)
                {
                    throw new InvalidOperationException("Index has already been initialized");
                }

                int currentLevel = MaxLevel;
                MapItemIndexGrids = CreateEmptyIndexGrids();

                // Only MaxLevel is filled here; an item whose Id repeats in the same cell is
                // skipped by AddMapItemToIndexGrid.
                items.ForEach(i => AddMapItemToIndexGrid(i, currentLevel));


                // Create lower level MapItemIndexGrids from upper level MapItemIndexGrid


                while (currentLevel > MinLevel)
                {
                    // Each pass fills lowerLevel from currentLevel, so levels are built strictly
                    // from MaxLevel downward and the level being read is always complete.
                    int lowerLevel = currentLevel - 1;

                    MapItemIndexGrid upperIndexGrid = MapItemIndexGrids[currentLevel];
                    MapItemIndexGrid lowerIndexGrid = MapItemIndexGrids[lowerLevel];

                    foreach (GridCell upperCell in upperIndexGrid.Keys)
                    {
                        // Halving merges a 2x2 block of upper cells into one lower cell: upper
                        // cells (4,2), (5,2), (4,3) and (5,3) all map to (2,1).
                        GridCell lowerCell = new GridCell(upperCell.X / 2, upperCell.Y / 2);

                        if (lowerIndexGrid.ContainsKey(lowerCell))
                        {
                            // Copy over all items in upperCell dictionary into the lowerCell dictionary
                            MapItemDictionary upperCellItems = upperIndexGrid[upperCell];

                            foreach (KeyValuePair<Guid, IPointMapItem> item in upperCellItems)
                            {
                                // This holds only while every Id was placed in a single upper
                                // cell, so merged sibling cells share no keys; a repeated key
                                // would make Add throw ArgumentException.
                                lowerIndexGrid[lowerCell].Add(item.Key, item.Value);
                            }
                        }
                        else
                        {
                            // Create a copy of camera dictionary and add this dictionary to the lower level
                            MapItemDictionary newItemDIctionary = new MapItemDictionary(upperIndexGrid[upperCell]);
                            // The lower level gets its own copy, not the upper dictionary, so
                            // items merged into it from sibling cells never appear in the upper
                            // cell.
                            lowerIndexGrid.Add(lowerCell, newItemDIctionary);
                        }
                    }

                    currentLevel = lowerLevel;
                }

                // HasIndex turns true only after every level is built; if an exception escapes
                // earlier, it stays false while MapItemIndexGrids already holds the partial grids.
                HasIndex = true;
            }

        }
        #endregion

        #region Find in Index
        internal bool ContainsItem(IPointMapItem item)
        {
            lock (_mapItemIndexGridsLock)
            {
                // Looks only at the MaxLevel cell for the item's current Position, so an item is
                // found only if it still maps to the cell it was indexed in; an absent cell gives
                // null and so false.
                IndexCell cell = IndexUtil.GetIndexCell(item.Position, MaxLevel);
                MapItemDictionary dictionary = GetMapItemDictionaryInCell(cell);

                return dictionary?.ContainsKey(item.Id) ?? false;
            }
        }
        #endregion

        #region Pull out SubIndex by Nominal Outline of camera group

        /// <summary>
        /// Moves the items inside subIndexOutline out of this index into a new indexer with the
        /// same level range, leaving the rest here.
        /// </summary>
        internal MapItemIndexer PullOutSubIndex(MapPolygon subIndexOutline)
        {
            lock (_mapItemIndexGridsLock)
            {
                MapItemIndexer subIndex = new MapItemIndexer(this.MinLevel, this.MaxLevel);

                // RemoveItemsWithin takes the same lock again, which is allowed because this
                // thread already holds it.
                List<IPointMapItem> itemInSubIndex = this.RemoveItemsWithin(subIndexOutline);
                subIndex.InitializeIndex(itemInSubIndex);
                return subIndex;
            }
        }

        #endregion

        #region Pull out cameras withing a specific geometry
        /// <summary>
        /// Removes item from the index and returns a list of the items with the specified index grid geometry.
        /// All cells that is covered by the full geometry will be removed as a group, and the cameras will be returned as a "block" item. 
        /// For cells that is partly covered by the input geometry, the cameras within these cells will be checked individually,
        /// and only those withing the geometry will be returned.
        /// </summary>
        /// <param name="indexGeometry"></param>
        /// <returns></returns>
        internal List<IPointMapItem> RemoveItemsWithin(IndexGridGeometry indexGeometry)
        {
            lock (_mapItemIndexGridsLock)
            {
                // Replaces the geometry with its form at the level
                // ConvertToLevelWithMaxGeometryDiameter picks for 20, so the level searched below
                // may differ from the one passed in.
                indexGeometry = indexGeometry.ConvertToLevelWithMaxGeometryDiameter(20);

                // Create list of all grid cells intersecting with the input geometry - blockwise true if cell is fully covered by the geometry
                IEnumerable<KeyValuePair<GridCell, bool>> gridCellsIntersectingWith = IndexUtil.GetGridCellsIntersectingWith(indexGeometry);

                // The indexer throws KeyNotFoundException if the converted level has no grid, so
                // the conversion has to land within MinLevel..MaxLevel.
                MapItemIndexGrid indexGrid = MapItemIndexGrids[indexGeometry.Level];
                List<IPointMapItem> itemsRemovedFromIndex = new List<IPointMapItem>();

                foreach (var cellKeyValuePair in gridCellsIntersectingWith)
                {
                    GridCell cell = cellKeyValuePair.Key;
                    bool isFullCoverageBlock = cellKeyValuePair.Value;

                    // Cells with no items are never stored in a grid, so an intersecting but empty
                    // cell is simply skipped.
                    if (indexGrid.ContainsKey(cell))
                    {
                        // Values returns a snapshot list, so the filter below is unaffected by
                        // removals that happen later.
                        IEnumerable<IPointMapItem> items = indexGrid[cell].Values;

                        // If index cell is fully covered by input geometry - entire index group can safely be removed
                        if (isFullCoverageBlock)
                        {
                            itemsRemovedFromIndex.AddRange(indexGrid[cell].Values);
                            // At MaxLevel, removes this cell's items from every level now. The later
                            // RemoveItems call then finds nothing for them at MaxLevel and skips
                            // them.
                            if (indexGeometry.Level == MaxLevel)
                            {
                                this.RemoveCellFromEntireIndex(cell);
                            }
                        }
                        else
                        {
                            // If index is not fully covered, camera needs to be checked if it is positioned within the geometry
                            IEnumerable<IPointMapItem> itemsInsideGeometry = items.Where(item => IndexUtil.IsWithin(item.Position, indexGeometry.Geography));
                            // AddRange enumerates the lazy Where at once, testing each item
                            // against the geography rather than the grid geometry.
                            itemsRemovedFromIndex.AddRange(itemsInsideGeometry);
                        }
                    }
                }

                // Finally remove all cameras in itemsInGeometry from index (note that individual cameras from fully covering grid cells was already removed above)
                this.RemoveItems(itemsRemovedFromIndex);

                // Returns every item taken out, whether it came from a fully covered cell or
                // passed the individual IsWithin test.
                return itemsRemovedFromIndex;
            }
        }

        #endregion

        #region Remove items from Index using a search outline

        internal List<IPointMapItem> RemoveItemsWithin(MapPolygon outline)
        {
            // The outer ring becomes two shapes: a StreamGeometry in MaxLevel grid coordinates for
            // cell coverage, and a geography from the same points for per-item tests; only
            // OuterRing points are read.
            lock (_mapItemIndexGridsLock)
            {
                // Use max level (most details) for testing if cameras are within instead of using current level.
                StreamGeometry boundsGeometry = IndexUtil.CreateGeometry(outline.OuterRing.Select(p => IndexUtil.GisPointToIndexGridPosition(p.ToMapPoint(), MaxLevel)), true, true);
                var boundsGeography = IndexUtil.CreateGeography(outline.OuterRing.Select(p => p.ToMapPoint().ToPoint()));

                // The geometry is passed at MaxLevel, leaving the other overload's conversion step
                // to pick the level actually searched.
                return this.RemoveItemsWithin(new IndexGridGeometry(boundsGeometry, boundsGeography, MaxLevel));
            }

        }
        #endregion

        /// <summary>
        /// Yields every item by reading the MinLevel grid, which holds all items in the fewest
        /// cells. As an iterator, it takes the lock when enumeration starts, not when it is called,
        /// and holds it until the enumeration ends or is disposed.
        /// </summary>
        internal IEnumerable<IPointMapItem> GetAllItems()
        {
            lock (_mapItemIndexGridsLock)
            {
                MapItemIndexGrid indexGridLevel1 = MapItemIndexGrids[MinLevel];

                foreach (var v in indexGridLevel1.Values)
                {
                    foreach (var v1 in v.Values)
                    {
                        yield return v1;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each item at MaxLevel and every coarser level; does nothing before initialization,
        /// and an Id already present in its cell is not added twice.
        /// </summary>
        public void AddItems(IEnumerable<IPointMapItem> newItems)
        {
            lock (_mapItemIndexGridsLock)
            {
                if (!HasIndex)
                {
                    return;
                }

                foreach (IPointMapItem newItem in newItems)
                {
                    AddMapItemToIndex(newItem);
                }
            }
        }

        /// <summary>
        /// Removes each item from every level by its current position; before initialization it
        /// returns without doing anything, and items not found at MaxLevel are skipped.
        /// </summary>
        public void RemoveItems(IEnumerable<IPointMapItem> itemsToRemove)
        {
            lock (_mapItemIndexGridsLock)
            {
                if (!HasIndex)
                {
                    return;
                }

                foreach (IPointMapItem item in itemsToRemove)
                {
                    this.RemoveItem(item);
                }
            }
        }

        #region Create Clusters of cameras for indexExtent
        /// <summary>
        /// Builds one cluster per occupied cell inside the visible extent, using the grid of the
        /// level matched to the extent's level.
        /// </summary>
        public ClusterData GetClusters(IndexGridExtent indexExtent)
        {
            lock (_mapItemIndexGridsLock)
            {
                Dictionary<GridCell, MapItemCluster> clusters = new Dictionary<GridCell, MapItemCluster>();
                // Before initialization there are no grids, so an empty ClusterData is returned.
                if (MapItemIndexGrids.Any())
                {
                    // IndexGridExtent is created from current map resolution. For index maps, camera clusters must be created from the index level closest to the map resolution.
                    // If indexExtent.Level below minimum Index level - IndexGrid for minimum level will be used automatically (see GetGridCellsIntersectingWith).
                    // Find appropriate level for cluster creation - this is highest level with an IndexGrid equal to or below map resolution (indexExtent.Level)
                    int findLevel = Math.Min(indexExtent.Level, MaxLevel);
                    // Example with MinLevel 3 and MaxLevel 18: an extent at level 20 starts at 18,
                    // which exists; one at level 1 has no grid and climbs to 3.
                    while (!MapItemIndexGrids.ContainsKey(findLevel))
                    {
                        findLevel++;
                    }
                    // If findlevel <> indexExtent.Level - indexExtent must be recalculated on new level (indexExtent.Level must match the IndexGrid.Level of int findLevel)
                    if (findLevel != indexExtent.Level)
                    {
                        // Converting keeps the extent's cell coordinates in step with the grid it
                        // is matched against.
                        indexExtent = indexExtent.ConvertToNewLevel(findLevel);
                    }
                    MapItemIndexGrid indexGrid = MapItemIndexGrids[findLevel];

                    // Create a list of grid cells on camera clustering level, covering entire map area
                    List<GridCell> cells = CreateGridCells(indexExtent);

                    // Use only those cells containing at least one item in this level index
                    foreach (GridCell cell in cells.Where(i => indexGrid.ContainsKey(i)))
                    {
                        // The position comes from GetClusterPosition, which prefers items on
                        // visible layers and orders by Id for a stable choice.
                        MapPoint clusterPos = GetClusterPosition(indexGrid[cell]);
                        // Only items on visible layers go into the cluster's list, so a cell whose
                        // items are all hidden still yields a cluster, with an empty list.
                        MapItemCluster cluster = new MapItemCluster(
                            new IndexCell(cell, findLevel),
                            clusterPos,
                            IndexUtil.GisPointToIndexGridPosition(clusterPos, findLevel),
                            indexGrid[cell].Values.Where(i => i.Layer.IsVisible).ToList());
                        // Add cannot collide, because CreateGridCells lists each cell of the
                        // extent once.
                        clusters.Add(cell, cluster);
                    }
                }

                return new ClusterData(clusters);
            }
        }
        #endregion

        #region Get cluster for Cell at Level
        /// <summary>
        /// Builds the cluster for one cell at one level the same way GetClusters does, without any
        /// level matching.
        /// </summary>
        internal MapItemCluster GetCluster(GridCell cell, int level)
        {
            lock (_mapItemIndexGridsLock)
            {

                // Create a list of grid cells on camera clustering level, covering entire map area
                if (MapItemIndexGrids.TryGetValue(level, out MapItemIndexGrid indexGrid) && indexGrid.TryGetValue(cell, out MapItemDictionary mapItemDictionary))
                {
                    MapPoint clusterPos = GetClusterPosition(mapItemDictionary);
                    MapItemCluster cluster = new MapItemCluster(
                       new IndexCell(cell, level),
                       clusterPos,
                       IndexUtil.GisPointToIndexGridPosition(clusterPos, level),
                       mapItemDictionary.Values.Where(i => i.Layer.IsVisible).ToList());
                    return cluster;
                }
                // Null when the level has no grid or the cell holds no items.
                return null;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Picks the position of the first item with a visible layer in Id order, falling back to
        /// the first item overall; for the same item set the result does not depend on insertion
        /// order.
        /// </summary>
        private static MapPoint GetClusterPosition(MapItemDictionary items)
        {
            List<KeyValuePair<Guid, IPointMapItem>> orderedItems = items.OrderBy(i => i.Key).ToList();
            List<KeyValuePair<Guid, IPointMapItem>> visibleLayers = orderedItems.Where(i => i.Value.Layer.IsVisible).ToList();

            // First throws on an empty dictionary; callers pass only cells present in a grid, and
            // removals drop a cell once its last item goes.
            return visibleLayers.Any() ? visibleLayers.First().Value.Position : orderedItems.First().Value.Position;
        }
        #endregion

        #region Create a deep copy of the index

        /// <summary>
        /// Deep-copies the grid structure: each level and cell gets new containers, while the item
        /// objects themselves are shared with this index.
        /// </summary>
        internal MapItemIndexer Copy()
        {
            lock (_mapItemIndexGridsLock)
            {
                MapItemIndexer copiedIndex = new MapItemIndexer(MinLevel, MaxLevel);
                foreach (KeyValuePair<int, MapItemIndexGrid> e in MapItemIndexGrids)
                {
                    MapItemIndexGrid level = e.Value.Copy();
                    copiedIndex.MapItemIndexGrids[e.Key] = level;
                }

                // The copy is marked initialized whether or not this index was.
                copiedIndex.HasIndex = true;
                return copiedIndex;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Adds one item to every level; it takes no lock itself and is called only from AddItems,
        /// which holds it.
        /// </summary>
        private void AddMapItemToIndex(IPointMapItem mapItem)
        {
            IndexCell maxLevelCell = AddMapItemToIndexGrid(mapItem, MaxLevel);

            // Loop through all levels from maximum level and down
            int level = MaxLevel;
            while (level > MinLevel)
            {
                level--;
                // maxLevelCell is reassigned every pass, so each conversion starts from the cell
                // one level finer than the target.
                maxLevelCell = maxLevelCell.ConvertToUpperLevel(level);

                MapItemIndexGrid mapItemIndexGrid = MapItemIndexGrids[level];
                GridCell cell1 = new GridCell(maxLevelCell.Column, maxLevelCell.Row);

                // Creates the cell's dictionary when the cell is new; otherwise adds the item
                // unless its Id is already there.
                if (mapItemIndexGrid.TryGetValue(cell1, out MapItemDictionary mapItemDictionary))
                {
                    if (!mapItemDictionary.ContainsKey(mapItem.Id))
                    {
                        mapItemDictionary.Add(mapItem.Id, mapItem);
                    }
                }
                else
                {
                    mapItemDictionary = new MapItemDictionary();
                    mapItemDictionary.Add(mapItem.Id, mapItem);
                    mapItemIndexGrid.Add(cell1, mapItemDictionary);
                }
            }
        }



        /// <summary>
        /// Removes one item from every level by recomputing its MaxLevel cell from its current
        /// Position.
        /// </summary>
        public void RemoveItem(IPointMapItem mapItem)
        {
            lock (_mapItemIndexGridsLock)
            {
                Point p = IndexUtil.LatLongToIndexGridPosition(mapItem.Position.Longitude, mapItem.Position.Latitude, MaxLevel);
                // The truncating casts match AddMapItemToIndexGrid, so an item whose position is
                // unchanged maps back to the cell it was added to.
                var maxLevelCell = new IndexCell(new GridCell((int)p.X, (int)p.Y), MaxLevel);

                bool wasRemoved = this.RemoveMapItemFromIndexGrid(mapItem.Id, maxLevelCell);
                // If the item is not in its MaxLevel cell, coarser levels are left untouched; this
                // is how items already cleared by RemoveCellFromEntireIndex are skipped.
                if (wasRemoved)
                {
                    int level = MaxLevel;
                    while (level > MinLevel)
                    {
                        level--;
                        maxLevelCell = maxLevelCell.ConvertToUpperLevel(level);
                        this.RemoveMapItemFromIndexGrid(mapItem.Id, maxLevelCell);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an Id from one cell, dropping the cell when it empties so no grid keeps an empty
        /// dictionary; returns false if the cell or Id is absent.
        /// </summary>
        private bool RemoveMapItemFromIndexGrid(Guid mapItemId, IndexCell cell)
        {
            if (!this.DoesCellExist(cell))
            {
                return false;
            }

            MapItemDictionary mapItemDictionary = this.GetMapItemDictionaryInCell(cell);

            if (mapItemDictionary.Remove(mapItemId))
            {
                if (!mapItemDictionary.Any())
                {
                    this.RemoveCellFromGrid(cell);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Throws KeyNotFoundException from the SafeDictionary indexer when the level has no grid.
        /// </summary>
        private bool DoesCellExist(IndexCell cell)
        {
            MapItemIndexGrid indexGrid = this.MapItemIndexGrids[cell.Level];
            GridCell gridCell = new GridCell(cell.Column, cell.Row);
            return indexGrid.ContainsKey(gridCell);
        }

        /// <summary>
        /// Returns the cell's dictionary, or null when the cell holds no items; like DoesCellExist,
        /// it throws when the level has no grid.
        /// </summary>
        private MapItemDictionary GetMapItemDictionaryInCell(IndexCell cell)
        {
            MapItemIndexGrid indexGrid = this.MapItemIndexGrids[cell.Level];
            GridCell gridCell = new GridCell(cell.Column, cell.Row);
            if (indexGrid.ContainsKey(gridCell))
            {
                return indexGrid[gridCell];
            }

            return null;
        }

        // Removes cameras from all levels of the Index Grid
        private bool RemoveCellFromEntireIndex(GridCell cellOnMaxLevel)
        {

            // First remove fully covered cell from bottom level index
            MapItemIndexGrid gridLevel = this.MapItemIndexGrids[MaxLevel];
            // Returns false and changes nothing when the MaxLevel cell is absent.
            if (gridLevel.TryGetValue(cellOnMaxLevel, out MapItemDictionary cameraDictionary))
            {
                gridLevel.Remove(cellOnMaxLevel);

                // Values is a snapshot taken before the cell's dictionary is discarded, and the
                // same list is used for every coarser level.
                IEnumerable<IPointMapItem> cameras = cameraDictionary.Values;

                // Remove the individual cameras from all upper level indexes
                for (int level = MaxLevel - 1; level >= MinLevel; level--)
                {
                    // Levels run from MaxLevel - 1 down to MinLevel inclusive, so every level but
                    // MaxLevel is searched.
                    gridLevel = this.MapItemIndexGrids[level];
                    RemoveCamerasFrom(gridLevel, cameras, level);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// For each item, finds the first cell whose dictionary holds that item object, removes it
        /// by Id and drops the cell if it empties.
        /// </summary>
        private static void RemoveCamerasFrom(MapItemIndexGrid indexGrid, IEnumerable<IPointMapItem> releasedCams, int level)
        {
            foreach (IPointMapItem cam in releasedCams)
            {
                // The containing cell is found by scanning every cell's values with ContainsValue,
                // which uses the default equality of IPointMapItem, instead of computing the cell
                // from the position; cost grows with cells times items.
                KeyValuePair<GridCell, MapItemDictionary> cellDictionaryKvp = indexGrid.FirstOrDefault(i => i.Value.ContainsValue(cam));
                cellDictionaryKvp.Value.Remove(cam.Id);
                if (!cellDictionaryKvp.Value.Any())
                {
                    indexGrid.Remove(cellDictionaryKvp.Key);
                }
            }
        }

        /// <summary>
        /// Removes the cell from its level's grid if present; an absent cell is ignored.
        /// </summary>
        private void RemoveCellFromGrid(IndexCell cell)
        {
            MapItemIndexGrid indexGrid = this.MapItemIndexGrids[cell.Level];
            GridCell gridCell = new GridCell(cell.Column, cell.Row);
            if (indexGrid.ContainsKey(gridCell))
            {
                indexGrid.Remove(gridCell);
            }
        }

        /// <summary>
        /// Floors both extent corners to cells: with UpperLeftCellPoint (2.7, 5.1) and
        /// LowerRightCellPoint (4.2, 6.9), columns 2 to 4 and rows 5 to 6 give six cells.
        /// </summary>
        private List<GridCell> CreateGridCells(IndexGridExtent indexExtent)
        {
            int startColumn = (int)Math.Floor(indexExtent.UpperLeftCellPoint.X);
            int startRow = (int)Math.Floor(indexExtent.UpperLeftCellPoint.Y);
            int endColumn = (int)Math.Floor(indexExtent.LowerRightCellPoint.X);
            int endRow = (int)Math.Floor(indexExtent.LowerRightCellPoint.Y);
            List<GridCell> cellGrid = this.CreateGridCells(startColumn, endColumn, startRow, endRow);
            return cellGrid;
        }

        /// <summary>
        /// Lists cells row by row, with both bounds inclusive; an end below its start yields an
        /// empty list.
        /// </summary>
        private List<GridCell> CreateGridCells(int startColumn, int endColumn, int startRow, int endRow)
        {
            List<GridCell> cellGrid = new List<GridCell>();

            for (int row = startRow; row <= endRow; row++)
            {
                for (int column = startColumn; column <= endColumn; column++)
                {
                    GridCell cell = new GridCell(column, row);
                    cellGrid.Add(cell);
                }
            }

            return cellGrid;
        }

        /// <summary>
        /// One empty grid per level, with inclusive bounds: MinLevel 3 and MaxLevel 18 give 16
        /// grids.
        /// </summary>
        private SafeDictionary<int, MapItemIndexGrid> CreateEmptyIndexGrids()
        {
            SafeDictionary<int, MapItemIndexGrid> mapItemIndexGrids = new SafeDictionary<int, MapItemIndexGrid>();
            for (int level = MaxLevel; level >= MinLevel; level--)
            {
                MapItemIndexGrid gridLevel = new MapItemIndexGrid();
                mapItemIndexGrids.Add(level, gridLevel);
            }

            return mapItemIndexGrids;
        }

        /// <summary>
        /// Places the item in its cell at one level, creating the level's grid and the cell as
        /// needed, and returns that cell so callers can derive coarser cells from it.
        /// </summary>
        private IndexCell AddMapItemToIndexGrid(IPointMapItem item, int level)
        {
            MapItemIndexGrid indexGrid = this.GetOrAddIndexGrid(level);

            Point cameraPos = IndexUtil.LatLongToIndexGridPosition(item.Position.Longitude, item.Position.Latitude, level);

            // The (int) casts truncate the fractional grid position toward zero to give the cell.
            GridCell cell = new GridCell((int)cameraPos.X, (int)cameraPos.Y);
            if (!indexGrid.ContainsKey(cell))
            {
                indexGrid.Add(cell, new MapItemDictionary());
            }

            // An Id already in the cell is left as is, so repeated adds do not throw.
            if (!indexGrid[cell].ContainsKey(item.Id))
            {
                indexGrid[cell].Add(item.Id, item);
            }

            return new IndexCell(cell, level);
        }

        /// <summary>
        /// Returns the grid for a level, adding an empty one when the level has none yet.
        /// </summary>
        private MapItemIndexGrid GetOrAddIndexGrid(int level)
        {
            MapItemIndexGrid indexGridLevel;
            if (MapItemIndexGrids.ContainsKey(level))
            {
                indexGridLevel = MapItemIndexGrids[level];
            }
            else
            {
                indexGridLevel = new MapItemIndexGrid();
                this.MapItemIndexGrids.Add(level, indexGridLevel);
            }

            return indexGridLevel;
        }

        #endregion

        /// <summary>
        /// Close index and release all memory
        /// </summary>
        internal void Close()
        {
            // Clears the grid reference under the lock, so a locked operation already running
            // finishes before the grids are released.
            lock (_mapItemIndexGridsLock)
            {
                MapItemIndexGrids = null;
            }
        }

        /// <summary>
        /// Debug text: the header and HasIndex, each line prefixed with &gt;&gt;&gt; and prefix; it
        /// reads no grid data and takes no lock.
        /// </summary>
        internal string __Dump(string header, string prefix)
        {
            prefix = ">>>" + prefix;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(prefix + header + ": ");
            sb.AppendLine($"{prefix}HasIndex: {HasIndex} ");
            return sb.ToString();
        }

        public override string ToString()
        {
            // Count() enumerates GetAllItems, so this takes the lock and walks the MinLevel grid.
            return FormattableString.Invariant($"min:{MinLevel} max:{MaxLevel} Items:{GetAllItems().Count()}");
        }
    }

    #region SafeDictionary

    /// <summary>
    /// Dictionary wrapper that guards each single operation with a ReaderWriterLock, shared for
    /// readers and exclusive for writers, waiting without timeout (-1). Keys, Values and
    /// enumeration return copies, so callers may change the dictionary while iterating them; a
    /// sequence of calls is not atomic as a whole.
    /// </summary>
    public class SafeDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _dictionary;
        private readonly System.Threading.ReaderWriterLock _lock = new System.Threading.ReaderWriterLock();

        public SafeDictionary()
        {
            _dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Shallow copy: a new inner dictionary with the same keys and value references, which is
        /// what MapItemDictionary copies rely on.
        /// </summary>
        public SafeDictionary(SafeDictionary<TKey, TValue> dictionary)
        {
            _dictionary = new Dictionary<TKey, TValue>(dictionary.Dictionary);
        }

        public SafeDictionary(IDictionary<TKey, TValue> dictionary)
        {
            _dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        /// <summary>
        /// Exposes the inner dictionary only to the copy constructor.
        /// </summary>
        private Dictionary<TKey, TValue> Dictionary
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _dictionary;
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Copies the keys into a list under the read lock; Values does the same for values.
        /// </summary>
        public IEnumerable<TKey> Keys
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _dictionary.Keys.ToList();
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        public IEnumerable<TValue> Values
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _dictionary.Values.ToList();
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        #endregion

        #region IDictionary<TKey,TValue> Members

        public bool TryGetValue(TKey key, out TValue value)
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                return _dictionary.TryGetValue(key, out value);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Throws ArgumentException when the key already exists, as Dictionary.Add does.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                _dictionary.Add(key, value);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// The check and the insert happen under one writer lock, so no other thread can add the
        /// same key in between; returns false instead of throwing on a duplicate.
        /// </summary>
        public bool TryAdd(TKey key, TValue value)
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                if (_dictionary.ContainsKey(key))
                {
                    return false;
                }
                _dictionary.Add(key, value);
                return true;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public bool Remove(TKey key)
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                return _dictionary.Remove(key);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Reads the value and removes it under one writer lock; value is default when the key is
        /// absent.
        /// </summary>
        public bool TryRemove(TKey key, out TValue value)
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                if (_dictionary.TryGetValue(key, out value))
                {
                    return _dictionary.Remove(key);
                }

                return false;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public void Clear()
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                _dictionary.Clear();
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public bool ContainsKey(TKey key)
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                return _dictionary.ContainsKey(key);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Linear scan over all values.
        /// </summary>
        public bool ContainsValue(TValue value)
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                return _dictionary.ContainsValue(value);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Enumerates a list copy of the pairs taken under the read lock, so modifying the
        /// dictionary during a foreach does not invalidate the enumerator.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                return _dictionary.ToList().GetEnumerator();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion


        public int Count
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _dictionary.Count;
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an absent key; the setter adds or replaces
        /// under the writer lock.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _dictionary[key];
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }

            }
            set
            {
                _lock.AcquireWriterLock(-1);
                try
                {
                    _dictionary[key] = value;
                }
                finally
                {
                    _lock.ReleaseWriterLock();
                }
            }
        }
    }

    #endregion
}
