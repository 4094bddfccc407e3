/*
 * Tracks which map items lie inside each building's outline and keeps two maps in step: one from
 * building id to its BuildingIndex, and one from item id to the buildings that hold the item.
 * Membership is found by converting a building's SqlGeography outline to a Polygon and asking the
 * main map indexer which items fall inside it. The constructor subscribes to the main indexer's
 * insert and exclude events, so items added or dropped there are later placed into or taken out of
 * the known buildings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Services.Clustering;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings
{
    /// <summary>
    /// Indexer of an item related buildings.
    /// </summary>
    public class BuildingItemsIndexer : IBuildingItemsIndexer
    {
        /// <summary>
        /// Maps a building id to its index, and a building id is stored only once.
        /// </summary>
        private readonly Dictionary<Guid, BuildingIndex> _buildingIndexes
            = new Dictionary<Guid, BuildingIndex>();

        /// <summary>
        /// Reverse map from item id to the indexes of the buildings that contain it, keyed by
        /// building id. It must change wherever an item joins or leaves a building index.
        /// </summary>
        private readonly Dictionary<Guid, IDictionary<Guid, BuildingIndex>> _itemBuildings
            = new Dictionary<Guid, IDictionary<Guid, BuildingIndex>>();

        private IMapItemIndexer _mainIndexer;
        private ISqlGeographyToPolygonConverter _geographyConverter;

        /// <summary>
        /// Creates an instance of <see cref="BuildingItemsIndexer"/>
        /// by using the given indexer of map items.
        /// </summary>
        public BuildingItemsIndexer(IMapItemIndexer mapIndexer, ISqlGeographyToPolygonConverter geographyConverter)
        {
            mapIndexer.ValidateNotNull(nameof(mapIndexer));
            geographyConverter.ValidateNotNull(nameof(geographyConverter));

            _mainIndexer = mapIndexer;
            _geographyConverter = geographyConverter;

            // Clear empties both maps but leaves these handlers attached.
            mapIndexer.OnItemsInserted += HandleItemsInserted;
            mapIndexer.OnItemsExcluded += HandleItemsExcluded;
        }

        /// <summary>
        /// Inits the indexer with complete dataset.
        /// </summary>
        public void Init(IEnumerable<BuildingInfo> buildings)
        {
            buildings.ValidateNotNull(nameof(buildings));

            AddBuildings(buildings);
        }

        /// <summary>
        /// Clears the indexer.
        /// </summary>
        public void Clear()
        {
            _buildingIndexes.Clear();
            _itemBuildings.Clear();
        }

        /// <summary>
        /// Returns a new dictionary from building id to building, which is empty when the item is
        /// in no building, so callers never receive the internal map.
        /// </summary>
        public IDictionary<Guid, IBuilding> GetItemBuildings(Guid itemId)
        {
            if (_itemBuildings.TryGetValue(itemId, out var buildingsIndex))
                return buildingsIndex.ToDictionary(s => s.Key, s => s.Value.Building);

            return new Dictionary<Guid, IBuilding>();
        }

        /// <inheritdoc />
        public Guid GetBuildingItemConnectionId(Guid buildingId, Guid itemId)
        {
            // Guid.Empty covers both an unknown building and an item that has no connection to it.
            if (_buildingIndexes.Get(buildingId) is { } index)
                return index.ItemConnectionIds.Get(itemId, Guid.Empty);

            return Guid.Empty;
        }

        /// <summary>
        /// True only when the item is in the building and has no level entries, whether its level
        /// map is absent or empty.
        /// </summary>
        public bool IsOnStumpLevel(Guid itemId, Guid buildingId)
        {
            if (_buildingIndexes.Get(buildingId) is not { } index)
                return false;

            if (index.Items.ContainsKey(itemId))
                return (index.ItemLevels.Get(itemId)?.Count ?? 0) == 0;
            
            return false;
        }

        public bool IsOnLevel(Guid itemId, Guid buildingId, Guid levelId)
        {
            if (_buildingIndexes.Get(buildingId) is not { } index)
                return false;

            // The item must belong to the building and have a level map before the level id is
            // looked up.
            if (!index.Items.ContainsKey(itemId) || !index.ItemLevels.TryGetValue(itemId, out var levelDict))
                return false;

            return levelDict.ContainsKey(levelId);
        }

        /// <inheritdoc />
        public void AddBuilding(IBuilding building)
        {
            building.ValidateNotNull(nameof(building));
            // A repeat add of a known building id is skipped, and a building added here starts
            // with no levels.
            if (_buildingIndexes.ContainsKey(building.Id))
                return;

            AddBuilding(building, Enumerable.Empty<ILevel>());
        }

        /// <inheritdoc />
        public void AddBuildingLevel(ILevel level, Guid buildingId)
        {
            level.ValidateNotNull("Level");

            if (_buildingIndexes.Get(buildingId) is not { } index)
                return;

            index.AddLevel(level);
        }

        /// <inheritdoc />
        public void RemoveBuildingLevel(Guid levelId, Guid buildingId)
        {
            if (_buildingIndexes.Get(buildingId) is not { } index) 
                return;
            
            index.RemoveLevel(levelId);
        }
        
        /// <inheritdoc />
        public void UpdateBuildingLevel(ILevel level, Guid buildingId)
        {
            level.ValidateNotNull("Level");
            
            if (_buildingIndexes.Get(buildingId) is not { } index) 
                return;
            
            index.UpdateLevel(level);
        }
        
        /// <inheritdoc />
        public void ChangeBuildingGeography(Guid buildingId, Microsoft.SqlServer.Types.SqlGeography newGeography)
        {
            if (_buildingIndexes.Get(buildingId) is not { } index)
                return;

            var outlineNew = _geographyConverter.Convert(newGeography);

            var newItemsWithinOutline = _mainIndexer.GetItemsWithin(outlineNew);

            // Compares the old membership with the new one. toRemove starts as a copy of the
            // current items; an item inside the new outline that is not in it is added, one that
            // is already present is struck off, and whatever is left has fallen outside. Example:
            // current {A, B} and a new outline covering {B, C} give C added, B kept and A removed.
            var toRemove = new Dictionary<Guid, IMapItem>(index.Items);
            foreach (var mapItem in newItemsWithinOutline)
            {
                if (!toRemove.ContainsKey(mapItem.Id))
                    AddItem(index, mapItem);
                else
                    toRemove.Remove(mapItem.Id);
            }

            foreach (var mapItem in toRemove.Values)
            {
                // This drops only this building from the item's reverse entry; the entry itself
                // goes once no building is left.
                if (_itemBuildings.TryGetValue(mapItem.Id, out var itemIndex))
                {
                    itemIndex.Remove(buildingId);
                    if (itemIndex.Count == 0)
                        _itemBuildings.Remove(mapItem.Id);
                }

                // The item leaves the building index only after its reverse entry has been
                // updated.
                index.RemoveItem(mapItem);
            }
        }
        
        public void RemoveBuilding(Guid buildingId)
        {
            if (_buildingIndexes.Get(buildingId) is not { } index)
                return;

            // Every item of the building must already have a reverse entry, because the dictionary
            // indexer throws on a missing key. Reverse entries that become empty stay in place.
            foreach (var itemIndex in 
                     index.Items.Keys.Select(s => _itemBuildings[s]))
            {
                itemIndex.Remove(buildingId);
            }

            _buildingIndexes.Remove(buildingId);
        }

        private void AddBuildings(IEnumerable<BuildingInfo> buildings)
        {
            foreach (var buildingInfo in buildings)
                AddBuilding(buildingInfo.Building, buildingInfo.Levels);
        }

        /// <summary>
        /// Shared by Init and the public AddBuilding. The duplicate check here also keeps the first
        /// of two buildings with the same id that are passed to Init.
        /// </summary>
        private void AddBuilding(IBuilding building, IEnumerable<ILevel> levels)
        {
            if (_buildingIndexes.ContainsKey(building.Id))
                return;

            var outline = _geographyConverter.Convert(building.Outline);
            var itemsWithinOutline = _mainIndexer.GetItemsWithin(outline);
            var buildingIndex = new BuildingIndex(building, levels, itemsWithinOutline);

            AddToDictionaries(buildingIndex);
        }

        private void AddToDictionaries(BuildingIndex index)
        {
            // In the reverse map, an existing entry for this building is kept and not replaced.
            _buildingIndexes[index.Id] = index;
            foreach (var mapItem in index.Items.Values)
            {
                var dict = _itemBuildings.GetOrCreate(mapItem.Id, () => new Dictionary<Guid, BuildingIndex>());
                if (!dict.ContainsKey(index.Id))
                    dict[index.Id] = index;
            }
        }

        private void HandleItemsExcluded(object sender, ItemsEventArgs e)
        {
            foreach (var item in e.Items)
                ExcludeItem(item);
        }

        private void ExcludeItem(IMapItem item)
        {
            if (_itemBuildings.Get(item.Id, null) is not { } buildings)
                return;

            // The whole reverse entry is dropped first, and then the item is removed from every
            // building that held it.
            _itemBuildings.Remove(item.Id);

            foreach (var buildingIndex in buildings.Values)
                buildingIndex.RemoveItem(item);
        }

        private void HandleItemsInserted(object sender, ItemsEventArgs e)
        {
            foreach (var item in e.Items)
                InsertItem(item);
        }

        private void InsertItem(IMapItem item)
        {
            // An item that is already in the reverse map is skipped, so a repeated insert event
            // does not test it again.
            if (_itemBuildings.ContainsKey(item.Id))
                return;

            foreach (var buildingIndex in _buildingIndexes.Values)
            {
                // Each building's outline is converted again for every inserted item, so one
                // insert costs one conversion and one outline test per building.
                var outline = _geographyConverter.Convert(buildingIndex.Building.Outline);
                if (_mainIndexer.IsWithinOutline(item, outline))
                    AddItem(buildingIndex, item);
            }
        }

        private void AddItem(BuildingIndex buildingIndex, IMapItem item)
        {
            buildingIndex.AddItem(item);
            // Assigning by building id replaces any earlier entry, so the item keeps one reverse
            // entry per building.
            _itemBuildings.GetOrCreate(item.Id, () => new Dictionary<Guid, BuildingIndex>())[buildingIndex.Id]
                = buildingIndex;
        }
    }
}
