namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskRequestEdgeStorageConfiguration"/>.
    /// </summary>
    public static class TaskRequestEdgeStoragePropertyName
    {
        /// <summary>
        /// Start and end times bound the span requested from the device's own storage.
        /// </summary>
        public const string Target = "target";
        public const string DeviceId = "idDevice";
        public const string DeviceName = "deviceName";
        public const string StartTime = "startTime";
        public const string EndTime = "endTime";
        public const string Metadata = "metadata";
    }
}
