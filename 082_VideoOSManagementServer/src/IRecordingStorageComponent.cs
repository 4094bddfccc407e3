using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface solely to retrieve and modify information related to <see cref="RecordingStorage">storages</see>.
    /// </summary>
    public interface IRecordingStorageComponent : IDisposable
    {
        /// <summary>
        /// Creates a <see cref="RecordingStorage">storage</see>.
        /// </summary>
        /// <param name="recordingStorage">New recording storage configuration.</param>
        /// <param name="sessionId">The session identification.</param>
        void CreateRecordingStorage(RecordingStorage recordingStorage, Guid sessionId);

        /// <summary>
        /// Get <see cref="RecordingStorage">storage</see> configuration.
        /// </summary>
        /// <param name="recordingStorageId">Id of the recording storage.</param>
        /// <returns>Recording storage configuration for requested storage.</returns>
        RecordingStorage QueryRecordingStorage(string recordingStorageId);
        
        /// <summary>
        /// Get <see cref="RecordingStorage">storage</see> configuration.
        /// </summary>
        /// <param name="recordingServerId">Used for CAS cameras - the managemnet server where the storage exists needs to know that the recording server is a child server.</param>
        /// <param name="recordingStorageId">Id of the recording storage.</param>
        /// <returns>Recording storage configuration for requested storage.</returns>
        RecordingStorage QueryRecordingStorage(string recordingServerId, string recordingStorageId);

        /// <summary>
        /// Get <see cref="RecordingStorage">storage</see> configurations based on ids.
        /// </summary>
        /// <param name="ids">Ids of the recording storages.</param>
        /// <returns>Recording storage configuration for requested storage.</returns>
        RecordingStorage[] QueryRecordingStorages(string[] ids);

        /// <summary>
        /// Get <see cref="RecordingStorage">storage</see> configuration.
        /// </summary>
        /// <param name="recordingServerId">Id of the recording server.</param>
        /// <returns>Storage configuration for requested storage.</returns>
        RecordingStorage[] QueryRecordingStorages(string recordingServerId);

        /// <summary>
        /// Updates a <see cref="RecordingStorage">storage</see> configuration.
        /// </summary>
        /// <param name="recordingStorage">New recording storage configuration.</param>
        /// <param name="sessionId">The session identification.</param>
        void UpdateRecordingStorage(RecordingStorage recordingStorage, Guid sessionId);

        /// <summary>
        /// Get the id of the recording server from an storage id
        /// </summary>
        /// <param name="recordingStorageId">The recording storage</param>
        /// <returns>The id of the recording server</returns>
        string GetRecordingServerId(string recordingStorageId);

        /// <summary>
        /// set the recording storage as default for its recording server
        /// </summary>
        /// <param name="recordingStorageId">The id of the recording storage</param>
        void SetRecordingStorageAsDefault(string recordingStorageId);

        /// <summary>
        /// Query EncryptionPassword
        /// </summary>
        /// <param name="recordingStorageId">The recording storage Id</param>
        /// <returns>The password</returns>
        string QueryEncryptionPassword(string recordingStorageId);

        /// <summary>
        /// Returns information about the disk usage for the specified storage.
        /// </summary>
        /// <param name="recordingStorageId"></param>
        /// <returns></returns>
        StorageDiskInformationInternal QueryRecordingStorageDiskUsage(string recordingStorageId);

        /// <summary>
        /// Query the recording storage ids for a recording server
        /// </summary>
        /// <param name="recordingServerId">The recording server id</param>
        /// <returns>recording storage ids</returns>
        string[] QueryRecordingStorageIds(string recordingServerId);

        /// <summary>
        /// Query recording storages based on the device id
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <returns>recording storage ids</returns>
        string[] QueryRecordingStorageIdsByDeviceId(string deviceId);
        /// <summary>
        /// Maps an archive storage id to another id; the result is a plain string, with no separate
        /// success flag.
        /// </summary>
        string GetIdFromArchive(string archiveStorageId);
    }
}
