/*
 * Exposes the shared building-aware indexer and the icon id for clusters.
 */
namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public interface IIndexerHost
    {
        IBuildingsAwareIndexer Indexer { get; }
        System.Guid ClusterIconId { get; }
    }
}
