using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task that is responsible for deleting a archive (from a <see cref="RecordingStorage"/>)
    /// </summary>
    [EntityName("TaskDeleteArchive")]
    public class DeleteArchiveTask : AsyncTask
    {
        internal DeleteArchiveTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the recording server id (just for historical reference).
        /// </summary>
        public Guid RecordingServerId => GetNestedPropertyValue<Guid>("InputParameters", "idRecorder");

        /// <summary>
        /// Gets the storage id (just for historical reference).
        /// </summary>
        public Guid StorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorage");

        /// <summary>
        /// Gets the archive id of the the archive that is going to be deleted.
        /// </summary>
        public Guid ArchiveId => GetNestedPropertyValue<Guid>("InputParameters", "idArchive");

        /// <summary>
        /// Gets the archive name (just for historical reference).
        /// </summary>
        public string ArchiveName => GetNestedPropertyValue<string>("InputParameters", "archiveName");

        /// <summary>
        /// Gets the archive path (just for historical reference).
        /// </summary>
        public string ArchivePath => GetNestedPropertyValue<string>("InputParameters", "archivePath");

        /// <summary>
        /// Gets the archive folder (just for historical reference).
        /// </summary>
        public string ArchiveFolder => GetNestedPropertyValue<string>("InputParameters", "archiveFolder");

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return TaskResources.TaskDeleteArchive; }
        }

        /// <summary>
        /// Gets the name of the entity (the archive being deleted) the task is operating on.
        /// </summary>
        public override string EntityName
        {
            get { return ArchiveName; }
        }

        internal static DeleteArchiveTask StartNew(IVmoRepositories repositories, Guid archiveStorageId, bool deleteIfOffline)
        {
            // It's confusing to have a property like this in our API as it's a lower case guid.
            // But we just adhere to what happens in MC.
            string archiveIdAsXml = archiveStorageId.ToString().ToUpperInvariant();

            DeleteArchiveTask task = new DeleteArchiveTask(string.Empty, new VmoPropertyCollection(), repositories);

            task.SetNestedPropertyValue("InputParameters", "idArchive", archiveIdAsXml);
            // deleteIfOffline is sent as a boolean input parameter; only the archive id is sent,
            // and the server works out the recorder and storage.
            task.SetNestedPropertyValue("InputParameters", "deleteIfOffline", deleteIfOffline);

            task.CreateObject((NonCachedVmoObject)task);

            return task;
        }
    }
}
