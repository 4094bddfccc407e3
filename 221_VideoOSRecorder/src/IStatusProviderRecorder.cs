using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Recorder.WebService;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Contract for status sessions. A session is created by StartStatusSession, receives
    /// subscriptions through the Subscribe methods, is polled with GetStatus and must be ended with
    /// StopStatusSession, which also drops its subscriptions.
    /// </summary>
    interface IStatusProviderRecorder
    {
        /// <summary>
        /// Start a status session for status consumer
        /// The caller must stop the session after use
        /// </summary>
        /// <param name="statusConsumer"></param>
        /// <returns></returns>
        Guid StartStatusSession(IStatusConsumer statusConsumer);

        /// <summary>
        /// Stop the status session (and all subscriptions on it)
        /// </summary>
        /// <param name="statusSessionId"></param>
        void StopStatusSession(Guid statusSessionId);

        /// <summary>
        /// Get at list with status messages
        /// </summary>
        /// <param name="statusSessionId"></param>
        /// <param name="timeoutMs"></param>
        /// <returns></returns>
        Status GetStatus(Guid statusSessionId, int timeoutMs);

        /// <summary>
        /// Get the current device status for a number of device ids
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        Status GetCurrentDeviceStatus(Guid[] deviceIds);

        /// <summary>
        /// Get the current hardware status for a number of ids
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        Status GetCurrentHardwareStatus(Guid[] deviceIds);

        /// <summary>
        /// Adds event subscriptions to an existing session identified by the id from
        /// StartStatusSession.
        /// </summary>
        void SubscribeEventStatus(Guid statusSessionId, Guid[] eventIds);

        /// <summary>
        /// Device and hardware subscriptions are kept separately; pass device ids to the first and
        /// hardware ids to the second.
        /// </summary>
        void SubscribeDeviceStatus(Guid statusSessionId, Guid[] deviceIds);
        void SubscribeHardwareStatus(Guid statusSessionId, Guid[] hardwareIds);
        /// <summary>
        /// Turns configuration status on or off for the session according to the flag.
        /// </summary>
        void SubscribeConfigurationStatus(Guid statusSessionId, bool subscribe);
    }
}
