/*
 * Gives callers a typed client for the media storage service. Each method passes its arguments
 * unchanged to the IMediaStorageService channel that ClientBase creates, and returns the service's
 * answer. Recording storage queries take a recording server id and archive storage queries take a
 * recording storage id, so the ids returned by query and create calls feed the later calls.
 * Network failures and service faults come back as exceptions from the channel. Once the channel
 * has faulted, later calls on the same instance fail, so you need a new client.
 */
using VideoOS.Management.Server;

namespace VideoOS.Management.Client.Proxy {
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System.Security.Permissions;
    using System.ServiceModel;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]

    public class MediaStorageServiceClient : global::System.ServiceModel.ClientBase<IMediaStorageService>, IMediaStorageService {

        /// <summary>
        /// Uses the endpoint for IMediaStorageService from the application configuration;
        /// constructing the client opens no connection, because ClientBase opens the channel on the
        /// first call.
        /// </summary>
        public MediaStorageServiceClient() {
        }
        
        public MediaStorageServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Takes the binding and behaviours of the named endpoint from configuration but sends to
        /// remoteAddress instead of the configured address.
        /// </summary>
        public MediaStorageServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MediaStorageServiceClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no configuration file, because the binding and the address are both given in code.
        /// </summary>
        public MediaStorageServiceClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RecordingStorageInfo[] QueryRecordingStorages(string recordingServerId) {
            return base.Channel.QueryRecordingStorages(recordingServerId);
        }
        
        /// <summary>
        /// Takes the recording server first and the storage id second; the two parameters are both
        /// strings, so swapping them still compiles but sends the wrong ids.
        /// </summary>
        public RecordingStorageInfo QueryRecordingStorageById(string recordingServer, string recordingStorageId) {
            return base.Channel.QueryRecordingStorageById(recordingServer, recordingStorageId);
        }
        
        public RecordingStorageInfo QueryRecordingStorageByName(string recordingServerId, string recordingStorageName) {
            return base.Channel.QueryRecordingStorageByName(recordingServerId, recordingStorageName);
        }
        
        public RecordingStorageInfo CreateRecordingStorage(string recordingServerId, string name, string description, string path, RecordingStorageOptions recordingStorageOptions) {
            return base.Channel.CreateRecordingStorage(recordingServerId, name, description, path, recordingStorageOptions);
        }
        
        public RecordingStorageInfo UpdateRecordingStorage(string recordingStorageId, string name, string description, RecordingStorageOptions recordingStorageOptions) {
            return base.Channel.UpdateRecordingStorage(recordingStorageId, name, description, recordingStorageOptions);
        }
        
        /// <summary>
        /// Returns nothing; the only sign of success is that no exception is thrown.
        /// </summary>
        public void SetRecordingStorageAsDefault(string recordingStorageId) {
            base.Channel.SetRecordingStorageAsDefault(recordingStorageId);
        }
        
        public ArchiveStorageInfo[] QueryArchiveStorages(string recordingStorageId) {
            return base.Channel.QueryArchiveStorages(recordingStorageId);
        }
        
        public ArchiveStorageInfo QueryArchiveStorageById(string recordingStorageId, string archiveStorageId) {
            return base.Channel.QueryArchiveStorageById(recordingStorageId, archiveStorageId);
        }
        
        public ArchiveStorageInfo QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName) {
            return base.Channel.QueryArchiveStorageByName(recordingStorageId, archiveStorageName);
        }
        
        /// <summary>
        /// archiveStorageOptions goes to the service as it is, including any ExtensionData it
        /// carries from an earlier read.
        /// </summary>
        public ArchiveStorageInfo CreateArchiveStorage(string recordingStorageId, string name, string description, string path, ArchiveStorageOptions archiveStorageOptions) {
            return base.Channel.CreateArchiveStorage(recordingStorageId, name, description, path, archiveStorageOptions);
        }
        
        /// <summary>
        /// Has no path parameter, unlike CreateArchiveStorage, so no path is sent on update.
        /// </summary>
        public ArchiveStorageInfo UpdateArchiveStorage(string archiveStorageId, string name, string description, ArchiveStorageOptions archiveStorageOptions) {
            return base.Channel.UpdateArchiveStorage(archiveStorageId, name, description, archiveStorageOptions);
        }
        
        public ArchiveStorageStatusInfo GetArchiveStorageStatus(string archiveStorageId, string recordingServerId) {
            return base.Channel.GetArchiveStorageStatus(archiveStorageId, recordingServerId);
        }
        
        public StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId) {
            return base.Channel.GetRecordingStorageInformation(recordingStorageId);
        }
        
        public StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId) {
            return base.Channel.GetArchiveStorageInformation(archiveStorageId);
        }
        
        /// <summary>
        /// The password string is passed in the call and the bool answer is returned unchanged.
        /// </summary>
        public bool ValidateEncryptionPassword(string recordingStorageId, string password) {
            return base.Channel.ValidateEncryptionPassword(recordingStorageId, password);
        }
        
        public void EnableFramerateReduction(string archiveStorageId, bool enable) {
            base.Channel.EnableFramerateReduction(archiveStorageId, enable);
        }
    }
}
