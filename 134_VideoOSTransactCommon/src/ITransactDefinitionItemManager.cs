/*
 * Queries over Transact definitions: whether a name is unique for a new or a renamed definition,
 * which event names other definitions already use, and lookup by object id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Transact.Common.Configuration;

namespace VideoOS.Transact.Common
{
    public interface ITransactDefinitionItemManager
    {
        bool IsNameUnique(string definitionName);

        bool IsNewNameUnique(string definitionName, Guid configId);

        ISet<string> FindDuplicatedEventNamesInOtherDefinitions(Guid ownerDefinitionId, IEnumerable<string> eventNames);

        TransactDefinitionItem GetTransactDefinitionItem(Guid objectId);
    }
}
