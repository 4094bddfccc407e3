/*
 * Contract for a spatial index of point map items that returns clusters for a map extent and scale
 * and knows which building holds an item. Callers can exclude items from clustering and include
 * them again singly, all at once, or all except a given set. IndexChanged lets listeners react to
 * changes.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public interface IBuildingsAwareIndexer
    {
        event EventHandler IndexChanged;

        int MinLevel { get; }
        int MaxLevel { get; }

        /// <summary>
        /// Takes the visible extent and scale, the buildings inside that extent and those too small
        /// to render, and returns the clusters for that view.
        /// </summary>
        List<ClusterData> GetClusters(MapRectangle extent, double mapScale, List<IMapBuilding> buildingsInExtent, List<IMapBuilding> buildingsTooSmallToRender);
        void ExcludeFromClustering(IEnumerable<IPointMapItem> items);
        void IncludeExcludedItems(IEnumerable<IPointMapItem> items);
        void IncludeAllExcludedItems();
        void IncludeAllExcludedItemsExcept([NotNull] IEnumerable<IPointMapItem> itemsToKeepSelected);
        void AddItems(IEnumerable<IPointMapItem> items);
        void RemoveItems(IEnumerable<IPointMapItem> items);
        MapItemIndexer MainIndex { get; }

        void AddBuilding([NotNull]IMapBuilding building);
        bool RemoveBuilding([NotNull] IMapBuilding building);
        bool HasBuilding([NotNull] IMapBuilding building);
        IEnumerable<IPointMapItem> GetItemsIn([NotNull]IMapBuilding building);
        /// <summary>
        /// Returns the building that holds the item, or null when it lies in none.
        /// </summary>
        [CanBeNull]IMapBuilding IsInBuilding(IPointMapItem item);
        bool IsExcluded(IPointMapItem i);
    }
}
