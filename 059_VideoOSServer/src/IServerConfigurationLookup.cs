using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server
{
    interface IServerConfigurationLookup
    {
        bool IsRecorderRegistered(Guid recorderId);
        bool IsRecorderEnabled(Guid recorderId);
        bool RecorderExists(Guid recorderId);
        bool RecorderHasLockedDeviceDataDistribution(Guid recorderId);
        string FindRecorderDisplayName(Guid recorderId);
        Guid FindRecorderIdFromServiceId(Guid serviceId);
        string FindDeviceDisplayName(Guid deviceId);
        /// <summary>
        /// Unlike the other lookups, this one takes the device id as a string, not a Guid.
        /// </summary>
        bool DeviceHasEvidenceLock(string deviceId);
        /// <summary>
        /// Returns the edge track id for a device.
        /// </summary>
        Guid QueryDeviceEdgeTrackIdByDeviceId(Guid deviceId);
        DeviceDataDistribution[] QueryDeviceDataDistribution(Guid deviceId, Guid recorderId);
        string FindSourceDisplayName(Guid sourceId, SourceType sourceType);

        SourceType FindEventSourceTypeFromEventTypeID(Guid eventTypeId);
        Subtype FindEventSourceSubtypeFromEventTypeID(Guid eventTypeId);
        /// <summary>
        /// The defaultValue argument lets the caller pass its own fallback name.
        /// </summary>
        string FindEventDisplayNameFromEventTypeID(Guid eventTypeId, string defaultValue);

        string FindAVICodec();

        /// <summary>
        /// Looks up IP hardware by hardware id.
        /// </summary>
        IPHardware FindIPHardware(Guid hardwareId);
        /// <summary>
        /// Find storage Id for the recorder where it doesn't point on the "device" directly
        /// but store all setting towards the recorder - ex. record on motion, record period etc.
        /// </summary>
        /// <param name="recorderId">Recorder ID</param>
        /// <returns></returns>
        Guid QuerydDefaultStorageIdByRecorder(Guid recorderId);
    }
}
