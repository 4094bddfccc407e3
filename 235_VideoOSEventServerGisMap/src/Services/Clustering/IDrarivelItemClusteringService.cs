/*
 * Asynchronous clustering of Drarivel items per user, with a readiness flag callers can check
 * first.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public interface IDrarivelItemClusteringService
    {
        /// <summary>
        /// True while the service cannot yet serve clusters.
        /// </summary>
        bool IsNotReady { get; }
        Task<IList<IMapItemCluster>> GetClusters(UserId[] userIds, GetDrarivelItemsByKindAndAreaParams parameters);
    }
}
