/*
 * Declares a disposable, bufferable cache of current event states that returns its states and
 * drops entries by id.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IStateCache : IEventBuffer, IDisposable
    {
        IEnumerable<Event> GetCurrentStates();
        void RemoveItemsFromCache(IEnumerable<Guid> ids);
    }
}
