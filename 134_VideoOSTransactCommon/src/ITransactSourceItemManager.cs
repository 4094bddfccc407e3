/*
 * Queries over Transact sources: listing items, lookup by FQID or object id, and whether a name is
 * unique for a new or a renamed source.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Transact.Common.Configuration;

namespace VideoOS.Transact.Common
{
    public interface ITransactSourceItemManager
    {
        List<Item> GetItems();

        Item GetItem(FQID fqid);

        TransactSourceItem GetSourceItem(Guid objectId);

        bool IsNameUnique(string transactSourceName);

        bool IsNewNameUnique(string newTransactionSourceName, Guid sourceId);
    }
}
