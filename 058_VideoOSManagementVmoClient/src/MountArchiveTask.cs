using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class represents a task that asynchronously can Mount Archive
    /// </summary>
    [EntityName("TaskMountArchiveStorage")]
    public class MountArchiveTask : AsyncTask
    {
        /// <summary>
        /// Instantiate a MountArchiveTask
        /// </summary>
        internal MountArchiveTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories)
            : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>Get the recorden server Id</summary>
        public Guid RecordingServerId => GetNestedInputPropertyValue<Guid>("idRecorder");

        /// <summary>Get the storage Id</summary>
        public Guid StorageId => GetNestedInputPropertyValue<Guid>("idStorage");

        /// <summary>Get the archive Id</summary>
        public Guid ArchiveId => GetNestedInputPropertyValue<Guid>("idArchive");

        /// <summary>Get the archive name</summary>
        public string ArchiveName => GetNestedInputPropertyValue<string>("archiveName");

        /// <summary>Get the target path</summary>
        public string Path => GetNestedInputPropertyValue<string>("path");

        /// <summary>Get the target folder</summary>
        public string Folder => GetNestedInputPropertyValue<string>("folder");

        /// <summary>Get the bank id</summary>
        internal string BankId => GetNestedInputPropertyValue<string>("bankId");

        /// <inheritdoc/>
        public override string Name => TaskResources.TaskMountArchiveStorage;

        /// <inheritdoc/>
        public override string EntityName => ArchiveName;
    }
}
