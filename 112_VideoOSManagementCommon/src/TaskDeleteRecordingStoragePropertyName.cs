namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskDeleteRecordingStorageConfiguration"/>.
    /// </summary>
    public static class TaskDeleteRecordingStoragePropertyName
    {
        /// <summary>
        /// DeleteIfOffline lets the removal proceed when the storage cannot be reached.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string StorageName = "storageName";
        public const string PathStorage = "storagePath";
        public const string DeleteIfOffline = "deleteIfOffline";
    }
}
