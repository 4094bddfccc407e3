/*
 * Two contracts for receiving batches of domain events: a synchronous Push and an awaitable
 * PushAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventReceiver
    {
        void Push(IEnumerable<Event> events);
    }

    public interface IAsyncEventReceiver
    {
        Task PushAsync(IEnumerable<Event> events);
    }
}
