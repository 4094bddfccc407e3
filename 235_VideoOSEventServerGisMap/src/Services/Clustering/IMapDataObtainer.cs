/*
 * Asynchronously collects GIS map kinds, enabled items of those kinds and a map's buildings, each
 * cancellable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public interface IMapDataObtainer
    {
        Task<ISet<Guid>> GetGisMapKindsAsync(CancellationToken token);
        Task<IList<Item>> GetEnabledItemsAsync(ISet<Guid> gisMapKinds, CancellationToken token);
        Task<IList<BuildingInfo>> GetBuildingsAsync(Guid mapId, CancellationToken token);
    }
}
