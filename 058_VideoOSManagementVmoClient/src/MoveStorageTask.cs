using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Move Storage
    /// </summary>
    [EntityName("TaskMoveRecordingStorage")]
    public class MoveStorageTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a MoveStorageTask
        /// </summary>
        internal MoveStorageTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Id of the recording server in the task.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the Id of the storage added in the task.</summary>
        public Guid StorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorage");

        /// <summary>Get the Name of the storage added in the task.</summary>
        public string StorageName => GetNestedPropertyValue<string>("InputParameters", "storageName");

        /// <summary>Get the path to the target in the task.</summary>
        public string TargetPath => GetNestedPropertyValue<string>("InputParameters", "pathTarget");

        /// <summary>Get the path to the source in the task.</summary>
        public string SourcePath => GetNestedPropertyValue<string>("InputParameters", "pathSource");

        /// <summary>Get the id of the Bank for the source in the task.</summary>
        internal string SourceBankId => GetNestedPropertyValue<string>("InputParameters", "bankIdSource");

        /// <summary>Get the id of the Bank for the target in the task.</summary>
        internal string TargetBankId => GetNestedPropertyValue<string>("InputParameters", "bankIdTarget");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskMoveRecordingStorage;

        /// <inheritdoc/>
        public override string EntityName => GetNestedPropertyValue<string>("InputParameters", "storageName");

        /// <summary>
        /// Only the storage id and target path are sent. The source path and bank ids come from the
        /// server.
        /// </summary>
        internal static MoveStorageTask StartNew(IVmoRepositories repositories, Guid recordingStorageId, string targetPath)
        {
            // A new task with an empty id, created on the server below.
            var task = new MoveStorageTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "idStorage", recordingStorageId.ToString().ToUpperInvariant());
            // targetPath must not be null, because calling ToString on null throws.
            task.SetNestedPropertyValue<string>("InputParameters", "pathTarget", targetPath.ToString());


            // Create will also send task create command to server
            task.CreateObject(task);

            // The storage move continues on the server after this method returns.
            return task;
        }
    }
}
