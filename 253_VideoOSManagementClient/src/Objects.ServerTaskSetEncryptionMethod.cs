/*
 * Wraps a server job that changes the encryption method of a recording storage. StartNew converts
 * the client EncryptionMethod to the proxy enum and sends it with the storage id and password
 * through the management server proxy. It then wraps the returned TaskInfo and marks it Existing.
 * Besides the key-and-state constructor used for listed tasks, internal constructors accept a
 * TaskInfo directly for either parent type. SetDataContract reads the recorder and storage ids,
 * then gets the storage name from the recording server's storage collection.
 */
using System;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class SetEncryptionMethodTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public string StorageName { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskSetEncryptionMethod; }
        }

        public override string EntityName
        {
            // StorageName is set only by the storage lookup, so it stays null when the lookup
            // finds nothing, and EntityName then returns an empty string.
            get { return StorageName ?? String.Empty; }
        }



        internal static SetEncryptionMethodTask StartNew(ManagementServer parent, Guid recordingStorageId,
                                          EncryptionMethod encryptionMethod, string password)
        {
            return StartNew((VmoObject) parent, recordingStorageId, encryptionMethod, password);
        }

        internal static SetEncryptionMethodTask StartNew(RecordingServer parent, Guid recordingStorageId,
                                          EncryptionMethod encryptionMethod, string password)
        {
            return StartNew((VmoObject)parent, recordingStorageId, encryptionMethod, password);
        }

        private static SetEncryptionMethodTask StartNew(VmoObject parent, Guid recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // A cast from one enum to another keeps the underlying number, so each client value
            // maps to the proxy member with the same numeric value, not the same name.
            VideoOS.Management.Client.Proxy.EncryptionMethod proxyEncMethod = (VideoOS.Management.Client.Proxy.EncryptionMethod)encryptionMethod;
            // The password is forwarded as given, together with the new method.
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().ChangeRecordingStorageEncryptionMethod(recordingStorageId.ToString(), proxyEncMethod, password);
            SetEncryptionMethodTask taskObject = new SetEncryptionMethodTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal SetEncryptionMethodTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        /// <summary>
        /// Lets a caller wrap a TaskInfo it already holds without starting a new job; both
        /// overloads lead to the private constructor that checks the parent.
        /// </summary>
        internal SetEncryptionMethodTask(ManagementServer parent, TaskInfo taskInfo)
            : this((VmoObject) parent, taskInfo)
        {
        }

        internal SetEncryptionMethodTask(RecordingServer parent, TaskInfo taskInfo)
            : this((VmoObject) parent, taskInfo)
        {
        }

        private SetEncryptionMethodTask(VmoObject parent, TaskInfo taskInfo)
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
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }
                
                StorageId = new Guid(GetPropertyValue("idStorage"));
                try
                {
                    // If the recording server or the storage is not found, StorageName is left
                    // unset and no error is raised; only a thrown VmoException becomes an
                    // InternalVmoException.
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
                catch(VmoException)
                {
                    throw new InternalVmoException("Recording storage name not found for SetEncryptionMethodTask object");
                }
                return true;
            }
            return false;
        }
    }
}
