/*
 * Asynchronously filters map items of one kind for the given users, consulting a set of permitted
 * item ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public interface IClusteredItemsUserIdFilter
    {
        Task<IList<IMapItem>> FilterAsync(UserId[] userIds, IEnumerable<IMapItem> items, Guid itemsKind, ISet<Guid> okItemIds);
    }
}
