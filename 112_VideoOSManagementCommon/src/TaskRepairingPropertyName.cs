namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskRepairingConfiguration"/>.
    /// </summary>
    public static class TaskRepairingPropertyName
    {
        /// <summary>
        /// The constant is named RecorderId; its value matches the other recorder id parameters.
        /// </summary>
        public const string Target = "target";
        public const string RecorderId = "idRecorder";
        public const string RecordingServerName = "recordingServerName";
        public const string StorageId = "idStorage";
    }
}
