/*
 * Ignores buildings and returns either one cluster holding all of the cell's items, with areaId as
 * the cluster id, or one cluster per item, with the item id as the cluster id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{    
    public class WholeCellClusterStrategy : BaseClusterStrategy
    {
        public override IEnumerable<MapItemCluster> BuildClusters(
            Guid areaId, 
            IndexCell indexCell, 
            IEnumerable<IMapItem> items,
			bool individualItemsOnly)
        {
            if (!individualItemsOnly)
			{
				// ToList makes a copy of the items once for the cluster.
				var result = new[] { CreateCluster(areaId, Guid.Empty, indexCell, items.ToList()) };
				return result;
			}
			// Deferred, so a new cluster is created each time the result is enumerated.
			return items.Select(item => CreateCluster(item.Id, Guid.Empty, indexCell, new[] { item }));
        }

    }
}
