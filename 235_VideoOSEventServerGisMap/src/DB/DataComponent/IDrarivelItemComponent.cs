/*
 * Disposable data access for Drarivel items. It queries Platform Items of a kind inside a
 * Rectangle area and reads per-kind visibility flags. It also fetches plugin data and item menu
 * actions as read-only collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    public interface IDrarivelItemComponent : IDisposable
    {
        Task<ReadOnlyCollection<Item>> QueryItemsByKindAndArea(Guid kindId, Rectangle area);
        /// <summary>
        /// Same area query as above, but cancellable through the token.
        /// </summary>
        Task<ReadOnlyCollection<Item>> QueryItemsByKindAndArea(Guid kindId, Rectangle area, CancellationToken token);
        /// <summary>
        /// Maps each requested kind id to a bool visibility flag.
        /// </summary>
        Task<Dictionary<Guid, bool>> QueryKindsVisibility(IEnumerable<Guid> kindIds);

        Task<ReadOnlyCollection<DrarivelPluginData>> GetQuadaRo();
        Task<ReadOnlyCollection<DrarivelPluginData>> GetQuadaRo(UserId[] userIds, string language, bool onlyGisMapEnabled);
        Task<ReadOnlyCollection<DrarivelItemMenuActionsData>> GetDrarivelItemMenuActions(UserId[] userIds, Guid kind, Guid itemId, string language);
    }
}
