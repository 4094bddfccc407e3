using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Move Archive
    /// </summary>
    [EntityName("TaskMoveArchiveStorage")]
    public class MoveArchiveTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a MoveArchiveTask
        /// </summary>
        internal MoveArchiveTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the Id of the recording server in the task.</summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>Get the Id of the storage added in the task.</summary>
        public Guid StorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorage");

        /// <summary>Get the Id of the archive added in the task.</summary>
        public Guid ArchiveId => GetNestedPropertyValue<Guid>("InputParameters", "idArchive");

        /// <summary>Get the Name of the archive added in the task.</summary>
        public string ArchiveName => GetNestedPropertyValue<string>("InputParameters", "archiveName");

        /// <summary>Get the path to the target in the task.</summary>
        public string TargetPath => GetNestedPropertyValue<string>("InputParameters", "pathTarget");

        /// <summary>Get the folder to the target in the task.</summary>
        public string TargetFolder => GetNestedPropertyValue<string>("InputParameters", "folderTarget");

        /// <summary>Get the path to the source in the task.</summary>
        public string SourcePath => GetNestedPropertyValue<string>("InputParameters", "pathSource");

        /// <summary>Get the id of the Bank for the source in the task.</summary>
        internal string SourceBankId => GetNestedPropertyValue<string>("InputParameters", "bankIdSource");

        /// <summary>Get the id of the Bank for the target in the task.</summary>
        internal string TargetBankId => GetNestedPropertyValue<string>("InputParameters", "bankIdTarget");

        /// <summary>Get the folder to the source in the task.</summary>
        public string SourceFolder => GetNestedPropertyValue<string>("InputParameters", "folderSource");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskMoveArchiveStorage;

        /// <inheritdoc/>
        public override string EntityName => GetNestedPropertyValue<string>("InputParameters", "archiveName");

        /// <summary>
        /// Only the archive id and target path are sent. The source, bank and folder values are
        /// filled in by the server's task data.
        /// </summary>
        internal static MoveArchiveTask StartNew(IVmoRepositories repositories, Guid archiveId, string targetPath)
        {
            // A new task with an empty id and properties, created on the server below.
            var task = new MoveArchiveTask(string.Empty, new VmoPropertyCollection(), repositories);

            // Specify action parameters
            task.SetNestedPropertyValue<string>("InputParameters", "idArchive", archiveId.ToString().ToUpperInvariant());
            // targetPath must not be null. Calling ToString on a string returns the same value.
            task.SetNestedPropertyValue<string>("InputParameters", "pathTarget", targetPath.ToString());


            // Create will also send task create command to server
            task.CreateObject(task);

            // The move continues on the server. Progress is tracked through Status.
            return task;
        }
    }
}
