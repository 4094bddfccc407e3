/*
 * Spatial index of map items. InitializeIndex fills it, and adding, removing or excluding items
 * changes it. It is queried for the items inside an outline polygon, or for clusters within a map
 * extent at a given scale. Excluded items can be inserted again later, and insertions and
 * exclusions are announced through events that carry ItemsEventArgs.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.GisMapSharedData.DataContracts;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    public interface IMapItemIndexer
    {
        IDictionary<Guid, IMapItem> AllItems { get; }

        event EventHandler<ItemsEventArgs> OnItemsInserted;
        event EventHandler<ItemsEventArgs> OnItemsExcluded;

        void InitializeIndex();
        void InitializeIndex(IEnumerable<IMapItem> items);

        void Clear();

        void AddItems(IEnumerable<IMapItem> newItems);
        void RemoveItems(IEnumerable<IMapItem> itemsToRemove);
        void ExcludeItems(IEnumerable<IMapItem> items);

        bool InsertExcludedItems();
        void InsertExcludedItems(IEnumerable<IMapItem> items);

        IList<IMapItem> GetItemsWithin(Polygon outlinePolygon);
        bool IsWithinOutline(IMapItem item, Polygon outlinePolygon);

        ClusterData GetClusters(MapRectangle extent, double mapScale, double minimumScaleToCluster, int zoomOffset);
        ClusterData GetClusters(MapRectangle extent, double mapScale, double minimumScaleToCluster, int zoomOffset, IClusteringStrategy clusteringStrategy);
    }
}
