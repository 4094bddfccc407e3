using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a server side task that is responsible for archiving recorded footage that has reached its archiving schedule.
    /// </summary>
    [EntityName("TaskArchiving")]
    public class ArchivingTask : AsyncTask
    {
        /// <summary>
        /// Holds the resolved display name after the first lookup; that lookup may walk every
        /// storage on the recording server.
        /// </summary>
        private string entityName;

        internal ArchivingTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : base(internalId, objectProperties, repositories)
        {
        }

        /// <summary>
        /// Gets the recording server that performed the archiving.
        /// </summary>
        public RecordingServer RecordingServer => GetVMOObjectById<RecordingServer>(GetNestedPropertyValue<string>("InputParameters", "idRecorder"));

        /// <summary>
        /// Gets the recording storage that the archiving was made from.
        /// </summary>
        public Guid SourceStorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorageSource");

        /// <summary>
        /// Gets the archive (A <see cref="ArchiveStorage"/> object) that the archiving was made to.
        /// </summary>
        public Guid TargetStorageId => GetNestedPropertyValue<Guid>("InputParameters", "idStorageTarget");

        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        public override string Name
        {
            get { return TaskResources.TaskArchiving; }
        }

        /// <summary>
        /// Gets the name identifying the target (archives destination).
        /// </summary>
        public override string EntityName
        {
            get
            {
                // The name is looked up once and then kept; a storage renamed later does not
                // change the name of an existing task object.
                if (entityName == null)
                {
                    ArchiveStorage archive = GetTargetArchive();
                    if (archive != null)
                        entityName = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", archive.RecordingStorage.Name, archive.Name);
                    else
                    {
                        //Maybe we could not find it because the archive was deleted after the archiving job.
                        RecordingStorage storage = GetStorageOfBank(SourceStorageId);
                        if (storage != null)
                            entityName = storage.Name;
                        else
                            entityName = TaskResources.NameOfUnknownStorage;
                    }
                }
                return entityName;
            }
        }

        /// <summary>
        /// For backward compatibility (1.0 servers) We have to do it ourselves.
        /// </summary>
        private ArchiveStorage GetTargetArchive()
        {
            // Servers older than v7.0 cannot look an archive up by id, so the code searches every
            // storage of the recording server for it.
            if (ServerVersion < ServerVersions.v7_0)
            {
                var id = TargetStorageId;
                foreach (RecordingStorage storage in RecordingServer.RecordingStorages)
                {
                    foreach (ArchiveStorage archive in storage.ArchiveStorages)
                    {
                        if (archive.Id == id)
                        {
                            return archive;
                        }
                    }
                }
                return null;
            }
            return GetVMOObjectById<ArchiveStorage>(TargetStorageId.ToString());
        }

        /// <summary>
        /// Finds the recording storage that owns the id, whether the id is the storage itself or
        /// one of its archives.
        /// </summary>
        private RecordingStorage GetStorageOfBank(Guid storageId)
        {
            foreach (RecordingStorage storage in RecordingServer.RecordingStorages)
            {
                if (storage.Id == storageId)
                {
                    return storage;
                }
                foreach (ArchiveStorage archive in storage.ArchiveStorages)
                {
                    if (archive.Id == storageId)
                    {
                        return storage;
                    }
                }
            }
            return null;
        }
    }
}
