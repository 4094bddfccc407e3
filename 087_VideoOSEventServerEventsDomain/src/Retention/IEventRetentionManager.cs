/*
 * Starts retention handling and computes an event's expiration date from its header. It also
 * decides whether to store an event, assigns days to keep to retention groups, and refreshes
 * expirations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Retention
{
    public interface IEventRetentionManager : IDisposable
    {
        void Start();
        DateTime GetExpirationDate(EventHeader baseEventEventHeader);
        bool ShouldStoreEvent(EventHeader eventHeader);
        Task SetRetentionGroupsAsync(IEnumerable<Guid> eventRetentionGroups, int daysToKeepEvents);
        Task UpdateExpirationAsync();
    }
}
