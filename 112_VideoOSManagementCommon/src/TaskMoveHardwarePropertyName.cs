/*
 * Input keys for moving hardware, with separate source and destination keys.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskMoveHardwareConfiguration"/>.
    /// </summary>
    public static class TaskMoveHardwarePropertyName
    {
        public const string Target = "target";
        public const string HardwareId = "hardwareId";
        public const string HardwareName = "hardwareName";
        /// <summary>
        /// The recording server keys spell Recorder in the string, as in sourceRecorderId, so the
        /// string cannot be rebuilt from the constant name.
        /// </summary>
        public const string SourceRecordingServerId = "sourceRecorderId";
        public const string SourceRecordingServerName = "sourceRecorderName";
        public const string DestinationRecordingServerId = "destinationRecorderId";
        public const string DestinationRecordingServerName = "destinationRecorderName";
        public const string DestinationStorageId = "destinationStorageId";
        public const string DestinationStorageName = "destinationStorageName";
        /// <summary>
        /// This is the one value here that spells out RecordingServer in full.
        /// </summary>
        public const string IgnoreSourceRecordingServer = "ignoreSourceRecordingServer";
    }
}
