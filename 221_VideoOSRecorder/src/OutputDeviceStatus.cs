/*
 * Sealed subclass of IODeviceStatusBase with no state or behavior of its own, so its type alone
 * tells it apart.
 */
using System;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Output device state information
    /// </summary>
    internal sealed class OutputDeviceStatus : IODeviceStatusBase
    {
        /// <summary>
        /// Passes the state, identifier and change flag straight to the base.
        /// </summary>
        public OutputDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {
        }
    }
}
