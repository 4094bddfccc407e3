/*
 * Adapts archive storage records to a generic object interface. Queries, creation and updates go
 * through ArchiveStorage, and each returned data contract is flattened into a GenericObject2 made
 * of named properties plus relations to its recording server and recording storage. Incoming
 * generic objects are rebuilt into ArchiveStorageDataContract by property name, so both conversion
 * directions must use the same names. Collection queries pick a lookup from the parent entity
 * name, and deletion is handed to Task.DeleteArchiveStorage.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// GenericObjectApi implementation
    /// </summary>
    [EntityName("ArchiveStorage")]
    internal class ArchiveStorageGeneric : IGenericObjectSupport2
    {
        /* Support for Query object */

        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id,
            string[] propertiesToLoad, int clientVersion)
        {
            // Looks up one archive storage by id; when the lookup yields null,
            // ConvertToGenericObject2 passes null straight back instead of building an empty
            // object.
            return ConvertToGenericObject2(ArchiveStorage.QueryArchiveStorage(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids,
                                    string[] propertiesToLoad, int clientVersion)
        {
            // Converts every contract returned for the ids and drops null entries, so the result
            // can be shorter than ids.
            return ConvertToGenericObject2s(ArchiveStorage.QueryArchiveStoragesByIds(requestContext, ids));
        }

        /* Support for Query object collection */

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext,
            string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // The parent entity name chooses the lookup, and every branch also requires entityName
            // to be ArchiveStorage before parentId is used.
            if (parentEntityName == "RecordingServer" && entityName == "ArchiveStorage")
            {
                return ArchiveStorage.QueryArchiveStorageIdsByRecordingServerId(requestContext, parentId);
            }

            if (parentEntityName == "RecordingStorage" && entityName == "ArchiveStorage")
            {
                return ArchiveStorage.QueryArchiveStorageIdsByRecordingStorageId(requestContext, parentId);
            }

            // Navigation support by Device
            if (parentEntityName == "Device" || parentEntityName == "CameraDevice")
            {
                // Device and CameraDevice parents share one lookup, keyed by the device id passed
                // in parentId.
                if (entityName == "ArchiveStorage")
                {
                    return ArchiveStorage.QueryArchiveStorageIdsByDeviceId(requestContext, parentId);
                }
            }
            return null; // Not supported for other types
        }

        /* Support for Create object */

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext,
            string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties are matched by name; any that are absent take the fallbacks set in
            // ConvertToArchiveStorage, so a request without Mounted creates a mounted storage.
            var archiveStorage = ConvertToArchiveStorage(properties);
            // Custom properties arrive separately from the ObjectProperty2 values and are not read
            // by the conversion, so they are attached afterwards.
            archiveStorage.CustomProperties = customProperties;
            // The caller gets back what CreateArchiveStorage returns, converted again, not an echo
            // of the input properties.
            return ConvertToGenericObject2(ArchiveStorage.CreateArchiveStorage(requestContext, archiveStorage));
        }

        /* Support for Update object */

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, 
            GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only the generic object's Properties are read and its relations are ignored, so
            // RecordingStorageId must be sent as a property.
            var archiveStorage = ConvertToArchiveStorage(genericObject);
            archiveStorage.CustomProperties = customProperties;
            return ConvertToGenericObject2(ArchiveStorage.UpdateArchiveStorage(requestContext, archiveStorage));
        }

        /* Support for Delete object */

        public void DeleteObject2(IGeminiRequestContext requestContext,
            string id, int clientVersion)
        {
            // Deletion is routed through Task.DeleteArchiveStorage rather than ArchiveStorage,
            // with false as its third argument.
            Task.DeleteArchiveStorage(requestContext, id, false);
        }

        internal static void EnableFramerateReduction(IGeminiRequestContext requestContext,
                                                      string archiveStorageId, bool enable)
        {
            ArchiveStorage.EnableFramerateReduction(requestContext, archiveStorageId, enable);
        }

        /* Helper methods */
        private static GenericObject2 ConvertToGenericObject2(ArchiveStorageDataContract archiveStorage)
        {
            // A null contract maps to null, which lets QueryObject2 return null for an id that
            // finds nothing.
            if (archiveStorage != null)
            {
                // These names must match the ones read in ConvertToArchiveStorage; note that
                // MaxSize is written here as a double but is read back there as a long.
                ObjectProperty2[] properties = new ObjectProperty2[]
                {
                    new ObjectProperty2("Id", archiveStorage.Id),
                    new ObjectProperty2("Name", archiveStorage.Name),
                    new ObjectProperty2("Description", archiveStorage.Description),
                    new ObjectProperty2("CreatedDate", archiveStorage.CreatedDate),
                    new ObjectProperty2("LastModified", archiveStorage.LastModified),
                    new ObjectProperty2("Path", archiveStorage.Path),
                    new ObjectProperty2("IsDefault", archiveStorage.IsDefault),
                    new ObjectProperty2("RetainMinutes", archiveStorage.RetainMinutes),
                    new ObjectProperty2("MaxSize", (double)archiveStorage.MaxSize),
                    new ObjectProperty2("FramerateReductionEnabled", archiveStorage.FramerateReductionEnabled),
                    new ObjectProperty2("TargetFramerate", archiveStorage.TargetFramerate),
                    new ObjectProperty2("ArchiveSchedule", archiveStorage.ArchiveSchedule),
                    new ObjectProperty2("Mounted", archiveStorage.Mounted),
                    new ObjectProperty2("RecordingStorageId", archiveStorage.RecordingStorageId),
                    new ObjectProperty2("RecordingServerId", archiveStorage.RecordingServerId),
                };

                // Both relations reuse the ids also exposed as the RecordingServerId and
                // RecordingStorageId properties, so navigation and property reads agree.
                RelationProperty[] relations = new RelationProperty[]
                {
					// the relation to recording server is through the recording storage
					new RelationProperty("RecordingServer", archiveStorage.RecordingServerId), 
                    new RelationProperty("RecordingStorage", archiveStorage.RecordingStorageId),
                };

                // The id and the entity name ArchiveStorage together identify the object to the
                // generic API.
                return new GenericObject2(archiveStorage.Id, "ArchiveStorage", properties, relations);
            }

            return null;
        }

        private static GenericObject2[] ConvertToGenericObject2s(IEnumerable<ArchiveStorageDataContract> archiveStorages)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();

            // The sequence itself must not be null, or the foreach throws before any conversion.
            foreach (ArchiveStorageDataContract archiveStorage in archiveStorages)
            {
                // Null entries are skipped, so the array never holds nulls; for example, three
                // inputs with one null give two objects.
                if (archiveStorage != null)
                {
                    genericObjects.Add(ConvertToGenericObject2(archiveStorage));
                }
            }

            return genericObjects.ToArray();
        }

        private static ArchiveStorageDataContract ConvertToArchiveStorage(GenericObject2 genericObject)
        {
            // genericObject must not be null, since its Properties are read directly.
            return ConvertToArchiveStorage(genericObject.Properties);
        }

        /// <summary>
        /// Missing bool, int, long, double and DateTime values fall back to false, 0, 0, 0.0 and
        /// the default DateTime, except Mounted, which falls back to true.
        /// </summary>
        private static ArchiveStorageDataContract ConvertToArchiveStorage(ObjectProperty2[] properties)
        {
            // Recording Server is optional, the relation is used instead
            return new ArchiveStorageDataContract
            {
                Id = properties.GetPropertyOrDefault<string>("Id"),
                Name = properties.GetPropertyOrDefault<string>("Name"),
                Description = properties.GetPropertyOrDefault<string>("Description"),
                CreatedDate = properties.GetPropertyOrNullable<DateTime>("CreatedDate") ?? default(DateTime),
                LastModified = properties.GetPropertyOrNullable<DateTime>("LastModified") ?? default(DateTime),
                Path = properties.GetPropertyOrDefault<string>("Path"),
                IsDefault = properties.GetPropertyOrNullable<bool>("IsDefault") ?? default(bool),
                RetainMinutes = properties.GetPropertyOrNullable<int>("RetainMinutes") ?? default(int),
                MaxSize = properties.GetPropertyOrNullable<long>("MaxSize") ?? default(long),
                FramerateReductionEnabled = properties.GetPropertyOrNullable<bool>("FramerateReductionEnabled") ?? default(bool),
                TargetFramerate = properties.GetPropertyOrNullable<double>("TargetFramerate") ?? default(double),
                ArchiveSchedule = properties.GetPropertyOrDefault<string>("ArchiveSchedule"),
                Mounted = properties.GetPropertyOrNullable<bool>("Mounted") ?? true,
                RecordingStorageId = properties.GetPropertyOrDefault<string>("RecordingStorageId"),
                RecordingServerId = properties.GetPropertyOrDefault<string>("RecordingServerId"),
            };
        }
    }
}
