/*
 * Represents one cluster of map items in a grid cell, with an optional building id. Its position
 * is the location of the item with the smallest Guid, so the position does not depend on item
 * order. CreateDrarivelItemData turns a cluster into the data contract, where a single-item
 * cluster shows up as that item and a larger cluster shows up as a count.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using System;


namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{
    public class MapItemCluster : IMapItemCluster
    {
        public Guid BuildingId { get; set; } = Guid.Empty;

        public ICollection<IMapItem> MapItems { get; private set; } = new Collection<IMapItem>();

        public MapItemCluster(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public IndexCell Cell { get; set; }

        public MapPoint Position { get; private set; }

        public void SetMapItems(ICollection<IMapItem> items)
        {
            items.ValidateNotNull(nameof(items));
            // The collection is stored by reference, and later changes to it show through
            // MapItems.
            MapItems = items;
            // An empty collection leaves Position unchanged.
            if (items.Count > 0)
            {
                this.SetPosition(items);
            }
        }

        private void SetPosition(ICollection<IMapItem> items)
        {
            var itemWithMinId = GetItemWithMinId(items);
            // The altitude is always 0.
            Position = new MapPoint(itemWithMinId.Longitude, itemWithMinId.Latitude, 0);
        }

        private static IMapItem GetItemWithMinId(ICollection<IMapItem> items)
        {
            // The flag makes the first item the starting candidate, so Guid.Empty is never
            // compared as a real key.
            var firstRun = true;
            var smallestKey = Guid.Empty;
            IMapItem itemForSmallestKey = null;
            foreach (var item in items)
            {
                if (firstRun)
                {
                    firstRun = false;
                }
                else
                {
                    // Uses Guid.CompareTo ordering, and on ties the earlier item is kept.
                    if (item.Id.CompareTo(smallestKey) >= 0)
                        continue;
                }
                smallestKey = item.Id;
                itemForSmallestKey = item;
            }

            // Returns null for an empty collection, which is why SetPosition is only reached when
            // Count is above zero.
            return itemForSmallestKey;
        }

        public static DrarivelItemData CreateDrarivelItemData(IMapItemCluster s, Guid kind)
        {
            // A single-item cluster takes the item's id and name and the cluster's building id.
            // Larger clusters get the cluster id, an empty name and Guid.Empty.
            var story = new DrarivelItemData
            {
                Id = s.MapItems.Count == 1 ? s.MapItems.First().Id : s.Id,
                LayerId = kind,
                Position = s.Position,
                ClusterCount = s.MapItems.Count,
                Name = s.MapItems.Count == 1 ? s.MapItems.First().Name : "",
				BuildingId = s.MapItems.Count == 1 ? s.BuildingId : Guid.Empty
			};
            return story;
        }
    }
}
