/*
 * Translates between the object model's generic property bags and the media storage service's
 * typed calls. Each operation reads named properties from a VMOWebserviceObject, builds the
 * service's options object, sends the request through Call on the current ServiceClient, and
 * rebuilds the reply as a new VMOWebserviceObject with fixed property keys and a parent relation.
 * Initialize must run before any other member, because every request goes through the client it
 * creates. The parent ids written into results come from the caller's arguments or properties, not
 * from the service reply.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.Server;
using ArchiveStorageInfo = VideoOS.Management.Client.Proxy.ArchiveStorageInfo;
using ArchiveStorageOptions = VideoOS.Management.Client.Proxy.ArchiveStorageOptions;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// Wrapper for the MediaStorageService service: recording and archive storages as the object
    /// model reads them. A recording storage carries its recording server, an archive storage its
    /// recording storage and recording server, as properties of the same names.
    /// </summary>
    internal sealed class MediaStorageProxy : ProxyClientServiceBase<MediaStorageServiceClient>
    {
        public override string ServiceName => ResolveServiceName("MediaStorageService");

        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:mediastorageservice");

        /// <summary>
        /// Null until Initialize has created a client, because of the null-conditional access.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        internal MediaStorageProxy(ServerConnection serverConnection) : base(serverConnection)
        {
        }

        /// <summary>
        /// Can be called again to reconnect; the previous client is shut down before a new one
        /// replaces it.
        /// </summary>
        public override void Initialize()
        {
            if (ServiceClient != null)
            {
                // If Close throws anything other than OutOfMemoryException, the client is aborted
                // instead, so a faulted channel does not stop a new client from being built.
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown rather than treated as a failed close.
                    throw;
                }
                catch
                {
                    ServiceClient.Abort();
                }
            }

            // Endpoint and credentials are configured on the new client before IsInitialized is
            // set, so the flag only turns true once the client is fully set up.
            ServiceClient = new MediaStorageServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            IsInitialized = true;
        }

        internal VMOWebserviceObject[] QueryRecordingStorages(string recordingServerId)
        {
            // Every returned info is mapped with the same recordingServerId argument, which is the
            // only source of each result's RecordingServerId property and RecordingServer
            // relation.
            RecordingStorageInfo[] infos = Call(() => ServiceClient.QueryRecordingStorages(recordingServerId));
            return infos.Select(info => ToWebserviceObject(info, recordingServerId)).ToArray();
        }

        internal VMOWebserviceObject QueryRecordingStorageById(string recordingServerId, string recordingStorageId)
        {
            // The single result gets its server id from the argument, the same way the list query
            // does.
            return ToWebserviceObject(Call(() => ServiceClient.QueryRecordingStorageById(recordingServerId, recordingStorageId)), recordingServerId);
        }

        internal VMOWebserviceObject CreateRecordingStorage(string recordingServerId, VMOWebserviceObject recordingStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = recordingStorage.Properties;
            // Options are taken from the same object's properties; Name, Description and Path go
            // to the service as separate arguments.
            RecordingStorageOptions options = ToRecordingStorageOptions(recordingStorage, customProperties);
            return ToWebserviceObject(Call(() => ServiceClient.CreateRecordingStorage(recordingServerId, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), properties.GetPropertyValue<string>("Path"), options)), recordingServerId);
        }

        internal VMOWebserviceObject UpdateRecordingStorage(string recordingServerId, VMOWebserviceObject recordingStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = recordingStorage.Properties;
            RecordingStorageOptions options = ToRecordingStorageOptions(recordingStorage, customProperties);
            // The storage is identified by recordingStorage.Id, and only name, description and
            // options are sent. This method sends no Path, so a path set at creation is not
            // touched here.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateRecordingStorage(recordingStorage.Id, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), options)), recordingServerId);
        }

        internal void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            // Only the storage id is sent; the recording server is not needed for this call.
            Call(() => ServiceClient.SetRecordingStorageAsDefault(recordingStorageId));
        }

        internal VMOWebserviceObject[] QueryArchiveStorages(string recordingStorageId, string recordingServerId)
        {
            // The service query takes only the recording storage id. recordingServerId is used
            // solely to fill the RecordingServerId property of each result.
            ArchiveStorageInfo[] infos = Call(() => ServiceClient.QueryArchiveStorages(recordingStorageId));
            return infos.Select(info => ToWebserviceObject(info, recordingServerId, recordingStorageId)).ToArray();
        }

        internal VMOWebserviceObject QueryArchiveStorageById(string recordingServerId, string recordingStorageId, string archiveStorageId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.QueryArchiveStorageById(recordingStorageId, archiveStorageId)), recordingServerId, recordingStorageId);
        }

        internal VMOWebserviceObject CreateArchiveStorage(VMOWebserviceObject archiveStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = archiveStorage.Properties;
            // Unlike recording storage creation, both parent ids come from the object's own
            // properties rather than from arguments, so the caller must set RecordingStorageId and
            // RecordingServerId before calling.
            string recordingStorageId = properties.GetPropertyValue<string>("RecordingStorageId");
            ArchiveStorageOptions options = ToArchiveStorageOptions(archiveStorage, customProperties);
            return ToWebserviceObject(Call(() => ServiceClient.CreateArchiveStorage(recordingStorageId, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), properties.GetPropertyValue<string>("Path"), options)),
                properties.GetPropertyValue<string>("RecordingServerId"), recordingStorageId);
        }

        internal VMOWebserviceObject UpdateArchiveStorage(VMOWebserviceObject archiveStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = archiveStorage.Properties;
            ArchiveStorageOptions options = ToArchiveStorageOptions(archiveStorage, customProperties);
            // The parent ids of the result are copied from the incoming object's properties,
            // because the update call itself sends only the archive's Id.
            return ToWebserviceObject(Call(() => ServiceClient.UpdateArchiveStorage(archiveStorage.Id, properties.GetPropertyValue<string>("Name"),
                properties.GetPropertyValue<string>("Description"), options)),
                properties.GetPropertyValue<string>("RecordingServerId"), properties.GetPropertyValue<string>("RecordingStorageId"));
        }

        internal void EnableFramerateReduction(string archiveStorageId, bool enable)
        {
            Call(() => ServiceClient.EnableFramerateReduction(archiveStorageId, enable));
        }

        /// <summary>
        /// Returns the service's boolean unchanged; no local check is made.
        /// </summary>
        internal bool ValidateEncryptionPassword(string recordingStorageId, string password)
        {
            return Call(() => ServiceClient.ValidateEncryptionPassword(recordingStorageId, password));
        }

        internal VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId)
        {
            // The result carries the storage's own id and entity name but only disk usage
            // properties and no relations, so it does not replace the storage object read by the
            // query methods.
            return ToWebserviceObject(Call(() => ServiceClient.GetRecordingStorageInformation(recordingStorageId)), recordingStorageId, "RecordingStorage");
        }

        internal VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId)
        {
            return ToWebserviceObject(Call(() => ServiceClient.GetArchiveStorageInformation(archiveStorageId)), archiveStorageId, "ArchiveStorage");
        }

        /// <summary>
        /// RetainMinutes is a count of minutes; for example 1440 keeps one day. CustomProperties
        /// stays null when no collection is given. Otherwise only the entries marked dirty are
        /// converted, keyed by the storage's Id, so unchanged custom properties are not sent.
        /// </summary>
        private static RecordingStorageOptions ToRecordingStorageOptions(VMOWebserviceObject recordingStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = recordingStorage.Properties;
            return new RecordingStorageOptions
            {
                RetainMinutes = properties.GetPropertyValue<int>("RetainMinutes"),
                MaxSize = properties.GetPropertyValue<long>("MaxSize"),
                Signing = properties.GetPropertyValue<bool>("Signing"),
                CustomProperties = customProperties == null ? null : ManagementServerProxy.ConvertToCustomPropertyInfos(recordingStorage.Id, customProperties.DirtyCustomPropertyArray())
            };
        }

        /// <summary>
        /// Builds the archive options with the same retention, size and custom property rules as
        /// recording storages, and adds the framerate reduction settings and the archive schedule
        /// string.
        /// </summary>
        private static ArchiveStorageOptions ToArchiveStorageOptions(VMOWebserviceObject archiveStorage, CustomPropertyCollection customProperties)
        {
            VmoPropertyCollection properties = archiveStorage.Properties;
            return new ArchiveStorageOptions
            {
                RetainMinutes = properties.GetPropertyValue<int>("RetainMinutes"),
                MaxSize = properties.GetPropertyValue<long>("MaxSize"),
                TargetFramerate = properties.GetPropertyValue<double>("TargetFramerate"),
                FramerateReductionEnabled = properties.GetPropertyValue<bool>("FramerateReductionEnabled"),
                ArchiveSchedule = properties.GetPropertyValue<string>("ArchiveSchedule"),
                CustomProperties = customProperties == null ? null : ManagementServerProxy.ConvertToCustomPropertyInfos(archiveStorage.Id, customProperties.DirtyCustomPropertyArray())
            };
        }

        /// <summary>
        /// Flattens the info and its nested options into the property bag under the same keys that
        /// ToRecordingStorageOptions reads, so a queried object can be edited and sent back.
        /// EncryptionMethod is stored as the enum's name string and is not read back when options
        /// are built.
        /// </summary>
        private static VMOWebserviceObject ToWebserviceObject(RecordingStorageInfo info, string recordingServerId)
        {
            var properties = new VmoPropertyCollection
            {
                { "Id", info.Id },
                { "Name", info.Name },
                { "Description", info.Description },
                { "Path", info.Path },
                { "IsDefault", info.IsDefault },
                { "CreatedDate", info.CreatedDate },
                { "LastModified", info.LastModified },
                { "RetainMinutes", info.RecordingStorageOptions.RetainMinutes },
                { "MaxSize", (object)info.RecordingStorageOptions.MaxSize },
                { "Signing", info.RecordingStorageOptions.Signing },
                { "EncryptionMethod", info.RecordingStorageOptions.Encryption.ToString() },
                { "RecordingServerId", recordingServerId }
            };
            // The relation points to the recording server, the parent under which this storage was
            // queried or created.
            return new VMOWebserviceObject(properties, new VmoRelationCollection { new VmoRelation("RecordingServer", recordingServerId) }, info.Id, "RecordingStorage");
        }

        private static VMOWebserviceObject ToWebserviceObject(ArchiveStorageInfo info, string recordingServerId, string recordingStorageId)
        {
            // Keys match those read by ToArchiveStorageOptions and the archive create and update
            // methods, including both parent ids.
            var properties = new VmoPropertyCollection
            {
                { "Id", info.Id },
                { "Name", info.Name },
                { "Description", info.Description },
                { "Path", info.Path },
                { "CreatedDate", info.CreatedDate },
                { "LastModified", info.LastModified },
                { "RetainMinutes", info.ArchiveStorageOptions.RetainMinutes },
                { "MaxSize", (object)info.ArchiveStorageOptions.MaxSize },
                { "TargetFramerate", info.ArchiveStorageOptions.TargetFramerate },
                { "FramerateReductionEnabled", info.ArchiveStorageOptions.FramerateReductionEnabled },
                { "ArchiveSchedule", info.ArchiveStorageOptions.ArchiveSchedule },
                { "RecordingServerId", recordingServerId },
                { "RecordingStorageId", recordingStorageId }
            };
            // Only the recording storage is recorded as a relation; the recording server appears
            // solely as a property.
            return new VMOWebserviceObject(properties, new VmoRelationCollection { new VmoRelation("RecordingStorage", recordingStorageId) }, info.Id, "ArchiveStorage");
        }

        private static VMOWebserviceObject ToWebserviceObject(StorageInformationInfo info, string storageId, string entityName)
        {
            // The three space values are copied unchanged from the service's disk usage.
            // LastUpdated is formatted with the round-trip "o" pattern under the invariant
            // culture, so the string does not depend on the machine's culture.
            var properties = new VmoPropertyCollection
            {
                { "AvailableSpace", (object)info.DiskUsage.AvailableSpace },
                { "UsedSpace", (object)info.DiskUsage.UsedSpace },
                { "LockedUsedSpace", (object)info.DiskUsage.LockedUsedSpace },
                { "LastUpdated", info.DiskUsage.LastUpdated.ToString("o", CultureInfo.InvariantCulture) }
            };
            // No relation collection is passed, because disk usage has no parent of its own.
            return new VMOWebserviceObject(properties, null, storageId, entityName);
        }
    }
}
