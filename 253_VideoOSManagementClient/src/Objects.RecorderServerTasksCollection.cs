/*
 * Wraps a server job that deletes an archive storage. StartNew can be reached from a management
 * server or a recording server. It sends the delete request through the management server proxy,
 * wraps the TaskInfo the server returns and marks the wrapper Existing. Tasks listed by the
 * collection are built from a key and state instead. SetDataContract turns the task's string
 * properties into typed values, then looks up the recording storage to build a display name of
 * storage name, dash, archive name.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class DeleteArchiveTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public Guid ArchiveId { get; private set; }

        public string ArchiveName { get; private set; }

        public string ArchivePath { get; private set; }

        public string ArchiveFolder { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskDeleteArchive; }
        }

        public override string EntityName
        {
            get { return entityName;}
        }

        /// <summary>
        /// Stays empty until SetDataContract finds both the recording server and the storage, so
        /// EntityName is never null.
        /// </summary>
        private string entityName = "";

        /// <summary>
        /// Both overloads only upcast to VmoObject, so one private body serves either parent type,
        /// and the parent's proxy sends the request.
        /// </summary>
        internal static DeleteArchiveTask StartNew(ManagementServer parent, Guid archiveStorageId, bool deleteIfOffline)
        {
            return StartNew((VmoObject)parent, archiveStorageId, deleteIfOffline);
        }

        internal static DeleteArchiveTask StartNew(RecordingServer parent, Guid archiveStorageId, bool deleteIfOffline)
        {
            return StartNew((VmoObject)parent, archiveStorageId, deleteIfOffline);
        }

        private static DeleteArchiveTask StartNew(VmoObject parent, Guid archiveStorageId, bool deleteIfOffline)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // The storage id travels in its string form, and deleteIfOffline is passed on
            // unchanged; the server answers with the TaskInfo describing the started job.
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().DeleteArchiveStorage(archiveStorageId.ToString(), deleteIfOffline);
            DeleteArchiveTask taskObject = new DeleteArchiveTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal DeleteArchiveTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        private DeleteArchiveTask(VmoObject parent, TaskInfo taskInfo)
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
                // When idRecorder is absent, the recording server id comes from the target
                // property; either way the Guid constructor throws if the text is not a valid
                // GUID.
                if (TryGetProperty("idRecorder", out idRecorderString)) // New version
                {
                    RecordingServerId = new Guid(idRecorderString);
                }
                else // Older version
                {
                    RecordingServerId = new Guid(GetPropertyValue("target"));    
                }
                
                StorageId = new Guid(GetPropertyValue("idStorage"));
                ArchiveId = new Guid(GetPropertyValue("idArchive"));
                ArchiveName = GetPropertyValue("archiveName");
                ArchivePath = GetPropertyValue("archivePath");
                ArchiveFolder = GetPropertyValue("archiveFolder");
                try
                {
                    // Either lookup may give null, and then entityName keeps its empty default;
                    // for example, storage "Local" and archive "Week 12" give "Local - Week 12",
                    // formatted with the invariant culture.
                    RecordingServer recordingServerObj = GetRecordingServerObject(RecordingServerId);
                    if (recordingServerObj != null)
                    {
                        RecordingStorage recordingStorage = recordingServerObj.RecordingStorages[StorageId];
                        if (recordingStorage != null)
                        {
                            entityName = String.Format(CultureInfo.InvariantCulture, "{0} - {1}", recordingStorage.Name, this.ArchiveName);
                        }
                    }
                }
                catch (VmoException)
                {
                    throw new InternalVmoException("Recording storage name not found for ArchivingTask object");
                }
                
                return true;
            }
            return false;
        }
    }
}
