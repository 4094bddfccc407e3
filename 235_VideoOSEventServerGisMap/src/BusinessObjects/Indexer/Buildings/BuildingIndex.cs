/*
 * Keeps lookup tables for one building: its levels and its map items by id, a random connection id
 * per item, and a reverse map from each item id to the levels that list it. The constructor fills
 * every table, and the add, remove and update methods keep the reverse map in step with Levels and
 * Items. An item is linked to a level only when both are present, so links form whichever of the
 * two arrives second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.Extensions;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings
{
	public class BuildingIndex
	{
		public IBuilding Building { get; }
		public IDictionary<Guid, ILevel> Levels { get; }
		public IDictionary<Guid, IMapItem> Items { get; }
		public IDictionary<Guid, Guid> ItemConnectionIds { get; }
		public IDictionary<Guid, IDictionary<Guid, ILevel>> ItemLevels { get; }

		public Guid Id => Building.Id;
		
		public BuildingIndex(IBuilding building, IEnumerable<ILevel> levels, IEnumerable<IMapItem> items)
		{
			Building = building;
			// ToDictionary throws on duplicate ids, so levels and items must have distinct ids.
			Levels = levels.ToDictionary(x => x.Id);
			Items = items.ToDictionary(x => x.Id);
			// RemoveItem does not delete these ids, and AddItem creates one only when it is
			// missing, so an item that is removed and re-added keeps its first connection id.
			ItemConnectionIds = items.ToDictionary(x => x.Id , x=> Guid.NewGuid());

			ItemLevels = new Dictionary<Guid, IDictionary<Guid, ILevel>>();
			// Levels with null MapItems are skipped, and only ids already in Items are linked.
			foreach (var level in levels.Where(l => l.MapItems != null))
			{
				foreach (var itemId in level.MapItems.Select(s => s.Id).Where(id => Items.ContainsKey(id)))
				{
					AddLevelForItem(itemId, level);
				}
			}
		}

		public void AddItem(IMapItem item)
		{
			item.ValidateNotNull(nameof(item));
			// Adding an item that is already indexed does nothing, even if the instance differs.
			if (Items.ContainsKey(item.Id))
				return;

			Items[item.Id] = item;
			if (!ItemConnectionIds.ContainsKey(item.Id)) ItemConnectionIds[item.Id] = Guid.NewGuid();
			// Scans every known level, so an item added after its level still gets its level
			// links.
			foreach (var level in Levels.Values.Where(l =>
				l.MapItems != null && l.MapItems.Select(s => s.Id).Contains(item.Id)))
			{
				AddLevelForItem(item.Id, level);
			}
		}

		public void RemoveItem(IMapItem item)
		{
			item.ValidateNotNull(nameof(item));
			Items.Remove(item.Id);
			// Drops the item's whole level set; the levels themselves still list the item.
			ItemLevels.Remove(item.Id);
		}

		public void AddLevel(ILevel level)
		{
			level.ValidateNotNull(nameof(level));
			if (Levels.ContainsKey(level.Id)) return;
			AddLevelInternal(level);
		}

		public void RemoveLevel(Guid levelId)
		{
			var level = Levels.Get(levelId);
			// A null lookup result means there is nothing to remove, so the call is ignored.
			if (level != null)
				RemoveLevelInternal(level);
		}

		public void UpdateLevel(ILevel level)
		{
			level.ValidateNotNull(nameof(level));
			var oldLevel = Levels.Get(level.Id);
			// An unknown level is ignored here rather than added.
			if (oldLevel == null) return;

			// Removing before adding unlinks items the new version no longer lists and links the
			// ones it now lists.
			RemoveLevelInternal(oldLevel);
			AddLevelInternal(level);
		}

		private void RemoveLevelInternal(ILevel level)
		{
			
			// Uses the MapItems of the stored level being removed, which is the old version during
			// an update.
			foreach(var itemId in 
				(level.MapItems ?? Enumerable.Empty<IBuildingMapItem>()).
				Select(s => s.Id).Where(id => Items.ContainsKey(id)))
			{
				var levels = ItemLevels.Get(itemId);
				// The item's level set may become empty, but it stays in ItemLevels.
				levels?.Remove(level.Id);
			}

			Levels.Remove(level.Id);
		}

		private void AddLevelInternal(ILevel level)
		{
			Levels[level.Id] = level;
			// The level is stored even when it has no items to link.
			if (level.MapItems == null || !level.MapItems.Any()) return;

			foreach (var itemId in level.MapItems.Select(s => s.Id).Where(id => Items.ContainsKey(id)))
			{ 
				AddLevelForItem(itemId, level);
			}
		}

		private void AddLevelForItem(Guid itemId, ILevel level)
		{
			// Creates the item's level set on first use, and a level already present is not added
			// twice.
			var levels = ItemLevels.GetOrCreate(itemId, () => new Dictionary<Guid, ILevel>());
			if (!levels.ContainsKey(level.Id))
				levels.Add(level.Id, level);
		}
	}
}
