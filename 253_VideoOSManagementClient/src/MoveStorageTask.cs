using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents an asynchronous task of MoveRecordingStorage
    /// </summary>
    public class MoveStorageTask : AsyncTaskBase
    {
        /// <summary>
        /// The recording server id the recording storage moved to.
        /// </summary>
        public Guid RecordingServerId { get; private set; }

        /// <summary>
        /// The moved recording storage id
        /// </summary>
        public Guid StorageId { get; private set; }

        /// <summary>
        /// The moved recording storage name
        /// </summary>
        public string StorageName { get; private set; }

        /// <summary>
        /// The source path that moved from
        /// </summary>
        public string SourcePath { get; private set; }

        /// <summary>
        /// the target path that moved to
        /// </summary>
        public string TargetPath { get; private set; }

        /// <summary>
        /// One off name of the task
        /// </summary>
        public override string Name => VideoOS.Management.Client.Properties.Resources.TaskMoveRecordingStorage;

        /// <summary>
        /// The name of the task type
        /// </summary>
        public override string EntityName => StorageName ?? string.Empty;

        internal static MoveStorageTask StartNew(ManagementServer parent, Guid recordingStorageId, string targetPath)
        {
            // The cast selects the private VmoObject overload. Without it, the call would bind to
            // this same method and recurse.
            return StartNew((VmoObject)parent, recordingStorageId, targetPath);
        }

        internal static MoveStorageTask StartNew(RecordingServer parent, Guid recordingStorageId, string targetPath)
        {
            return StartNew((VmoObject)parent, recordingStorageId, targetPath);
        }

        private static MoveStorageTask StartNew(VmoObject parent, Guid recordingStorageId, string targetPath)
        {

            if (parent == null)
                throw new System.ArgumentNullException("parent");

            // Whichever parent type is given, the move is always requested through the
            // ManagementServerClient proxy.
            var taskInfo = parent.GetProxy<ManagementServerClient>().MoveRecordingStorage(recordingStorageId.ToString(), targetPath);
  
            var instance = new MoveStorageTask(parent, taskInfo);
            // The task already exists on the server once started, so it is marked Existing.
            instance.SetState(VmoObjectState.Existing);
            return instance;
        }

        internal MoveStorageTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        private MoveStorageTask(VmoObject parent, TaskInfo taskInfo)
        {
            if (parent == null)
                throw new System.ArgumentNullException("parent");
            Parent = parent;
            SetDataContract(taskInfo);
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract))
            {
               string target;
               // The recorder id is read from "idRecorder" when present, otherwise from "target".
               // The value must be a Guid string, or the Guid constructor throws.
               if(TryGetProperty("idRecorder", out target))
               {
                   RecordingServerId = new Guid(target);
               }
               else
               {
                   RecordingServerId = new Guid(GetPropertyValue( "target"));
               }

               StorageId =  new Guid(GetPropertyValue("idStorage"));
               StorageName = GetPropertyValue("storageName");
               SourcePath = GetPropertyValue("pathSource");
               TargetPath = GetPropertyValue( "pathTarget");

               return true;
            }
            // Returns false when the base rejects the contract. The task properties then keep
            // their earlier values.
            return false;
        }
    }
}
