/*
 * Gives cluster strategies a shared contract and a helper that builds a MapItemCluster for a cell
 * from an id, a building id and a list of items. The helper's items also set the cluster's
 * position.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{
	public abstract class BaseClusterStrategy : IClusteringStrategy
    {
        public abstract IEnumerable<MapItemCluster> BuildClusters(
            Guid areaId, 
            IndexCell indexCell, 
            IEnumerable<IMapItem> items, 
			bool individualItemsOnly);

        /// <summary>
        /// Guid.Empty is passed as buildingId for clusters that belong to no building.
        /// </summary>
        protected static MapItemCluster CreateCluster(Guid clusterId, Guid buildingId, IndexCell indexCell, ICollection<IMapItem> items)
        {
			var cluster = new MapItemCluster(clusterId)
			{
				Cell = indexCell,				
			};
            cluster.SetMapItems(items);
			cluster.BuildingId = buildingId;
			return cluster;
        }
    }
}
