/*
 * Sealed subclass of IODeviceStatusBase that adds no state or behavior of its own, so its type
 * alone tells it apart.
 */
using System;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Input device state information
    /// </summary>
    internal sealed class InputDeviceStatus : IODeviceStatusBase
    {
        /// <summary>
        /// Forwards all three arguments unchanged to the base constructor.
        /// </summary>
        public InputDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
        }
    }
}
