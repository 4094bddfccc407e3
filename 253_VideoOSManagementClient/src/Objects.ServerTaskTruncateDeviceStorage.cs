/*
 * Wraps a server job that truncates the stored media of one device. StartNew sends only the device
 * id through the management server proxy, wraps the TaskInfo the server returns and marks it
 * Existing, while listed tasks use the key-and-state constructor. SetDataContract reads the
 * recorder, storage and device ids and the device name, and EntityName reports that device name.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a media database truncation server task
    /// </summary>
    public class TruncateDeviceStorageTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public Guid DeviceId { get; private set; }

        public string DeviceName { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskTruncateDeviceStorage; }
        }

        public override string EntityName
        {
            // Returns an empty string until SetDataContract supplies a device name.
            get { return DeviceName ?? String.Empty; }
        }


        internal static TruncateDeviceStorageTask StartNew(ManagementServer parent, Guid deviceId)
        {
            return StartNew((VmoObject) parent, deviceId);
        }
 
        internal static TruncateDeviceStorageTask StartNew(RecordingServer parent, Guid deviceId)
        {
            return StartNew((VmoObject) parent, deviceId);
        }

        /// <summary>
        /// Shared body for both parent overloads: it rejects a null parent, then sends the device
        /// id in string form.
        /// </summary>
        private static TruncateDeviceStorageTask StartNew(VmoObject parent, Guid deviceId)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().TruncateDeviceStorage(deviceId.ToString());
            TruncateDeviceStorageTask taskObject = new TruncateDeviceStorageTask(parent, proxyObject);
            // Marked Existing as soon as the server has answered with its TaskInfo.
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal TruncateDeviceStorageTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        private TruncateDeviceStorageTask(VmoObject parent, TaskInfo taskInfo)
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
                // Reads idRecorder if present, else target, into RecordingServerId.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }

                // The storage and device ids must each parse as a GUID, or the Guid constructor
                // throws and DeviceName is never set.
                StorageId = new Guid(GetPropertyValue("idStorage"));
                DeviceId = new Guid(GetPropertyValue("idDevice"));
                DeviceName = GetPropertyValue("deviceName");
                return true;
            }
            return false;
        }
    }
}
