/*
 * Splits the items of one grid cell into free items and per-building groups, using the building
 * indexer plus the active buildings and selected levels given at construction. An item in an
 * active building counts only if it is on that building's stump level, on its selected level, or
 * the building has no selected level; otherwise it is dropped from the output. It then returns one
 * cluster for the free items plus one per building, or one cluster per item when
 * individualItemsOnly is set.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using VideoOS.EventServer.GisMap.Extensions;
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{ 
	public class BuildingsAwareClusterStrategy : BaseClusterStrategy
    {
		/// <summary>
		/// Outcome of classifying one item, with the building id returned separately through an out
		/// parameter.
		/// </summary>
		private enum ItemResult
		{
			NotInBuilding,
			NotInActiveFloor,
			ActiveInBuilding
		}

		private IBuildingItemsIndexer _buildingIndexer;
		private ISet<Guid> _activeBuildings;
		/// <summary>
		/// Maps a building id to its selected level id. A missing entry or default Guid means no
		/// level is selected, so items on any level count.
		/// </summary>
		private IDictionary<Guid, Guid> _selectedLevels;

		public BuildingsAwareClusterStrategy(
			IBuildingItemsIndexer buildingIndexer,
			ISet<Guid> activeBuildings,
			IDictionary<Guid, Guid> selectedLevels)
		{
			_buildingIndexer = buildingIndexer;
			_activeBuildings = activeBuildings;
			_selectedLevels = selectedLevels;
		}

		public override IEnumerable<MapItemCluster> BuildClusters(
            Guid areaId, 
            IndexCell indexCell, 
            IEnumerable<IMapItem> items,
			bool individualItemsOnly)
		{
            areaId.ValidateNotNull(nameof(areaId));
            items.ValidateNotNull(nameof(items));

            var freeClusterItems = new List<IMapItem>();
            var buildingClusterItems = new Dictionary<Guid, List<IMapItem>>();

            foreach (var item in items)
            {
                // Items that resolve to NotInActiveFloor fall through both branches and are left
                // out of every cluster.
                var itemResult = GetActiveBuildingForItem(item, out var itemBuildingId);
                if (itemResult == ItemResult.ActiveInBuilding)
                {
                    var clusteredItems = buildingClusterItems.GetOrCreate(itemBuildingId, () => new List<IMapItem>());
                    clusteredItems.Add(item);
                }
                else if (itemResult == ItemResult.NotInBuilding)
                {
                    freeClusterItems.Add(item);
                }
            }

			if (!individualItemsOnly)
				return BuildFullClusters(freeClusterItems, buildingClusterItems, areaId, indexCell);
			return BuildIndividualClusters(freeClusterItems, buildingClusterItems, indexCell);
		}

        private List<MapItemCluster> BuildFullClusters(
            List<IMapItem> freeClusterItems, 
            Dictionary<Guid, List<IMapItem>> buildingClusterItems, 
            Guid areaId, 
            IndexCell indexCell)
        {
            // One slot per building plus one for the shared free cluster.
            var result = new List<MapItemCluster>(buildingClusterItems.Count + 1);

            if (freeClusterItems.Count > 0)
            {
                // The free cluster reuses areaId as its id and carries no building.
                result.Add(CreateCluster(areaId, Guid.Empty, indexCell, freeClusterItems));
            }

            // Each building list has at least one item, because a list is created only when its
            // first item is added.
            result.AddRange(buildingClusterItems.Select(pair => CreateCluster(
                GetBuildingClusterId(pair.Key, pair.Value), 
                pair.Key, 
                indexCell, 
                pair.Value)));
            return result;
        }

		private static List<MapItemCluster> BuildIndividualClusters(
			List<IMapItem> freeClusterItems,
			Dictionary<Guid, List<IMapItem>> buildingClusterItems,
			IndexCell indexCell)
		{
			// Capacity is a guess of five items per building plus one per free item, and the list
			// grows if that is exceeded.
			var result = new List<MapItemCluster>(buildingClusterItems.Count * 5 + freeClusterItems.Count);

			// Single-item clusters take the item's own id as the cluster id.
			result.AddRange(freeClusterItems.Select(item => CreateCluster(item.Id, Guid.Empty, indexCell, new[] { item })));

			foreach (var buildingItems in buildingClusterItems)
			{
				result.AddRange(buildingItems.Value.Select(item => CreateCluster(item.Id, buildingItems.Key, indexCell, new[] { item })));
			}
			return result;
		}

		private Guid GetBuildingClusterId(Guid building, IList<IMapItem> items)
		{
			// Using the smallest item id keeps the cluster id the same whatever order the items
			// arrive in, as long as that item stays in the group.
			return _buildingIndexer.GetBuildingItemConnectionId(building, items.Min(s => s.Id));
		}

		private ItemResult GetActiveBuildingForItem(IMapItem item, out Guid id)
		{
            // With no active buildings every item is free, and the indexer is not queried.
            if (_activeBuildings.Count == 0)
            {
                id = default;
				return ItemResult.NotInBuilding;
            }

			// This query is deferred and is re-evaluated by both Any and FirstOrDefault below.
			IEnumerable<Guid> itemBuildings = _buildingIndexer.GetItemBuildings(item.Id).Keys.Where(_activeBuildings.Contains);
			if (!itemBuildings.Any())
			{
                id = default; 
				return ItemResult.NotInBuilding;
			}
			// Picks the first active building where the item sits on the stump level, or where no
			// level is selected, or where the item is on the selected level. For example, if
			// buildings A and B are active, the item is on level 2 of both, and A has level 1
			// selected while B has none, then B is returned.
			id = itemBuildings.FirstOrDefault(buildingId =>
            {
                if (_buildingIndexer.IsOnStumpLevel(item.Id, buildingId))
				{
					return true;
				}

                Guid selectedLevelId = _selectedLevels.Get(buildingId);
				
				if (selectedLevelId == default || _buildingIndexer.IsOnLevel(item.Id, buildingId, selectedLevelId))
				{
					return true;
				}
				return false;
			});

			// FirstOrDefault yields default when no building matched, so default means the item
			// belongs only to levels that are hidden.
			if (id != default)
				return ItemResult.ActiveInBuilding;
			else
				return ItemResult.NotInActiveFloor;
		}
	}
}
