/*
 * Lists the server's asynchronous tasks and turns each one into the matching task class.
 * GetDataContractObjects fetches all task contracts from the management server proxy.
 * GetVmoObjectInstance chooses the subclass to build from the task type carried in each item's
 * key.
 */
using System;
using System.Runtime.CompilerServices;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class ServerTaskCollection : SimpleVmoObjectCollectionBase<AsyncTaskBase>
    {
        /// <summary>
        /// Null when the collection's parent is not a ManagementServer, since the cast uses as.
        /// </summary>
        public ManagementServer Parent
        {
            get
            {
                return ParentInstance as ManagementServer;
            }
        }

        internal ServerTaskCollection(VmoObject parentInstance) : base(parentInstance)
        {
        }

        /// <summary>
        /// Return a new instance of a vmo object for the item
        /// </summary>
		protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
		{
            // Only a TaskObjectKey carries a task type, so only such a key can reach the switch.
            TaskObjectKey taskObjectKey = key as TaskObjectKey;
            if (taskObjectKey != null)
            {
                // Matching is exact and case-sensitive; for example, "Database.MoveDeviceDb" gives
                // a MoveDeviceTask, while "database.movedevicedb" matches no case.
                switch (taskObjectKey.TaskType)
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
            // A task type with no case, such as an unrecognised string from the server, ends in an
            // InternalVmoException whose message includes that type.
            throw new InternalVmoException (String.Format("Unknown TaskType of task: {0}", taskObjectKey.TaskType));
        }

        /// <summary>
        /// Return the proxy data objects
        /// </summary>
        protected override IDataContract[] GetDataContractObjects()
        {
            // All tasks are requested in a single QueryTasks call through the parent's proxy.
            return Parent.GetProxy<ManagementServerClient>().QueryTasks();
        }
    }
}
