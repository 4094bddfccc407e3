/*
 * Reads and changes the archive storages belonging to one recording storage, named by its id
 * string, and reads that recording storage itself.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface IArchiveStorageFolderConfigurationApiBackend
    {
        ArchiveStorageDataContract[] QueryArchiveStorages(
            IGeminiRequestContext requestContext,
            string recordingStorageId);

        RecordingStorage QueryRecordingStorage(
            IGeminiRequestContext requestContext,
            string recordingStorageId);

        ArchiveStorageDataContract CreateArchiveStorage(
            IGeminiRequestContext requestContext,
            ArchiveStorageDataContract archiveStorage);

        void DeleteArchiveStorage(
            IGeminiRequestContext requestContext,
            string archiveStorageId, bool deleteIfOffline);
    }
}
