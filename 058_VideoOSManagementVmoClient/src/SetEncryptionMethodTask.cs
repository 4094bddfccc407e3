/*
 * Wraps a server-side asynchronous task that encrypts or decrypts a recording storage with a
 * chosen method. StartNew records the storage id, the method and a password in the InputParameters
 * group, then creates the object. The read properties resolve the recorder, storage, storage name
 * and method from that group. How the storage is located depends on the server version.
 */
using System;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to encrypt or decrypt archive or device storage.
    /// </summary>
    [EntityName("TaskSetEncryptionMethod")]
    public class SetEncryptionMethodTask : AsyncTask
    {
        #region Constructors
        internal SetEncryptionMethodTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        #region Task InputParameters Properties
        /// <summary>
        /// The recording server holding the encrypted storage
        /// </summary>
        public RecordingServer RecordingServer 
        { 
            get 
            { 
                // Looks up the recorder object by the idRecorder input text. StartNew here does
                // not set that key.
                return GetVMOObjectById<RecordingServer>(GetNestedPropertyValue<string>("InputParameters", "idRecorder"));
            } 
        }

        /// <summary>
        /// The storage
        /// </summary>
        public RecordingStorage Storage
        {
            get
            {
                // Before version 7.0, a storage is reached through its recorder by indexing
                // RecordingStorages with the storage Guid. From 7.0 on, the storage object is
                // fetched directly by its id text.
                if (ServerVersion < ServerVersions.v7_0)
                {
                    Guid recordingStorageId = GetNestedPropertyValue<Guid>("InputParameters", "idStorage");
                    RecordingServer recorder = GetVMOObjectById<RecordingServer>(GetNestedPropertyValue<string>("InputParameters", "idRecorder"));
                    return recorder.RecordingStorages[recordingStorageId];
                }
                return GetVMOObjectById<RecordingStorage>(GetNestedPropertyValue<string>("InputParameters", "idStorage"));
            }
        }

        /// <summary>
        /// The name of the storage
        /// </summary>
        public string StorageName 
        { 
            get 
            { 
                return GetNestedPropertyValue<string>("InputParameters", "storageName"); 
            } 
        }

        /// <summary>
        /// The selected method
        /// </summary>
        public StorageEncryptionMethod Method
        {
            get
            {
                StorageEncryptionMethod retVal;
                // A missing or unrecognised method name makes TryParse fail, and the property then
                // reports Unknown instead of throwing.
                if (!Enum.TryParse(GetNestedPropertyValue<string>("InputParameters", "encryptionMethod"), out retVal))
                {
                    retVal = StorageEncryptionMethod.Unknown;
                }

                return retVal;
            }
        }
        #endregion

        #region public properties and methods... 

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskSetEncryptionMethod;
            }
        }

        /// <summary>
        /// Reports the storageName input as the entity this task acts on.
        /// </summary>
        public override string EntityName
        {
            get
            {
                return StorageName;
            }
        }
        #endregion

        internal static SetEncryptionMethodTask StartNew(IVmoRepositories repositories, Guid recordingStorageId, StorageEncryptionMethod encryptionMethod, string password)
        {
            SetEncryptionMethodTask newTask = new SetEncryptionMethodTask(string.Empty, new VmoPropertyCollection(), repositories);
            // The storage id is stored as uppercase Guid text. Storage later reads this key either
            // as a Guid or as a lookup id.
            newTask.SetNestedPropertyValue<string>("InputParameters", "idStorage", recordingStorageId.ToString().ToUpperInvariant());
            // The method is stored under its enum type, while Method reads the same key as a
            // string and parses it by name.
            newTask.SetNestedPropertyValue<StorageEncryptionMethod>("InputParameters", "encryptionMethod", encryptionMethod);
            newTask.SetNestedPropertyValue<string>("InputParameters", "password", password);

            // Creates the task object once all three inputs are set.
            newTask.CreateObject();

            return newTask;
        }
    }
}
