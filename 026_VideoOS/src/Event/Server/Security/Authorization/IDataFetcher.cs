/*
 * Returns one item's permission check result as an AuthorizationType paired with a DateTime.
 */
using System;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Security.Authorization
{
    internal interface IDataFetcher
    {
        Tuple<AuthorizationType, DateTime> FetchPermissionCheckResult(string itemId, Guid itemType);
    }
}
