namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskDeleteArchiveStorageConfiguration"/>.
    /// </summary>
    public static class TaskDeleteArchiveStoragePropertyName
    {
        /// <summary>
        /// Archive identity is given both by id and by name, path and folder; DeleteIfOffline
        /// covers an unreachable storage.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string ArchiveId = "idArchive";
        public const string ArchiveName = "archiveName";
        public const string ArchivePath = "archivePath";
        public const string ArchiveFolder = "archiveFolder";
        public const string DeleteIfOffline = "deleteIfOffline";
    }
}
