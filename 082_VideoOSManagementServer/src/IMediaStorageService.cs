using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF contract for recording and archive storage; the namespace is the contract identity on
    /// the wire and must not change while clients exist.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/MediaStorageService/2008/05/Vmo/01")]
    internal interface IMediaStorageService
    {
        /// <summary>
        /// Queries recordingstorages associated with the recordingserver
        /// </summary>
        /// <param name="recordingServerId">recordingserver id</param>
        /// <returns>collection of RecordingStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RecordingStorageOld[] QueryRecordingStorages(string recordingServerId);

        /// <summary>
        /// Queries recordingstorages associated with the recording server and recording storages id
        /// </summary>
        /// <param name="recordingServer">recordingserver id</param>
        /// <param name="recordingStorageId">recording storage id</param>
        /// <returns>instance of RecordingStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RecordingStorageOld QueryRecordingStorageById(string recordingServer, string recordingStorageId);

        /// <summary>
        /// Queries recordingstorages associated with the recording server and recording storage name
        /// </summary>
        /// <param name="recordingServerId">recordingserver id</param>
        /// <param name="recordingStorageName">recording storage name</param>
        /// <returns>instance of RecordingStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RecordingStorageOld QueryRecordingStorageByName(string recordingServerId, string recordingStorageName);

        /// <summary>
        /// Create a new recordingStorage with the given properties
        /// </summary>
        /// <param name="recordingServerId">parent recording server Id</param>
        /// <param name="name">storage name</param>
        /// <param name="description">description</param>
        /// <param name="path">disk location</param>
        /// <param name="recordingStorageOptions">assignable server configuration</param>
        /// <returns>create RecordingStorageOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RecordingStorageOld CreateRecordingStorage(string recordingServerId, string name, string description, string path,
                                            RecordingStorageOptions recordingStorageOptions);

        /// <summary>
        /// Update RecordingStorageOld configuration
        /// </summary>
        /// <param name="recordingStorageId">recording storage Id</param>
        /// <param name="name">storage name</param>
        /// <param name="description">description</param>
        /// <param name="recordingStorageOptions">assignable server properties</param>
        /// <returns>updated server with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RecordingStorageOld UpdateRecordingStorage(string recordingStorageId, string name,
                                            string description, 
                                            RecordingStorageOptions recordingStorageOptions);

        /// <summary>
        /// Set Recording Storage as the default for new cameras
        /// </summary>
        /// <param name="recordingStorageId">recording storage id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void SetRecordingStorageAsDefault(string recordingStorageId);

        /// <summary>
        /// Queries archivestorages associated with the recordingStorages
        /// </summary>
        /// <param name="recordingStorageId">recordingStorage id</param>
        /// <returns>collection of ArchiveStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ArchiveStorageOld[] QueryArchiveStorages(string recordingStorageId);

        /// <summary>
        /// Queries archiveStorages associated with the recordingStorages and archiveStorage id
        /// </summary>
        /// <param name="recordingStorageId">recordingStorage id</param>
        /// <param name="archiveStorageId">archive storage id</param>
        /// <returns>instance of ArchiveStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ArchiveStorageOld QueryArchiveStorageById(string recordingStorageId, string archiveStorageId);

        /// <summary>
        /// Queries archiveStorages associated with the recording storage by name
        /// </summary>
        /// <param name="recordingStorageId">recordingStorageId</param>
        /// <param name="archiveStorageName">archive storage name</param>
        /// <returns>instance of ArchiveStorageOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ArchiveStorageOld QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName);

        /// <summary>
        /// Create a new archiveStorage with the given properties
        /// </summary>
        /// <param name="recordingStorageId">parent recordingStorageId</param>
        /// <param name="name">storage name</param>
        /// <param name="description">description</param>
        /// <param name="path">disk location</param>
        /// <param name="archiveStorageOptions">assignable server configuration</param>
        /// <returns>create ArchiveStorageOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ArchiveStorageOld CreateArchiveStorage(string recordingStorageId, string name, string description, string path,
                                            ArchiveStorageOptions archiveStorageOptions);

        /// <summary>
        /// Update ArchiveStorageOld configuration
        /// </summary>
        /// <param name="archiveStorageId">archive storage Id</param>
        /// <param name="name">storage name</param>
        /// <param name="description">description</param>
        /// <param name="archiveStorageOptions">assignable archive properties</param>
        /// <returns>updated ArchiveStorageOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ArchiveStorageOld UpdateArchiveStorage(string archiveStorageId, string name,
                                            string description, 
                                            ArchiveStorageOptions archiveStorageOptions);

        /// <summary>
        /// Gets the storage information for a recording storage
        /// </summary>
        /// <param name="recordingStorageId">id of the recording storage</param>
        /// <returns>Storage Information</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId);

        /// <summary>
        /// Gets the storage information for an archive storage
        /// </summary>
        /// <param name="archiveStorageId">id of the archive storage</param>
        /// <returns>Storage Information</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId);

        /// <summary>
        /// Validates the encryption password for the recordings stored in a recording storage
        /// </summary>
        /// <param name="recordingStorageId">recording storage id</param>
        /// <param name="password">password string</param>
        /// <returns>true if password is valid</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]      
        bool ValidateEncryptionPassword(string recordingStorageId, string password);

        /// <summary>
        /// Enable/Disable Frame Rate Reduction on the archive storage
        /// </summary>
        /// <param name="archiveStorageId">archive storage id</param>
        /// <param name="enable">enable</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableFramerateReduction(string archiveStorageId, bool enable);

    }
}
