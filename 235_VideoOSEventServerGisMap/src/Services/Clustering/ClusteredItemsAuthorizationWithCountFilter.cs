/*
 * Walks map items in order and keeps those the given users may see, stopping once two are
 * accepted. The caller's set of approved ids acts as a cache: ids in it skip the authorization
 * call, and each newly approved id is added to it. Denied items are not cached, so they are
 * checked again on later calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.EventServer.GisMap.Services.Clustering {

    /// <summary>
    /// This kind of filter checks authorization by iterating items one by one.
    /// It allows caching authorization result
    /// and returns no more than two items
    /// </summary>
    public class ClusteredItemsAuthorizationWithCountFilter : IClusteredItemsUserIdFilter {
        private readonly Security.IAuthorization _authorization;

        public ClusteredItemsAuthorizationWithCountFilter(Security.IAuthorization authorization) {
            _authorization = authorization;
        }

        public async Task<System.Collections.Generic.IList<BusinessObjects.Indexer.IMapItem>> FilterAsync(Interface.Data.UserId[] userIds, System.Collections.Generic.IEnumerable<BusinessObjects.Indexer.IMapItem> items, Guid itemsKind, ISet<Guid> okItemIds) {
            var okItems = new System.Collections.Generic.List<BusinessObjects.Indexer.IMapItem>(2);

            foreach(var item in items) {
                var itemOk = okItemIds.Contains(item.Id);
                if (!itemOk) {
                    itemOk = await _authorization.CheckAuthorization(userIds, itemsKind, item.Id) == Security.Data.AuthorizationType.Ok;
                }
                if (itemOk) {
                    // The set is written to, so callers must pass a mutable set; adding an id
                    // already present changes nothing.
                    okItemIds.Add(item.Id);
                    okItems.Add(item);
                    // The loop breaks on the second match, so the result holds zero, one or two
                    // items. With three allowed items, the third is never checked.
                    if (okItems.Count > 1) {
                        break;
                    }
                }
            }

            return okItems;
        }
    }
}
