/*
 * Service that returns the GisMapBaseItem status record for an item Guid.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Services.Status.Data;

namespace VideoOS.EventServer.GisMap.Services.Status
{
    public interface IGisMapItemStatus : IService
    {
        GisMapBaseItem GetItemById(Guid id);
    }
}
