/*
 * Holds the recording server and storage a repair task works on, read from the task's properties
 * after the base contract is applied.
 */
using System;

namespace VideoOS.Management.Client
{
    public class RepairingTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }
        
        internal RepairingTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        internal override bool SetDataContract(Proxy.IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract))
            {
                string value;
                
                // idRecorder is optional; without it the task's 'target' property is taken as the
                // recording server id, and that one must exist or GetPropertyValue throws.
                if (TryGetProperty("idRecorder", out value))
                {
                    RecordingServerId = new Guid(value);
                }
                else
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));
                }

                StorageId = new Guid(GetPropertyValue("idStorage"));
                
                return true;
            }

            return false;
        }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskRepairing; }
        }

        public override string EntityName
        {
            get
            {
                // Resolved again on every read, so the name follows the current server; an
                // unresolved server gives an empty string.
                var recordingServer = GetRecordingServerObject(RecordingServerId);
                if (recordingServer == null) return String.Empty;

                return recordingServer.Name;
            }
        }
    }
}
