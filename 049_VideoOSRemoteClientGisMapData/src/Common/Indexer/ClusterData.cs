/*
 * Holds one clustering result: grid cells mapped to the cluster of items in each, the items kept
 * out of clustering, and a flag set when the result belongs to a building. MergeWith folds another
 * result's clusters into this one cell by cell and returns this object.
 */
namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.RemoteClient.GisMapData.Interfaces;

    public class ClusterData
    {
        public Dictionary<GridCell, MapItemCluster> MapItemClusters { get; } = new Dictionary<GridCell, MapItemCluster>();

        public List<IPointMapItem> ExcludedItems { get; } = new List<IPointMapItem>();

        public ClusterData(Dictionary<GridCell, MapItemCluster> clusters)
        {
            // Stores the caller's dictionary itself, not a copy, in place of the empty one from
            // the initializer.
            this.MapItemClusters = clusters;
        }

        public bool IsInBuilding { get; internal set; }

        public ClusterData MergeWith(ClusterData dataToMerge)
        {
            foreach (var newCluster in dataToMerge.MapItemClusters)
            {
                var mapitems = new List<IPointMapItem>(newCluster.Value.MapItems);
                if (this.MapItemClusters.ContainsKey(newCluster.Key))
                {
                    // Union drops duplicates and keeps the incoming items first: incoming B,C with
                    // existing A,B gives B,C,A.
                    mapitems = mapitems.Union(this.MapItemClusters[newCluster.Key].MapItems).ToList();
                }

                this.MapItemClusters[newCluster.Key] = new MapItemCluster(newCluster.Value.Cell, newCluster.Value.Position, newCluster.Value.IndexGridPosition, mapitems);
            }

            return this;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"clusters:{this.MapItemClusters.Count} Excluded:{this.ExcludedItems.Count} {nameof(this.IsInBuilding)}:{this.IsInBuilding}");
        }
    }
}
