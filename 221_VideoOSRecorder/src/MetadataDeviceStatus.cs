/*
 * Sealed subclass of MediaStreamDeviceStatusBase with no members beyond its constructor, so its
 * type alone tells it apart.
 */
using System;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Metadata device state information
    /// </summary>
    internal sealed class MetadataDeviceStatus : MediaStreamDeviceStatusBase
    {
        /// <summary>
        /// Passes the state, identifier and change flag straight to the base, with nothing of its
        /// own to set.
        /// </summary>
        public MetadataDeviceStatus(DeviceState deviceState, Guid deviceId, bool isChange) : base(deviceState, deviceId, isChange)
        {

        }
    }
}
