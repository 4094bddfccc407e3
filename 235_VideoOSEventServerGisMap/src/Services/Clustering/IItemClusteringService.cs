/*
 * Synchronous in-memory clustering over Platform Items. It is filled through Init or Add, emptied
 * by Clear, and kept current through Move, Delete and Add keyed by item or FQID.
 */
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public interface IItemClusteringService
    {
        IMapItemIndexer MainIndexer { get; }

        void Init(IEnumerable<Item> items);
        void Clear();

        IList<IMapItemCluster> GetClusters(GetDrarivelItemsByKindAndAreaParams input);
        /// <summary>
        /// Same query as above, but with a caller-chosen clustering strategy.
        /// </summary>
        IList<IMapItemCluster> GetClusters(GetDrarivelItemsByKindAndAreaParams input, IClusteringStrategy clusteringStrategy);

        void Move(IMapItem item, double longitude, double latitude);
        void Delete(FQID itemFqid);
        void Add(IMapItem newItem);
        bool HasItem(FQID itemFqid);
        IMapItem GetItem(FQID itemFqid);
    }
}
