using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Execute specific database operation synchronously in Recording Service.
    /// </summary>
    [Serializable]
    public class DatabaseOperationCommand : Command
    {
        /// <summary>
        /// Holds one database operation at a time. Each setup method sets the operation type plus
        /// only the fields that operation uses; fields from an earlier call stay as they were.
        /// </summary>
        private DatabaseOperation _databaseOperationType;
        private Guid _recorderId;
        private Guid _storageId;
        private Guid _archiveId;
        private string _path;
        private string _archiveDefinition;
        private Guid _deviceId;

        /// <summary>
        /// Database operation to execute
        /// </summary>
        public DatabaseOperation DatabaseOperationType { get { return _databaseOperationType; } }
        /// <summary>
        /// Recorder id
        /// </summary>
        public Guid RecorderId { get { return _recorderId; } }
        /// <summary>
        /// Get/set storage id
        /// </summary>
        public Guid StorageId { get { return _storageId; } set { _storageId = value; } }
        /// <summary>
        /// Get/set archive id
        /// </summary>
        public Guid ArchiveId { get { return _archiveId; } set { _archiveId = value; } }

        /// <summary>
        /// Get/set storage or archive path.
        /// </summary>
        public string Path { get { return _path; } set { _path = value; } }
        /// <summary>
        /// Get/set archive definition string
        /// </summary>
        public string ArchiveDefinition { get { return _archiveDefinition; } set { _archiveDefinition = value; } }

        /// <summary>
        /// Device id
        /// </summary>
        public Guid DeviceId { get { return _deviceId; } }

        /// <summary>
        /// Constructor for DatabaseOperationCommand.
        /// </summary>
        public DatabaseOperationCommand()
        {
        }

        /// <summary>
        /// Create new storage on a recording server
        /// </summary>
        /// <param name="recorderId">Recording server id</param>
        /// <param name="storagePath">Storage path</param>
        public void CreateStorage(Guid recorderId, string storagePath)
        {
            // Only the recorder and path are set; StorageId keeps whatever value it already had.
            _databaseOperationType = DatabaseOperation.CreateStorage;
            _recorderId = recorderId;
            _path = storagePath;
        }

        /// <summary>
        /// Create new archive on a recording server
        /// </summary>
        /// <param name="recorderId">Recording server id</param>
        /// <param name="archiveDefinition">Archive definition</param>
        public void CreateArchive(Guid recorderId, string archiveDefinition)
        {
            // The archive definition string is sent as given; the recording server interprets it.
            _databaseOperationType = DatabaseOperation.CreateArchive;
            _recorderId = recorderId;
            _archiveDefinition = archiveDefinition;
        }

        /// <summary>
        /// Remove storage from recording server
        /// </summary>
        /// <param name="recorderId">Recording server id</param>
        /// <param name="storageId">Storage id</param>
        public void RemoveStorage(Guid recorderId, Guid storageId)
        {
            _databaseOperationType = DatabaseOperation.RemoveStorage;
            _recorderId = recorderId;
            _storageId = storageId;
        }

        /// <summary>
        /// Remove archive from recording server
        /// </summary>
        /// <param name="recorderId">Recording server id</param>
        /// <param name="archiveId">Archive id</param>
        public void RemoveArchive(Guid recorderId, Guid archiveId)
        {
            _databaseOperationType = DatabaseOperation.RemoveArchive;
            _recorderId = recorderId;
            _archiveId = archiveId;
        }

        /// <summary>
        /// Verify that path exists
        /// </summary>
        /// <param name="recorderId">Recording server id</param>
        /// <param name="path">Storage or archive path</param>
        public void VerifyPath(Guid recorderId, string path)
        {
            // One operation type serves both storage and archive paths; the caller decides which
            // response kind applies.
            _databaseOperationType = DatabaseOperation.VerifyPath;
            _recorderId = recorderId;
            _path = path;
        }

        /// <summary>
        /// Empty camera database on the recording server that it has been added in.
        /// </summary>
        /// <param name="deviceId">Id of the camera device to operate on.</param>
        public void EmptyTable(Guid deviceId)
        {
            // No recorder id is set for camera table operations; the target comes from the device.
            _databaseOperationType = DatabaseOperation.EmptyTable;
            _deviceId = deviceId;
        }

        /// <summary>
        /// Delete camera database on the recording server that it has been added in.
        /// </summary>
        /// <param name="deviceId">Id of the camera device to operate on.</param>
        public void DeleteTable(Guid deviceId)
        {
            _databaseOperationType = DatabaseOperation.DeleteTable;
            _deviceId = deviceId;
        }

        /// <summary>
        /// Get storage disk space usage
        /// </summary>
        /// <param name="storageId">storageId</param>
        public void GetDiskUsageInformationDatabase(Guid storageId)
        {
            // The storage and archive disk usage calls set no recorder id, only the storage or
            // archive id.
            _databaseOperationType = DatabaseOperation.DiskUsageInformationDatabase;
            _storageId = storageId;
        }

        /// <summary>
        /// Get archive disk space usage
        /// </summary>
        /// <param name="archiveId">archiveId</param>
        public void GetDiskUsageInformationArchive(Guid archiveId)
        {
            _databaseOperationType = DatabaseOperation.DiskUsageInformationArchive;
            _archiveId = archiveId;
        }

        /// <summary>
        /// Get camera database disk space usage
        /// </summary>
        /// <param name="deviceId">deviceId</param>
        public void GetDiskUsageInformationDevice(Guid deviceId)
        {
            // Device disk usage maps to the Table variant of the operation.
            _databaseOperationType = DatabaseOperation.DiskUsageInformationTable;
            _deviceId = deviceId;
        }

        /// <summary>
        /// Get camera database disk space usage in archive
        /// </summary>
        /// <param name="deviceId">deviceId</param>
        public void GetDiskUsageInformationDeviceArchive(Guid deviceId)
        {
            _databaseOperationType = DatabaseOperation.DiskUsageInformationArchiveTable;
            _deviceId = deviceId;
        }

        /// <summary>
        /// Get camera database archive information
        /// </summary>
        /// <param name="deviceId">deviceId</param>
        public void GetArchiveInformationDevice(Guid deviceId)
        {
            _databaseOperationType = DatabaseOperation.ArchiveInformationTable;
            _deviceId = deviceId;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public override Response ResponseMapper(Response response)
        {
            // The response is wrapped so callers can match it to this command.
            return new DatabaseOperationResponse(response);
        }
    }

    /// <summary>
    /// Database operation response corresponding to the DatabaseOperationCommand Command.
    /// </summary>
    [Serializable]
    public class DatabaseOperationResponse : Response
    {
        private Response _response;

        /// <summary>
        /// Response from the database operation
        /// </summary>
        public Response Response { get { return _response; } }

        /// <summary>
        /// Constructor for DatabaseOperationResponse.
        /// </summary>
        public DatabaseOperationResponse(Response response)
        {
            _response = response;
        }
    }

    /// <summary>
    /// Base class for all database response objects.
    /// </summary>
    [Serializable]
    public abstract class DatabaseResponse : Response
    {
        /// <summary>
        /// Set once in the constructor; subclasses fix it to match their operation.
        /// </summary>
        private DatabaseOperation _databaseOperationType;
        private Response _response;

        /// <summary>
        /// Type of the database operation
        /// </summary>
        public DatabaseOperation DatabaseOperationType { get { return _databaseOperationType; } }
        /// <summary>
        /// Database operation response 
        /// </summary>
        public Response Response { get { return _response; } set { _response = value; } }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="databaseOperationType">The specific operation</param>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponse(DatabaseOperation databaseOperationType, Response response)
        {
            _databaseOperationType = databaseOperationType;
            _response = response;
        }
    }

    /// <summary>
    /// Response for database create storage operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseCreateStorage : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseCreateStorage(Response response)
            : base(DatabaseOperation.CreateStorage, response)
        {
        }
    }

    /// <summary>
    /// Response for database create archive operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseCreateArchive : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseCreateArchive(Response response)
            : base(DatabaseOperation.CreateArchive, response)
        {
        }
    }

    /// <summary>
    /// Response for remove storage operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseRemoveStorage : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseRemoveStorage(Response response)
            : base(DatabaseOperation.RemoveStorage, response)
        {
        }
    }

    /// <summary>
    /// Response for remove archive operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseRemoveArchive : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseRemoveArchive(Response response)
            : base(DatabaseOperation.RemoveArchive, response)
        {
        }
    }

    /// <summary>
    /// Response for verify path operation for storage.
    /// </summary>
    [Serializable]
    public class DatabaseResponseVerifyStoragePath : DatabaseResponse
    {
        /// <summary>
        /// Left null when the one-argument constructor is used.
        /// </summary>
        private string _fullPath;

        /// <summary>
        /// Full local path to storage.
        /// Only valid if a recording server is local to the client.
        /// </summary>
        public string FullPath { get { return _fullPath; } }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseVerifyStoragePath(Response response)
            : base(DatabaseOperation.VerifyPath, response)
        {
        }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        /// /// <param name="fullPath">Full path to storage.</param>
        public DatabaseResponseVerifyStoragePath(Response response, string fullPath)
            : base(DatabaseOperation.VerifyPath, response)
        {
            _fullPath = fullPath;
        }

    }

    /// <summary>
    /// Response for verify path operation for archive.
    /// </summary>
    [Serializable]
    public class DatabaseResponseVerifyArchivePath : DatabaseResponse
    {
        /// <summary>
        /// Left null when the one-argument constructor is used.
        /// </summary>
        private string _fullPath;

        /// <summary>
        /// Full local path to archive
        /// </summary>
        public string FullPath { get { return _fullPath; } }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseVerifyArchivePath(Response response)
            : base(DatabaseOperation.VerifyPath, response)
        {
        }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        /// /// <param name="fullPath">Full path to archive.</param>
        public DatabaseResponseVerifyArchivePath(Response response, string fullPath)
            : base(DatabaseOperation.VerifyPath, response)
        {
            _fullPath = fullPath;
        }

    }

    /// <summary>
    /// Response for empty camera database operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseEmptyTable : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseEmptyTable(Response response)
            : base(DatabaseOperation.EmptyTable, response)
        {
        }
    }

    /// <summary>
    /// Response for delete camera database operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseDeleteTable : DatabaseResponse
    {
        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseDeleteTable(Response response)
            : base(DatabaseOperation.DeleteTable, response)
        {
        }
    }

    /// <summary>
    /// Response for disk usage operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseDiskUsage : DatabaseResponse
    {
        /// <summary>
        /// The used and available space fields are left at zero when the three-argument constructor
        /// is used. The unit is not fixed by this class.
        /// </summary>
        private Guid _id;
        private long _usedSpace;
        private long _availableSpace;

        /// <summary>
        /// Id of storage, archive or camera database.
        /// </summary>
        public Guid ID { get { return _id; } }

        /// <summary>
        /// Used space
        /// </summary>
        public long UsedSpace { get { return _usedSpace; } }

        /// <summary>
        /// Avaliable space
        /// </summary>
        public long AvailableSpace { get { return _availableSpace; } }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseDiskUsage(DatabaseOperation databaseOperation, Guid id, Response response)
            : base(databaseOperation, response)
        {
            _id = id;
        }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseDiskUsage(DatabaseOperation databaseOperation, Guid id, Response response, long usedSpace, long availableSpace)
            : base(databaseOperation, response)
        {
            _id = id;
            _usedSpace = usedSpace;
            _availableSpace = availableSpace;
        }
    }

    /// <summary>
    /// Response for archive information operation
    /// </summary>
    [Serializable]
    public class DatabaseResponseArchiveInformation : DatabaseResponse
    {
        private Guid _id;
        /// <summary>
        /// Left null when the constructor without archiveInfo is used. The bytes are passed on as
        /// received, with no parsing here.
        /// </summary>
        private byte[] _archiveInfo;

        /// <summary>
        /// Id of camera database.
        /// </summary>
        public Guid ID { get { return _id; } }

        /// <summary>
        /// Archive information data
        /// </summary>
        public byte[] ArchiveInfo { get { return _archiveInfo; } }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseArchiveInformation(DatabaseOperation databaseOperation, Guid id, Response response)
            : base(databaseOperation, response)
        {
            _id = id;
        }

        /// <summary>
        /// Constructor. Only for internal use.
        /// </summary>
        /// <param name="response">The response from the database operation</param>
        public DatabaseResponseArchiveInformation(DatabaseOperation databaseOperation, Guid id, Response response, byte[] archiveInfo)
            : base(databaseOperation, response)
        {
            _id = id;
            _archiveInfo = archiveInfo;
        }
    }
}
