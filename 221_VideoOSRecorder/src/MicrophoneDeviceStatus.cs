/*
 * Sealed subclass of MediaStreamDeviceStatusBase that adds no fields or logic, so its type alone
 * tells it apart.
 */
using System;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Microphone device state information
    /// </summary>
    internal sealed class MicrophoneDeviceStatus : MediaStreamDeviceStatusBase
    {
        /// <summary>
        /// Forwards all three arguments unchanged to the base constructor.
        /// </summary>
        public MicrophoneDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
        }
    }
}
