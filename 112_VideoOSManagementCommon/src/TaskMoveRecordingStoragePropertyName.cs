namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskMoveRecordingStorageConfiguration"/>.
    /// </summary>
    public static class TaskMoveRecordingStoragePropertyName
    {
        /// <summary>
        /// Moves a whole storage from one path to another on the same id.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string StorageName = "storageName";
        public const string PathSource = "pathSource";
        public const string PathTarget = "pathTarget";
    }
}
