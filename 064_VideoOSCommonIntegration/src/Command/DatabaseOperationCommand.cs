/*
 * Carries a request for a database-side operation on a recorder. The operations are verifying a
 * storage or archive path, checking that storages and archives are online, reading disk usage per
 * storage, and filtering track ids. DatabaseOperationType holds the operation kind and decides
 * which of the other members matter. Callers either use the internal all-fields constructor, or
 * start from the parameterless one and call one setup method. Each setup method sets the operation
 * kind and only its own fields, leaving the rest as they were. The command is data-contract
 * serializable and reaches its handler through the visitor Accept methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A command to verify the path/misc database operations
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseOperationCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets the database operation.
        /// </summary>
        /// <value>The database operation.</value>
        [DataMember]
        public DatabaseOperation DatabaseOperationType { get; private set; }

        /// <summary>
        /// Gets or sets the id of RecorderDotNet
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; set; }

        /// <summary>
        /// Gets or sets the id of the StorageDotNet
        /// </summary>
        [DataMember]
        public Guid StorageId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the ArchiveDotNet
        /// </summary>
        [DataMember]
        public Guid ArchiveId { get; set; }

        /// <summary>
        /// Gets or sets the path
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an existing [new] path should be verified
        /// </summary>
        [DataMember]
        public bool NewPath { get; set; }

        /// <summary>
        /// Gets or sets the archive definition for the ArchiveDotNet
        /// </summary>
        [DataMember]
        public string ArchiveDefinition { get; set; }

        /// <summary>
        /// The backing arrays are serialized directly and may be null. DeviceIds and TrackIds turn
        /// null into an empty sequence, so readers need no null check.
        /// </summary>
        [DataMember]
        private Guid[] _deviceIds;

        [DataMember]
        private Guid[] _trackIds;

        /// <summary>
        /// The setter is private, so outside the constructor only VerifyStorageAndArchiveOnline and
        /// VerifyAllStoragesOnline change this value.
        /// </summary>
        [DataMember]
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets deviceIds
        /// </summary>
        public IEnumerable<Guid> DeviceIds
        {
            [DebuggerStepThrough]
            get { return _deviceIds ?? Enumerable.Empty<Guid>(); }
        }
    
        /// <summary>
        /// Gets trackIds
        /// </summary>
        public IEnumerable<Guid> TrackIds
        {
            [DebuggerStepThrough]
            get { return _trackIds ?? Enumerable.Empty<Guid>(); }
        }

        [DataMember]
        public bool Recursive { get; private set; }

        /// <summary>
        /// Leaves every member at its default: the operation is the enum's default value, the ids
        /// are Guid.Empty, and the id arrays are null.
        /// </summary>
        public DatabaseOperationCommand()
        {
        }
        internal DatabaseOperationCommand(DatabaseOperation databaseOperationType,
            Guid recorderId,
            Guid storageId,
            Guid archiveId,
            string path,
            bool newPath,
            string archiveDefinition,
            Guid deviceId,
            Guid[] deviceIds,
            Guid[] trackIds,
            bool recursive)
        {
            DatabaseOperationType = databaseOperationType;
            RecorderId = recorderId;
            StorageId = storageId;
            ArchiveId = archiveId;
            Path = path;
            NewPath = newPath;
            ArchiveDefinition = archiveDefinition;
            DeviceId = deviceId;
            _deviceIds = deviceIds;
            _trackIds = trackIds;
            Recursive = recursive;
        }

        /// <summary>
        /// Replaces the array reference without copying it, so later changes to the caller's array
        /// show through DeviceIds.
        /// </summary>
        public void ReplaceDeviceIds(Guid[] deviceIds)
        {
            _deviceIds = deviceIds;
        }

        /// <summary>
        /// The setup methods do not reset fields they don't use. Calling VerifyPath on an instance
        /// that was set up for another operation keeps that operation's ArchiveId, DeviceId and id
        /// arrays.
        /// </summary>
        public void VerifyPath(
            Guid recorderId,
            Guid storageId,
            string path,
            bool newPath
        )
        {
            DatabaseOperationType = DatabaseOperation.VerifyPath;
            RecorderId = recorderId;
            StorageId = storageId;
            Path = path;
            NewPath = newPath;
        }

        public void VerifyNewArchivePath(
            Guid recorderId,
            Guid archiveId,
            string path,
            bool newPath
        )
        {
            DatabaseOperationType = DatabaseOperation.VerifyNewArchivePath;
            RecorderId = recorderId;
            ArchiveId = archiveId;
            Path = path;
            NewPath = newPath;
        }
    
        public void VerifyStorageAndArchiveOnline(
            Guid recorderId,
            Guid deviceId,
            Guid storageId,
            Guid archiveId
        )
        {
            DatabaseOperationType = DatabaseOperation.VerifyStorageAndArchiveOnline;
            RecorderId = recorderId;
            DeviceId = deviceId;
            StorageId = storageId;
            ArchiveId = archiveId;
        }

        public void VerifyAllStoragesOnline(
            Guid recorderId
        )
        {
            // Uses the same operation kind as VerifyStorageAndArchiveOnline. The all-empty device,
            // storage and archive ids are the only thing that tells this request apart.
            DatabaseOperationType = DatabaseOperation.VerifyStorageAndArchiveOnline;
            RecorderId = recorderId;
            DeviceId = Guid.Empty;
            StorageId = Guid.Empty;
            ArchiveId = Guid.Empty;
        }

        public void GetDiskUsageInformationDevicesPerStorage(
            Guid recorderId, IEnumerable<Guid> deviceIds)
        {
            DatabaseOperationType = DatabaseOperation.DiskUsageInformationTablesPerStorage;
            RecorderId = recorderId;
            // A null sequence keeps whatever _deviceIds already held instead of clearing it. A
            // non-null one is copied into a new array, so later changes to the source do not reach
            // the command.
            if (deviceIds != null)
                _deviceIds = deviceIds.ToArray();
        }

        public void FilterTrackIdsToThoseWithoutMediaOnRecorder(
            Guid recorderId, Guid[] trackIds)
        {
            DatabaseOperationType = DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder;
            RecorderId = recorderId;
            // Stored by reference, and null is accepted; TrackIds then reads as empty.
            _trackIds = trackIds;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
