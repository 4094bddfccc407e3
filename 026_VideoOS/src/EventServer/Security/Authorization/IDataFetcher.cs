/*
 * Returns an item's authorization result paired with a DateTime, keyed by id and type.
 */
using System;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    interface IDataFetcher
    {
        Tuple<AuthorizationType, DateTime> FetchPermissionCheckResult(string itemId, Guid itemType);
    }
}
