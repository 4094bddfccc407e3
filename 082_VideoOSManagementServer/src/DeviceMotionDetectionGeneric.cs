/*
 * Exposes camera motion detection settings through the generic object interface under the entity
 * name MotionDetection. Queries go through DeviceMotionDetection and flatten each result into
 * named properties plus Device, RecordingServer and Hardware relations; a null result stays null.
 * Updates turn the incoming property list back into a DeviceMotionDetection and pass only the
 * properties the request carries, so absent ones reach the merge as null and stay unchanged.
 * Create, delete and parent-based id listing throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Contracts;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The generic object adapter for DeviceMotionDetection
    /// </summary>
    [EntityName("MotionDetection")]
    internal class DeviceMotionDetectionGeneric : IGenericObjectSupport2
    {

        /// <summary>
        /// Query single object
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">Name of the entity.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>
        /// The device motion detection wrapped up in a GenericObject2.
        /// </returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // Yields null when the caller cannot read the camera or no settings exist, since the
            // single-item converter maps null to null.
            return ConvertToGenericObject2(DeviceMotionDetection.QueryMotionDetectionById(requestContext, id));
        }

        /// <summary>
        /// Queries the collection.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // The array can be shorter than ids: entries without stored settings or without read
            // permission are left out, and the order follows the filtered query result.
            return ConvertToGenericObject2(DeviceMotionDetection.QueryMotionDetectionsByIds(requestContext, ids));
        }

        /// <summary>
        /// Queries the collection.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="parentEntityName">Name of the parent entity.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="propertiesToLoad">The properties to load.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create not supported.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="entityName">Name of the entity.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>
        /// Not supported, throws a NotSupportedException
        /// </returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update supported.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="genericObject">The generic object.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <returns>
        /// the updated object as a generic object
        /// </returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Properties missing from the request are sent as null, so the update keeps their
            // stored values and changes only the settings that the request holds.
            var motionDetection = ConvertToDeviceMotionDetection(genericObject.Properties);
            // Presence test against the raw request properties; it separates a property sent as
            // false or 0 from one not sent, which the converted object cannot do because it holds
            // defaults for absent keys.
            bool Has(string key) => GenericObjectHelper2.Contains(genericObject.Properties, key);

            // Keys here must match the names the converters below use, such as Enabled and
            // KeyframesOnly rather than the C# property names. LastModified, HardwareId and
            // RecordingServerId are not passed on, so the save uses the stamp read from the store.
            // The exclude region string needs no presence test because it stays null when absent.
            // A null re-read becomes a null result.
            return ConvertToGenericObject2(DeviceMotionDetection.UpdateMotionDetection(
                requestContext,
                motionDetection.Id,
                Has("Enabled") ? motionDetection.MotionDetectionEnabled : null,
                Has("ManualSensitivityEnabled") ? motionDetection.ManualSensitivityEnabled : null,
                Has("MotionPixThreshold") ? motionDetection.MotionPixThreshold : null,
                Has("MotionPixCountThreshold") ? motionDetection.MotionPixCountThreshold : null,
                Has("KeyframesOnly") ? motionDetection.KeyFramesOnly : null,
                Has("ProcessTime") ? motionDetection.ProcessTime : null,
                Has("DetectionMethod") ? motionDetection.DetectionMethod : null,
                Has("HardwareAccelerationMode") ? motionDetection.HardwareAccelerationMode : null,
                Has("GenerateMotionMetadata") ? motionDetection.GenerateMotionMetadata : null,
                Has("UseExcludeRegions") ? motionDetection.UseExcludeRegions : null,
                Has("GridSize") ? motionDetection.GridSize : null,
                motionDetection.MotionDetectionExcludeRegions
            ));
        }

        /// <summary>
        /// Delete not supported.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id.</param>
        /// <param name="clientVersion">The client version.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts item by item in the order given; a null item would become a null entry.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2(DeviceMotionDetection[] motionDetections)
        {
            var genericObject2List = new List<GenericObject2>();

            foreach (DeviceMotionDetection motionDetection in motionDetections)
            {
                genericObject2List.Add(ConvertToGenericObject2(motionDetection));
            }

            return genericObject2List.ToArray();
        }

        private static GenericObject2 ConvertToGenericObject2(DeviceMotionDetection motionDetection)
        {
            if (motionDetection != null)
            {
                var properties = new List<ObjectProperty2>();
                // The same camera id is also sent as DeviceId and as the Device relation.
                properties.Add(new ObjectProperty2("Id", motionDetection.Id));
                properties.Add(new ObjectProperty2("LastModified", motionDetection.LastModified));
                properties.Add(new ObjectProperty2("Enabled", motionDetection.MotionDetectionEnabled));

                properties.Add(new ObjectProperty2("ManualSensitivityEnabled", motionDetection.ManualSensitivityEnabled));
                properties.Add(new ObjectProperty2("MotionPixCountThreshold", motionDetection.MotionPixCountThreshold));
                properties.Add(new ObjectProperty2("MotionPixThreshold", motionDetection.MotionPixThreshold));
                properties.Add(new ObjectProperty2("KeyframesOnly", motionDetection.KeyFramesOnly));
                // Enum values are sent as their names via ToString, while booleans, numbers and
                // LastModified keep their own types.
                properties.Add(new ObjectProperty2("ProcessTime", motionDetection.ProcessTime.ToString()));
                properties.Add(new ObjectProperty2("DetectionMethod", motionDetection.DetectionMethod.ToString()));
                properties.Add(new ObjectProperty2("GenerateMotionMetadata", motionDetection.GenerateMotionMetadata));
                properties.Add(new ObjectProperty2("UseExcludeRegions", motionDetection.UseExcludeRegions));
                properties.Add(new ObjectProperty2("GridSize", motionDetection.GridSize.ToString()));
                properties.Add(new ObjectProperty2("MotionDetectionExcludeRegions", motionDetection.MotionDetectionExcludeRegions));
                properties.Add(new ObjectProperty2("HardwareAccelerationMode", motionDetection.HardwareAccelerationMode.ToString()));

                properties.Add(new ObjectProperty2("DeviceId", motionDetection.Id));
                properties.Add(new ObjectProperty2("HardwareId", motionDetection.HardwareId));
                properties.Add(new ObjectProperty2("RecordingServerId", motionDetection.RecordingServerId));

                var relations = new List<RelationProperty>();
                relations.Add(new RelationProperty("Device", motionDetection.Id));
                relations.Add(new RelationProperty("RecordingServer", motionDetection.RecordingServerId));
                relations.Add(new RelationProperty("Hardware", motionDetection.HardwareId));
                // The object id is the camera id and the entity name matches the EntityName
                // attribute on the class.
                return new GenericObject2(motionDetection.Id, "MotionDetection", properties.ToArray(), relations.ToArray());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only keys present in the list are copied; every other property keeps its default (false,
        /// 0, the enum's default or null), which is why UpdateObject2 checks presence itself.
        /// Enum-typed properties are read with GetProperty of the enum type.
        /// </summary>
        private static DeviceMotionDetection ConvertToDeviceMotionDetection(ObjectProperty2[] properties)
        {
            var motionDetection = new DeviceMotionDetection();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                motionDetection.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                motionDetection.LastModified = GenericObjectHelper2.GetProperty<System.DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "Enabled"))
            {
                motionDetection.MotionDetectionEnabled = GenericObjectHelper2.GetProperty<bool>(properties, "Enabled");
            }

            if (GenericObjectHelper2.Contains(properties, "ManualSensitivityEnabled"))
            {
                motionDetection.ManualSensitivityEnabled = GenericObjectHelper2.GetProperty<bool>(properties, "ManualSensitivityEnabled");
            }

            if (GenericObjectHelper2.Contains(properties, "MotionPixThreshold"))
            {
                motionDetection.MotionPixThreshold = GenericObjectHelper2.GetProperty<int>(properties, "MotionPixThreshold");
            }

            if (GenericObjectHelper2.Contains(properties, "MotionPixCountThreshold"))
            {
                motionDetection.MotionPixCountThreshold = GenericObjectHelper2.GetProperty<int>(properties, "MotionPixCountThreshold");
            }

            if (GenericObjectHelper2.Contains(properties, "KeyframesOnly"))
            {
                motionDetection.KeyFramesOnly = GenericObjectHelper2.GetProperty<bool>(properties, "KeyframesOnly");
            }

            if (GenericObjectHelper2.Contains(properties, "ProcessTime"))
            {
                // These key names match the ones ConvertToGenericObject2 emits, so an object read
                // from a query can be sent back with the same keys.
                motionDetection.ProcessTime = GenericObjectHelper2.GetProperty<ProcessTime.ProcessTimeType>(properties, "ProcessTime");
            }

            if (GenericObjectHelper2.Contains(properties, "DetectionMethod"))
            {
                motionDetection.DetectionMethod = GenericObjectHelper2.GetProperty<DetectionMethod.DetectionMethodType>(properties, "DetectionMethod");
            }

            if (GenericObjectHelper2.Contains(properties, "HardwareAccelerationMode"))
            {
                motionDetection.HardwareAccelerationMode = GenericObjectHelper2.GetProperty<HardwareAccelerationMode.HardwareAccelerationModeType>(properties, "HardwareAccelerationMode");
            }

            if (GenericObjectHelper2.Contains(properties, "GenerateMotionMetadata"))
            {
                motionDetection.GenerateMotionMetadata = GenericObjectHelper2.GetProperty<bool>(properties, "GenerateMotionMetadata");
            }

            if (GenericObjectHelper2.Contains(properties, "UseExcludeRegions"))
            {
                motionDetection.UseExcludeRegions = GenericObjectHelper2.GetProperty<bool>(properties, "UseExcludeRegions");
            }

            if (GenericObjectHelper2.Contains(properties, "GridSize"))
            {
                motionDetection.GridSize = GenericObjectHelper2.GetProperty<GridSize.GridSizeType>(properties, "GridSize");
            }

            if (GenericObjectHelper2.Contains(properties, "MotionDetectionExcludeRegions"))
            {
                // Left null when absent, which MergeMotionDetectionSettings treats as keeping the
                // stored regions.
                motionDetection.MotionDetectionExcludeRegions = GenericObjectHelper2.GetProperty<string>(properties, "MotionDetectionExcludeRegions");
            }

            if (GenericObjectHelper2.Contains(properties, "HardwareId"))
            {
                motionDetection.HardwareId = GenericObjectHelper2.GetProperty<string>(properties, "HardwareId");
            }

            if (GenericObjectHelper2.Contains(properties, "RecordingServerId"))
            {
                motionDetection.RecordingServerId = GenericObjectHelper2.GetProperty<string>(properties, "RecordingServerId");
            }

            return motionDetection;
        }
    }
}
