using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Delete Storage
    /// </summary>
    [EntityName("TaskDeleteStorage")]
    public class DeleteStorageTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a DeleteStorageTask
        /// </summary>
        internal DeleteStorageTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Id of the recording server in the task.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the Id of the storage added in the task.</summary>
        public Guid StorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorage");

        /// <summary>Get the Name of the storage added in the task.</summary>
        public string StorageName => GetNestedPropertyValue<string>("InputParameters", "storageName");

        /// <summary>Get the path to the storage added in the task.</summary>
        public string StoragePath => GetNestedPropertyValue<string>("InputParameters", "storagePath");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskDeleteStorage;

        /// <inheritdoc/>
        public override string EntityName => StorageName;

        /// <summary>
        /// Only the storage id and the offline flag are sent. The recorder id, name and path come
        /// back from the server in the task's properties.
        /// </summary>
        internal static DeleteStorageTask StartNew(IVmoRepositories repositories, Guid recordingStorageId, bool deleteIfOffline)
        {
            // A new client-side task with an empty internal id. It is not on the server until
            // CreateObject runs.
            var task = new DeleteStorageTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "idStorage", recordingStorageId.ToString().ToUpperInvariant());
            // This is stored as a bool, unlike the other flags in these tasks, which are read back
            // as int.
            task.SetNestedPropertyValue<bool>("InputParameters", "deleteIfOffline", deleteIfOffline);

            // Create will also send task create command to server
            task.CreateObject(task);

            // The storage deletion continues on the server after this method returns.
            return task;
        }
    }
}
