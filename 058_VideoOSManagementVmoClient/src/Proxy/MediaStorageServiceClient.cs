/*
 * Forwards every operation of IMediaStorageService to the WCF channel that ClientBase builds, with
 * no checks, caching or conversion of its own. Recording storages are handled by recording server
 * id, and archive storages by recording storage id. The endpoint comes either from the application
 * configuration or from an explicit binding and address, and ClientBase opens the channel on the
 * first call. Each method is one synchronous round trip, and a service fault or communication
 * error reaches the caller exactly as the channel raises it.
 */
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// The WCF client of the management server's media storage service: each operation of
    /// <see cref="IMediaStorageService"/> goes to the channel as it is.
    /// </summary>
    public partial class MediaStorageServiceClient : System.ServiceModel.ClientBase<IMediaStorageService>, IMediaStorageService
    {
        /// <summary>
        /// ClientBase reads the endpoint for IMediaStorageService from the application
        /// configuration, and throws InvalidOperationException when no endpoint, or more than one,
        /// is configured for the contract.
        /// </summary>
        public MediaStorageServiceClient()
        {
        }

        /// <summary>
        /// Skips the configuration file and uses the given binding and address as they are; they
        /// can't be swapped once the channel has been created.
        /// </summary>
        public MediaStorageServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public RecordingStorageInfo[] QueryRecordingStorages(string recordingServerId) => base.Channel.QueryRecordingStorages(recordingServerId);

        public RecordingStorageInfo QueryRecordingStorageById(string recordingServer, string recordingStorageId) => base.Channel.QueryRecordingStorageById(recordingServer, recordingStorageId);

        public RecordingStorageInfo QueryRecordingStorageByName(string recordingServerId, string recordingStorageName) => base.Channel.QueryRecordingStorageByName(recordingServerId, recordingStorageName);

        /// <summary>
        /// Only creation sends a path: UpdateRecordingStorage and UpdateArchiveStorage take none,
        /// so through this client a storage's path is fixed when the storage is created.
        /// </summary>
        public RecordingStorageInfo CreateRecordingStorage(string recordingServerId, string name, string description, string path, RecordingStorageOptions recordingStorageOptions) => base.Channel.CreateRecordingStorage(recordingServerId, name, description, path, recordingStorageOptions);

        public RecordingStorageInfo UpdateRecordingStorage(string recordingStorageId, string name, string description, RecordingStorageOptions recordingStorageOptions) => base.Channel.UpdateRecordingStorage(recordingStorageId, name, description, recordingStorageOptions);

        public void SetRecordingStorageAsDefault(string recordingStorageId) => base.Channel.SetRecordingStorageAsDefault(recordingStorageId);

        /// <summary>
        /// Archive storages are addressed through a recording storage id, so a caller first needs
        /// that id, for example from QueryRecordingStorages on the owning recording server.
        /// </summary>
        public ArchiveStorageInfo[] QueryArchiveStorages(string recordingStorageId) => base.Channel.QueryArchiveStorages(recordingStorageId);

        public ArchiveStorageInfo QueryArchiveStorageById(string recordingStorageId, string archiveStorageId) => base.Channel.QueryArchiveStorageById(recordingStorageId, archiveStorageId);

        public ArchiveStorageInfo QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName) => base.Channel.QueryArchiveStorageByName(recordingStorageId, archiveStorageName);

        public ArchiveStorageInfo CreateArchiveStorage(string recordingStorageId, string name, string description, string path, ArchiveStorageOptions archiveStorageOptions) => base.Channel.CreateArchiveStorage(recordingStorageId, name, description, path, archiveStorageOptions);

        public ArchiveStorageInfo UpdateArchiveStorage(string archiveStorageId, string name, string description, ArchiveStorageOptions archiveStorageOptions) => base.Channel.UpdateArchiveStorage(archiveStorageId, name, description, archiveStorageOptions);

        public VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId) => base.Channel.GetRecordingStorageInformation(recordingStorageId);

        public VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId) => base.Channel.GetArchiveStorageInformation(archiveStorageId);

        public bool ValidateEncryptionPassword(string recordingStorageId, string password) => base.Channel.ValidateEncryptionPassword(recordingStorageId, password);

        public void EnableFramerateReduction(string archiveStorageId, bool enable) => base.Channel.EnableFramerateReduction(archiveStorageId, enable);
    }
}
