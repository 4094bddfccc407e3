/*
 * Sealed subclass of MediaStreamDeviceStatusBase adding no members beyond its constructor, so its
 * type alone tells it apart.
 */
using System;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Speaker device state information
    /// </summary>
    internal sealed class SpeakerDeviceStatus : MediaStreamDeviceStatusBase
    {
        /// <summary>
        /// Forwards all three arguments unchanged to the base, with nothing of its own to set.
        /// </summary>
        public SpeakerDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {

        }
    }
}
