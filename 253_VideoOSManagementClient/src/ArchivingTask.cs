/*
 * Turns a server-side archiving task record into typed identifiers and a display label.
 * SetDataContract lets the base class store the contract and key, then pulls four GUIDs out of the
 * task's key/value properties. It then walks from the recording server to the storage that owns
 * the archive to build EntityName. A missing or repeated property aborts the load with an
 * InternalVmoException.
 */
using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Client
{
    public class ArchivingTask : AsyncTaskBase
    {
        public Guid RecordingServerId { get; private set; }

        public Guid StorageId { get; private set; }

        public string StorageName { get; private set; }

        public Guid SourceStorageId { get; private set; }

        public Guid TargetStorageId { get; private set; }

        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskArchiving; }
        }

        public override string EntityName
        {
            get { return entityName; }
        }
        /// <summary>
        /// Stays empty until SetDataContract finds both the recording storage and its archive
        /// storage, so callers see an empty label rather than null when the lookup fails.
        /// </summary>
        private string entityName = "";

        internal ArchivingTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        internal override bool SetDataContract(Proxy.IDataContract dataContract)
        {
            // The base call stores the contract and sets Key; the property reads below depend on
            // DataContract, so they run only when it succeeds.
            if (base.SetDataContract(dataContract))
            {
                try
                {
                    // Single throws InvalidOperationException both when no property is named
                    // idStorage and when several are, so either case ends up as the 'not found'
                    // message below.
                    var value = ((Proxy.TaskInfo)DataContract).TaskProperties.Single(t => t.Key.Equals("idStorage"));
                    StorageId = new Guid(value.Value);
                }
                catch (InvalidOperationException)
                {
                    throw new InternalVmoException("Property 'idStorage' not found on ArchivingTask object");
                }

                try
                {
                    var value = ((Proxy.TaskInfo)DataContract).TaskProperties.Single(t => t.Key.Equals("idRecorder"));
                    RecordingServerId = new Guid(value.Value);
                }
                catch (InvalidOperationException)
                {
                    throw new InternalVmoException("Property 'idRecorder' not found on ArchivingTask object");
                }

                try
                {
                    var value = ((Proxy.TaskInfo)DataContract).TaskProperties.Single(t => t.Key.Equals("idStorageSource"));
                    SourceStorageId = new Guid(value.Value);
                }
                catch (InvalidOperationException)
                {
                    throw new InternalVmoException("Property 'idStorageSource' not found on ArchivingTask object");
                }

                try
                {
                    var value = ((Proxy.TaskInfo)DataContract).TaskProperties.Single(t => t.Key.Equals("idStorageTarget"));
                    TargetStorageId = new Guid(value.Value);
                }
                catch (InvalidOperationException)
                {
                    throw new InternalVmoException("Property 'idStorageTarget' not found on ArchivingTask object");
                }

                try
                {
                    var recorderServer = GetRecordingServerObject(RecordingServerId);
                    if (recorderServer != null)
                    {
                        // Picks the recording storage whose archive list contains StorageId;
                        // SingleOrDefault gives null when none does, which leaves StorageName null
                        // and entityName empty.
                        RecordingStorage recordingStorage = recorderServer.RecordingStorages.Cast<RecordingStorage>().SingleOrDefault(s => s.ArchiveStorages[StorageId] != null);
                        if (recordingStorage != null)
                        {
                            var archiveStorage = recordingStorage.ArchiveStorages[StorageId];
                            if (archiveStorage != null)
                            {
                                StorageName = archiveStorage.Name;
                                // For example, a recording storage named Local holding archive
                                // Archive1 yields 'Local - Archive1'.
                                entityName = String.Format(CultureInfo.InvariantCulture, "{0} - {1}", recordingStorage.Name, archiveStorage.Name);
                            }
                        }
                    }
                }
                catch (VmoException)
                {
                    // Any VmoException raised while resolving the server or storages is replaced
                    // by this message, and the original exception is not passed on as inner
                    // exception.
                    throw new InternalVmoException("Recording storage name not found for ArchivingTask object");
                }

                return true;
            }
            
            // False means the base class rejected the contract, and none of the IDs or names above
            // were touched.
            return false;
        }
    }
}
