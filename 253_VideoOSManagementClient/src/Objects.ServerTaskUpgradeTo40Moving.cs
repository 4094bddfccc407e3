/*
 * Represents a device-moving step of a media database upgrade, as the server lists it. It has no
 * StartNew, so it is only created from a key and state. SetDataContract reads the recorder,
 * storage and device ids plus the device name and source path from the task's properties.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class UpgradeTo40MoveDevice : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }
        



        public Guid DeviceId { get; private set; }

        public string DeviceName { get; private set; }

        public string SourcePath { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskUpgradingMediaDbDevice; }
        }

        public override string EntityName
        {
            // Falls back to an empty string when no device name has been read.
            get { return DeviceName ?? String.Empty; }
        }




        internal UpgradeTo40MoveDevice(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract))
            {
                string idRecorderString; // Older version do not contain idRecorder 
                // Prefers idRecorder and otherwise reads the id from target.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }
                
                StorageId = new Guid(GetPropertyValue("idStorage"));
                // Each id must be GUID text, or the Guid constructor throws.
                DeviceId = new Guid(GetPropertyValue("idDevice"));
                DeviceName = GetPropertyValue("deviceName");
                SourcePath = GetPropertyValue("sourcePath");
                return true;
            }
            return false;
        }
    }
}
