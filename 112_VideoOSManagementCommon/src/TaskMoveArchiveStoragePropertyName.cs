/*
 * Input keys for moving an archive storage; StorageId through ArchiveName share their strings with
 * TaskDeleteArchiveStoragePropertyName.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskMoveArchiveStorageConfiguration"/>.
    /// </summary>
    public static class TaskMoveArchiveStoragePropertyName
    {
        public const string Target = "target";
        /// <summary>
        /// The value puts id before the noun, as in idStorage, the reverse of the constant name.
        /// </summary>
        public const string StorageId = "idStorage";
        public const string ArchiveId = "idArchive";
        public const string ArchiveName = "archiveName";
        public const string PathSource = "pathSource";
        public const string FolderSource = "folderSource";
        public const string PathTarget = "pathTarget";
        public const string FolderTarget = "folderTarget";
    }
}
