/*
 * Key strings for unmount-archive-storage task properties, equal value for value to the
 * mount-archive-storage keys, so either class names the same entries.
 */
namespace VideoOS.Management.Common
{
    public static class TaskUnmountArchiveStoragePropertyName
    {
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string ArchiveId = "idArchive";
        public const string ArchiveName = "archiveName";
        public const string Path = "path";
        public const string Folder = "folder";
        public const string BankId = "bankId";
    }
}
