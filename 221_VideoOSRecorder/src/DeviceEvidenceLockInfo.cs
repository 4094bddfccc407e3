using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Specifies information about a DeviceEvidenceLock.
    /// </summary>
    public sealed class DeviceEvidenceLockInfo
    {
        /// <summary>
        /// Id of the DeviceEvidenceLock. This is the same Id as for the EvidenceLockSequence.
        /// </summary>
        public Guid IDMarkedData { get; }
        /// <summary>
        /// Id of the locked device.
        /// </summary>
        public Guid IDDevice { get; }
        /// <summary>
        /// Id of the locked edge track.
        /// </summary>
        public Guid IDEdgeTrack { get; }
        /// <summary>
        /// Start time of the locked video.
        /// </summary>
        public DateTime StartTime { get; }
        /// <summary>
        /// End time of the locked video.
        /// </summary>
        public DateTime EndTime { get; }
        /// <summary>
        /// Specifies that the device track for the locked device is used.
        /// </summary>
        public bool UseDeviceTrack { get; }
        /// <summary>
        /// Specifies that the edge track for the locked device is used.
        /// </summary>
        public bool UseEdgeTrack { get; }

        /// <summary>
        /// Initializes a new instance of the DeviceEvidenceLockInfo class.
        /// </summary>
        /// <param name="idMarkedData">Specifies the idMarkedData.</param>
        /// <param name="idDevice">Specifies the id of the locked device.</param>
        /// <param name="idEdgeTrack">Specifies the id of the locked edge track.</param>
        /// <param name="startTime">Specifies the start time of the locked video.</param>
        /// <param name="endTime">Specifies the end time of the locked video.</param>
        /// <param name="useDeviceTrack">Specifies that the device track for the locked device is used.</param>
        /// <param name="useEdgeTrack">Specifies that the edge track for the locked device is used.</param>
        public DeviceEvidenceLockInfo(Guid idMarkedData, Guid idDevice, Guid idEdgeTrack, DateTime startTime, DateTime endTime, bool useDeviceTrack, bool useEdgeTrack)
        {
            // The constructor only copies its arguments; it does not check that startTime precedes
            // endTime, that the ids are non-empty, or that at least one of useDeviceTrack and
            // useEdgeTrack is set, so callers must supply a consistent range and track choice.
            IDMarkedData = idMarkedData;
            IDDevice = idDevice;
            IDEdgeTrack = idEdgeTrack;
            // StartTime and EndTime are stored as given, keeping their DateTimeKind; nothing here
            // converts them to UTC, so comparisons against other times depend on the caller using
            // the same kind.
            StartTime = startTime;
            EndTime = endTime;
            UseDeviceTrack = useDeviceTrack;
            // All properties are get-only and set only here, so an instance never changes after
            // construction and can be shared freely.
            UseEdgeTrack = useEdgeTrack;
        }
    }
}
