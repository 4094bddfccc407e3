namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskTruncateDeviceStorageConfiguration"/>.
    /// </summary>
    public static class TaskTruncateDeviceStoragePropertyName
    {
        /// <summary>
        /// Carries the recorder id as well as the storage and device being truncated.
        /// </summary>
        public const string RecordingServerId = "idRecorder";
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string DeviceId = "idDevice";
        public const string DeviceName = "deviceName";
    }
}
