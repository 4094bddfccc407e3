/*
 * Declares a source that registers and unregisters synchronous receivers, each call answering with
 * a bool; the lockable variant also exposes a processing lock object.
 */
using System;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventPusher : IDisposable
    {
        bool SubscribeEventReceiver(IEventReceiver eventReceiver);
        bool UnsubscribeEventReceiver(IEventReceiver eventReceiver);
    }

    public interface ILockableEventPusher : IEventPusher
    {
        object PushProcessingLock
        {
            get;
        }
    }
}
