/*
 * Groups the map items of one index cell into clusters for an area; a flag asks for individual
 * items only.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{
    public interface IClusteringStrategy
    {
        IEnumerable<MapItemCluster> BuildClusters(Guid areaId, IndexCell indexCell, IEnumerable<IMapItem> items, bool individualItemsOnly);
    }
}
