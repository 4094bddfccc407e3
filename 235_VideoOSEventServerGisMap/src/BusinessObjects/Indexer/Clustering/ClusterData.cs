/*
 * Holds the list of clusters produced for a request.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{   
    [DebuggerDisplay("clusters: {MapItemClusters.Count}")]
    public class ClusterData
    {
        public ClusterData(IList<IMapItemCluster> clusters)
        {
            MapItemClusters = clusters;
        }

        public IList<IMapItemCluster> MapItemClusters { get; }
    }
}
