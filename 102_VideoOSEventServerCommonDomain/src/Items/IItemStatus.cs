/*
 * Looks up a BaseItem by Guid or string id; the lookup object is disposable.
 */
using System;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public interface IItemStatus :IDisposable
    {
        BaseItem GetItem(Guid itemId);
        BaseItem GetItem(string itemId);
    }
}
