/*
 * Service contract for looking up an item's status data by its id.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Status.Data;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Status
{
    public interface IItemStatus : IService
    {
        BaseItem GetItemById(Guid id);
    }
}
