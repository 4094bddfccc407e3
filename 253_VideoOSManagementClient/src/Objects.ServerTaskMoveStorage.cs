/*
 * Wraps a server job that moves an archive storage to a new path. StartNew passes the archive
 * storage id and the new path to the management server proxy, wraps the TaskInfo the server
 * returns and marks it Existing. The key-and-state constructor serves tasks listed by the
 * collection. SetDataContract reads the recorder, storage and archive ids plus the source and
 * target path and folder. It then finds the recording storage on the recording server and builds a
 * display name joining the storage name and the archive name.
 */
using System;
using System.Globalization;
using VideoOS.Management.Client.Core;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    public class MoveArchiveTask : AsyncTaskBase
    {
        /// <summary>
        /// Stays an empty string unless both the recording server and the storage are found during
        /// SetDataContract, so EntityName is never null.
        /// </summary>
        private string entityName = "";

        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public Guid ArchiveId { get; private set; }

        public string ArchiveName { get; private set; }

        public string SourcePath { get; private set; }

        public string SourceFolder { get; private set; }

        public string TargetPath { get; private set; }

        public string TargetFolder { get; private set; }



        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskMoveArchiveStorage; }
        }

        public override string EntityName
        {
            get { return entityName; }
        }

        internal static MoveArchiveTask StartNew(ManagementServer parent, Guid archiveStorageId, string newPath)
        {
            return StartNew((VmoObject)parent, archiveStorageId, newPath);
        }

        internal static MoveArchiveTask StartNew(RecordingServer parent, Guid archiveStorageId, string newPath)
        {
            return StartNew((VmoObject)parent, archiveStorageId, newPath);
        }

        private static MoveArchiveTask StartNew(VmoObject parent, Guid archiveStorageId, string newPath)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // newPath is passed on unchanged; only the id is converted to its string form.
            TaskInfo proxyObject = parent.GetProxy<ManagementServerClient>().MoveArchiveStorage(archiveStorageId.ToString(), newPath);
            MoveArchiveTask taskObject = new MoveArchiveTask(parent, proxyObject);
            taskObject.SetState(VmoObjectState.Existing);
            return taskObject;
        }

        internal MoveArchiveTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {

        }

        private MoveArchiveTask(VmoObject parent, TaskInfo taskInfo)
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
                // Uses idRecorder when present and target otherwise; either text must parse as a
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
                // Source and target each arrive as a path and a folder in separate properties
                // (pathSource, folderSource, pathTarget, folderTarget), and they are kept as four
                // separate values here.
                SourcePath = GetPropertyValue("pathSource");
                SourceFolder = GetPropertyValue("folderSource");
                TargetPath = GetPropertyValue("pathTarget");
                TargetFolder = GetPropertyValue("folderTarget");
                try
                {
                    // A storage named "Archive Disk" and an archive named "Old" give the entity
                    // name "Archive Disk - Old", formatted with the invariant culture.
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
