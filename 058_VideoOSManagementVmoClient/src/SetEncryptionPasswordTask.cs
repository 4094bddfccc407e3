/*
 * Wraps a server-side asynchronous task that changes the encryption password of a recording
 * storage. StartNew places the storage id and the old and new passwords in the InputParameters
 * group, then creates the object. The properties resolve the recorder, storage and storage name
 * from the same group. Unlike the hardware tasks, no parsed success result is offered.
 */
using System;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to set encryption password used for encrypting or decrypting archive or device storage.
    /// </summary>
    [EntityName("TaskSetEncryptionPassword")]
    public class SetEncryptionPasswordTask : AsyncTask
    {
        #region Constructors
        internal SetEncryptionPasswordTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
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
                // Resolves the recorder by the idRecorder input text. That key is not among the
                // inputs StartNew sets.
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
                // The version is read through Repositories.ServerVersion. Older servers reach the
                // storage through the recorder's RecordingStorages keyed by Guid, while 7.0 and
                // later fetch the storage object directly by its id text.
                if (Repositories.ServerVersion < ServerVersions.v7_0)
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
        #endregion

        #region public properties and methods... 

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskSetEncryptionPassword;
            }
        }

        /// <summary>
        /// The storageName input serves as the entity this task is about.
        /// </summary>
        public override string EntityName
        {
            get
            {
                return StorageName;
            }
        }
        #endregion

        internal static SetEncryptionPasswordTask StartNew(IVmoRepositories repositories, Guid recordingStorageId, string oldPassword, string newPassword)
        {
            SetEncryptionPasswordTask newTask = new SetEncryptionPasswordTask(string.Empty, new VmoPropertyCollection(), repositories);
            // Uppercase Guid text under idStorage is what Storage reads back, either as a Guid or
            // as a lookup id.
            newTask.SetNestedPropertyValue<string>("InputParameters", "idStorage", recordingStorageId.ToString().ToUpperInvariant());
            // The old and new password go under separate keys in the same input group.
            newTask.SetNestedPropertyValue<string>("InputParameters", "oldPassword", oldPassword);
            newTask.SetNestedPropertyValue<string>("InputParameters", "newPassword", newPassword);

            // Created only after all three inputs are set.
            newTask.CreateObject(newTask);

            return newTask;
        }
    }
}
