/*
 * Declares a disposable sender that feeds an async receiver and exposes an awaitable IsIdle task.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventSender : IDisposable
    {
        Task IsIdle();
        void SetEventReceiver(IAsyncEventReceiver eventReceiver);
    }
}
