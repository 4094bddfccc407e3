/*
 * Wraps a server job that changes the encryption password of a recording storage. StartNew sends
 * the storage id with the old and new passwords through the management server proxy, wraps the
 * TaskInfo the server returns and marks it Existing. A task can also be built from a key and state
 * for the collection, or from a TaskInfo already in hand through the internal constructors for
 * either parent type. SetDataContract reads the recorder and storage ids, then looks up the
 * storage's name on the recording server.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class SetEncryptionPasswordTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public string StorageName { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskSetEncryptionPassword; }
        }

        public override string EntityName
        {
            // Returns an empty string while StorageName is null, which is the case when the
            // storage lookup found nothing.
            get { return StorageName ?? String.Empty; }
        }
 
        internal static SetEncryptionPasswordTask StartNew(ManagementServer parent, Guid recordingStorageId,
                                                           string oldPassword, string newPassword)
        {
            return StartNew((VmoObject) parent, recordingStorageId, oldPassword, newPassword);
        }
 
        internal static SetEncryptionPasswordTask StartNew(RecordingServer parent, Guid recordingStorageId,
                                                           string oldPassword, string newPassword)
        {
            return StartNew((VmoObject) parent, recordingStorageId, oldPassword, newPassword);
        }

        private static SetEncryptionPasswordTask StartNew(VmoObject parent, Guid recordingStorageId, string oldPassword, string newPassword)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // Both passwords are forwarded unchanged; their content is not checked here.
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().ChangeRecordingStorageEncryptionPassword(recordingStorageId.ToString(), oldPassword, newPassword);
            SetEncryptionPasswordTask taskObject = new SetEncryptionPasswordTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal SetEncryptionPasswordTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }
 
        /// <summary>
        /// Wraps an existing TaskInfo without sending any request; the parent type only selects the
        /// overload, since both cast to VmoObject.
        /// </summary>
        internal SetEncryptionPasswordTask(ManagementServer parent, TaskInfo taskInfo)
            : this((VmoObject) parent, taskInfo)
        {
        }

        internal SetEncryptionPasswordTask(RecordingServer parent, TaskInfo taskInfo)
            : this((VmoObject) parent, taskInfo)
        {
        }
        
        private SetEncryptionPasswordTask(VmoObject parent, TaskInfo taskInfo)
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
                // idRecorder wins when present, and otherwise target supplies the recording server
                // id.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }

                // The storage id must parse as a GUID before the lookup, since it is the key into
                // RecordingStorages.
                StorageId = new Guid(GetPropertyValue("idStorage"));
                try
                {
                    // A null recording server or storage leaves StorageName unset; a VmoException
                    // from the lookup is rethrown as an InternalVmoException naming this task
                    // type.
                    RecordingServer recordingServerObj = GetRecordingServerObject(RecordingServerId);
                    if (recordingServerObj != null)
                    {
                        RecordingStorage recordingStorage = recordingServerObj.RecordingStorages[StorageId];
                        if (recordingStorage != null)
                        {
                            StorageName = recordingStorage.Name;
                        }
                    }
                }
                catch (VmoException)
                {
                    throw new InternalVmoException("Recording storage name not found for SetEncryptionPasswordTask object");
                }
                return true;
            }
            return false;
        }
    }
}
