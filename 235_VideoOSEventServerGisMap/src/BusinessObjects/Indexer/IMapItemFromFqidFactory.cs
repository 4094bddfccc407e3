/*
 * Builds an IMapItem from a platform FQID.
 */
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    public interface IMapItemFromFqidFactory
    {
        IMapItem Create(FQID id);
    }
}
