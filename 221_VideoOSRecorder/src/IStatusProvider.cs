/*
 * Declares status sessions. StartStatusSession registers a consumer and returns a Guid.
 * StopStatusSession, GetStatus and every subscribe call take that kind of session id. GetStatus
 * takes a millisecond timeout, while the current device and hardware status calls need no session.
 */
using System;
using System.Runtime.ExceptionServices;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    interface IStatusProvider
    {
        Guid StartStatusSession(IStatusConsumer statusConsumer);
        void StopStatusSession(Guid statusSessionId);
        Status GetStatus(Guid statusSessionId, int timeoutMs);
        Status GetCurrentDeviceStatus(Guid[] deviceIds);
        Status GetCurrentHardwareStatus(Guid[] deviceIds);
        void SubscribeEventStatus(Guid statusSessionId, Guid[] eventIds);
        void SubscribeDeviceStatus(Guid statusSessionId, Guid[] deviceIds);
        void SubscribeHardwareStatus(Guid statusSessionId, Guid[] hardwareIds);
        void SubscribeConfigurationStatus(Guid statusSessionId, bool subscribe);
        event EventHandler<EventSubscriptionChangedEventArgs> EventSubscriptionChanged;
    }
}
