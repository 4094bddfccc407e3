/*
 * Implements the archive storage folder backend by passing each call straight to static methods on
 * ArchiveStorage, RecordingStorage or Task, with no state and no logic of its own.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class DefaultBackend : IArchiveStorageFolderConfigurationApiBackend
    {
        public ArchiveStorageDataContract[] QueryArchiveStorages(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            return ArchiveStorage.QueryArchiveStorages(requestContext, recordingStorageId);
        }

        public RecordingStorage QueryRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            return RecordingStorage.QueryRecordingStorage(requestContext, recordingStorageId);
        }

        public ArchiveStorageDataContract CreateArchiveStorage(IGeminiRequestContext requestContext, ArchiveStorageDataContract archiveStorage)
        {
            return ArchiveStorage.CreateArchiveStorage(requestContext, archiveStorage);
        }

        /// <summary>
        /// Deletion goes through Task rather than ArchiveStorage, and deleteIfOffline is passed on
        /// unchanged.
        /// </summary>
        public void DeleteArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId, bool deleteIfOffline)
        {
            Task.DeleteArchiveStorage(requestContext, archiveStorageId, deleteIfOffline);
        }
    }
}
