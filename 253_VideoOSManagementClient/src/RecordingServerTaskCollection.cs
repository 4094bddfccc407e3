/*
 * Lists the asynchronous tasks of one recording server and turns each entry into the task class
 * matching its type. GetDataContractObjects asks the management server proxy for the tasks of the
 * parent recording server. GetVmoObjectInstance maps each TaskObjectKey's TaskType string to a
 * concrete AsyncTaskBase subclass.
 */
using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class RecordingServerTaskCollection : SimpleVmoObjectCollectionBase<AsyncTaskBase>
    {
        public RecordingServer Parent
        {
            // Null when the collection was built under anything other than a RecordingServer.
            get { return ParentInstance as RecordingServer; }
        }
        
        internal RecordingServerTaskCollection(VmoObject parentInstance) : base(parentInstance) {}

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            var taskKey = key as TaskObjectKey;
            if (taskKey != null)
            {
                // TaskType strings are matched exactly and case-sensitively; for example, a key
                // with TaskType 'Database.Archiving' becomes an ArchivingTask, and a new kind of
                // task needs its own case here.
                switch (taskKey.TaskType)
                {
                    case "Database.TruncateDeviceStorage":
                        return new TruncateDeviceStorageTask(this, key, state);
                    case "Database.DeleteArchive":
                        return new DeleteArchiveTask(this, key, state);
                    case "Database.DeleteStorage":
                        return new DeleteStorageTask(this, key, state);
                    case "Database.MoveArchive":
                        return new MoveArchiveTask(this, key, state);
                    case "Database.MoveStorage":
                        return new MoveStorageTask(this, key, state);
                    case "Database.MoveDeviceDb":
                        return new MoveDeviceTask(this, key, state);
                    case "Database.SetEncryptionPassword":
                        return new SetEncryptionPasswordTask(this, key, state);
                    case "Database.SetEncryptionMethod":
                        return new SetEncryptionMethodTask(this, key, state);
                    case "Database.Archiving":
                        return new ArchivingTask(this, key, state);
                    case "Database.Repairing":
                        return new RepairingTask(this, key, state);
                    case "DatabaseUpgrade.UpgradeTo40MoveDevice":
                        return new UpgradeTo40MoveDevice(this, key, state);
                    case "Edge.StorageRetrieval":
                        return new RequestEdgeStorageTask(this, key, state);
                }
            }

            // Reached for any TaskType not listed above; the message carries the unmatched type
            // string.
            throw new InternalVmoException(String.Format("Unknown TaskType of task: {0}", taskKey.TaskType));
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // The parent's Id is passed in its default string form to select that server's tasks.
            return Parent.GetProxy<ManagementServerClient>().QueryTasksByRecordingServer(Parent.Id.ToString());
        }
    }
}
