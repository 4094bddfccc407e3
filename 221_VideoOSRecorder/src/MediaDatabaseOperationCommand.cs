/*
 * Describes one media database operation for the recording server, including which storage it
 * targets. The constructor is private, so the only way to build one is a static factory. Each
 * factory sets Operation plus the ids, path or archive definition that operation uses. Properties
 * a factory does not set stay at Guid.Empty or null, and the handler reads only the fields that
 * match Operation.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal sealed class MediaDatabaseOperationCommand : CommandBase
    {
        private MediaDatabaseOperationCommand()
        {
        }

        public MediaDatabaseOperation Operation { get; private set; }

        public Guid RecordingStorageId { get; private set; }

        public Guid ArchiveStorageId { get; private set; }

        public string Path { get; private set; }

        public string ArchiveDefinition { get; private set; }

        /// <summary>
        /// Only the recording storage id is set; the handler rereads the full storage configuration
        /// by that id.
        /// </summary>
        public static MediaDatabaseOperationCommand ApplyRecordingStorageConfiguration(Guid recordingStorageId)
        {
            MediaDatabaseOperationCommand command = new MediaDatabaseOperationCommand();
            command.Operation = MediaDatabaseOperation.ApplyRecordingStorageConfiguration;
            command.RecordingStorageId = recordingStorageId;
            return command;
        }

        public static MediaDatabaseOperationCommand UpdateRecordingtorageName(Guid recordingStorageId)
        {
            MediaDatabaseOperationCommand command = new MediaDatabaseOperationCommand();
            command.Operation = MediaDatabaseOperation.UpdateRecordingStorageName;
            command.RecordingStorageId = recordingStorageId;
            return command;
        }

        /// <summary>
        /// Both ids are stored, though only the archive id is used when the operation is carried
        /// out.
        /// </summary>
        public static MediaDatabaseOperationCommand UpdateArchiveStorageName(Guid recordingStorageId, Guid archiveStorageId)
        {
            MediaDatabaseOperationCommand command = new MediaDatabaseOperationCommand();
            command.Operation = MediaDatabaseOperation.UpdateArchiveStorageName;
            command.RecordingStorageId = recordingStorageId;
            command.ArchiveStorageId = archiveStorageId;
            return command;
        }

        /// <summary>
        /// The path is where the storage database is created; the handler rejects a null or empty
        /// path.
        /// </summary>
        public static MediaDatabaseOperationCommand CreateStorage(Guid recordingStorageId, string storagePath)
        {
            MediaDatabaseOperationCommand command = new MediaDatabaseOperationCommand();
            command.Operation = MediaDatabaseOperation.CreateStorage;
            command.RecordingStorageId = recordingStorageId;
            command.Path = storagePath;
            return command;
        }

        /// <summary>
        /// archiveDefinition is parsed by the handler, which needs a non-empty path from it. The
        /// archive must also appear in the recording storage's configuration.
        /// </summary>
        public static MediaDatabaseOperationCommand CreateArchive(Guid recordingStorageId, Guid archiveStorageId, string archiveDefinition)
        {
            MediaDatabaseOperationCommand command = new MediaDatabaseOperationCommand();
            command.Operation = MediaDatabaseOperation.CreateArchive;
            command.RecordingStorageId = recordingStorageId;
            command.ArchiveStorageId = archiveStorageId;
            command.ArchiveDefinition = archiveDefinition;
            return command;
        }
    }
}
