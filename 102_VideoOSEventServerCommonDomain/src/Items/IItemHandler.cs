/*
 * Declares how items are kept per server: adding an item with its type and last-change time,
 * cleanup by server and timestamp, granting users rights, and removing everything for a server.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public interface IItemHandler
    {
      void AddItem(Guid ID, Guid serverID, string name, string displayName, Guid type, DateTime lastChanged);

      void ItemsCleanup(Guid serverID, DateTime timestamp);

      bool AddItemRights(Guid userId, Guid serverId, IEnumerable<Guid> itemIds);

      void RemoveAllItems(Guid serverId);
    }
}
