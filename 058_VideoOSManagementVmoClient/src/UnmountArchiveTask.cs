using System;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to Unmount an FailOver Archive Storage and return it to main Recorder
    /// </summary>
    [EntityName("TaskUnmountArchiveStorage")]
    public class UnmountArchiveTask : AsyncTask
    {
        #region Constructors
        internal UnmountArchiveTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        /// <summary>
        /// ImageServerId of recorder
        /// </summary>
        public Guid RecordingServerId { get { return GetNestedInputPropertyValue<Guid>("idRecorder"); } }

        /// <summary>
        /// ImageServerId of recording storage
        /// </summary>
        public Guid StorageId { get { return GetNestedInputPropertyValue<Guid>("idStorage"); } }

        /// <summary>
        /// ImageServerId of archive
        /// </summary>
        public Guid ArchiveId { get { return GetNestedInputPropertyValue<Guid>("idArchive"); } }

        /// <summary>
        /// Name of archive
        /// </summary>
        public string ArchiveName { get { return GetNestedInputPropertyValue<string>("archiveName"); } }

        /// <summary>
        /// Path of the state
        /// </summary>
        public string Path { get { return GetNestedInputPropertyValue<string>("path"); } }

        /// <summary>
        /// Folder of the storage
        /// </summary>
        public string Folder { get { return GetNestedInputPropertyValue<string>("folder"); } }

        /// <summary>
        /// Kept as a string and internal, unlike the Guid ids exposed above.
        /// </summary>
        internal string BankId { get { return GetNestedInputPropertyValue<string>("bankId"); } }

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskUnmountArchiveStorage;
            }
        }

        /// <summary>
        /// Name of the Archive
        /// </summary>
        public override string EntityName
        {
            get
            {
                return ArchiveName;
            }
        }
    }
}
