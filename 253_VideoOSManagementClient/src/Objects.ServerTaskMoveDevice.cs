/*
 * Wraps a server job that moves a device's recording database to another storage. StartNew sends
 * the device id, the target storage id and the moveData flag through the management server proxy.
 * It wraps the TaskInfo the server returns and marks it Existing, while tasks loaded through the
 * collection come in through the key-and-state constructor. SetDataContract turns the task's
 * string properties into ids, a device name and a boolean.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class MoveDeviceTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public Guid DeviceId { get; private set; }

        public string DeviceName { get; private set; }

        public Guid TargetStorageId { get; private set; }

        public bool MoveData { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskMoveDevice; }
        }

        public override string EntityName
        {
            get { return DeviceName ?? String.Empty; }
        }

        internal static MoveDeviceTask StartNew(ManagementServer parent, Guid deviceId, Guid targetStorageId, bool moveData)
        {
            return StartNew((VmoObject)parent, deviceId, targetStorageId, moveData);
        }

        internal static MoveDeviceTask StartNew(RecordingServer parent, Guid deviceId, Guid targetStorageId, bool moveData)
        {
            return StartNew((VmoObject)parent, deviceId, targetStorageId, moveData);
        }

        /// <summary>
        /// Both overloads upcast to VmoObject so this body handles either parent; a null parent is
        /// rejected before any server call, and both ids are then sent in string form.
        /// </summary>
        private static MoveDeviceTask StartNew(VmoObject parent, Guid deviceId, Guid targetStorageId, bool moveData)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().ChangeDeviceRecordingStorage(deviceId.ToString(), targetStorageId.ToString(), moveData);
            MoveDeviceTask taskObject = new MoveDeviceTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal MoveDeviceTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        private MoveDeviceTask(VmoObject parent, TaskInfo taskInfo)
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
                // Falls back to the target property when idRecorder is absent.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }
                
                // StorageId and TargetStorageId come from separate properties, idStorage and
                // idStorageTarget, and each must parse as a GUID or the Guid constructor throws.
                StorageId = new Guid(GetPropertyValue("idStorage"));
                DeviceId = new Guid(GetPropertyValue("idDevice"));
                DeviceName = GetPropertyValue("deviceName");
                TargetStorageId = new Guid(GetPropertyValue("idStorageTarget"));
                // Only the text "1" gives true; "0", "true" or any other value gives false, and
                // ignoring case changes nothing for a digit.
                MoveData = GetPropertyValue("moveData").Equals("1", StringComparison.OrdinalIgnoreCase);
                return true;
            }
            return false;
        }
    }
}
