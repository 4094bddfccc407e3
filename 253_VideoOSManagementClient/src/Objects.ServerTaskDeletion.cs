/*
 * Wraps a server job that deletes a recording storage. StartNew works from either a management
 * server or a recording server parent. It sends the request through the management server proxy,
 * wraps the returned TaskInfo and marks it Existing, while the collection constructor creates the
 * task from a key and state. SetDataContract copies the recorder id, storage id, name and path out
 * of the task's properties. It does no storage lookup, so EntityName is simply the storage name
 * the server reported.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class DeleteStorageTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public string StorageName { get; private set; }

        public string StoragePath { get; private set; }


        public string[] archiveStorages { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskDeleteStorage; }
        }

        public override string EntityName
        {
            // The null-coalescing keeps EntityName non-null before SetDataContract has set
            // StorageName.
            get { return StorageName ?? String.Empty; }
        }

        internal static DeleteStorageTask StartNew(ManagementServer parent, Guid recordingStorageId, bool deleteIfOffline)
        {
            return StartNew((VmoObject)parent, recordingStorageId, deleteIfOffline);
        }

        internal static DeleteStorageTask StartNew(RecordingServer parent, Guid recordingStorageId, bool deleteIfOffline)
        {
            return StartNew((VmoObject)parent, recordingStorageId, deleteIfOffline);
        }

        private static DeleteStorageTask StartNew(VmoObject parent, Guid recordingStorageId, bool deleteIfOffline)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // The storage id is sent in its string form, and deleteIfOffline is forwarded as
            // given.
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().DeleteRecordingStorage(recordingStorageId.ToString(), deleteIfOffline);
            DeleteStorageTask taskObject = new DeleteStorageTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal DeleteStorageTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        private DeleteStorageTask(VmoObject parent, TaskInfo taskInfo)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            Parent = parent;
            SetDataContract(taskInfo);
        }


        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract))
            {
                string idRecorderString; // Older version do not contain idRecorder 
                // idRecorder is preferred, and otherwise the id is read from target. A value that
                // is not a GUID makes the Guid constructor throw, so SetDataContract stops before
                // the later properties are set.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }
                StorageId = new Guid(GetPropertyValue("idStorage"));
                StorageName = GetPropertyValue("storageName");
                StoragePath = GetPropertyValue("storagePath");
                return true;
            }
            return false;
        }
    }
}
