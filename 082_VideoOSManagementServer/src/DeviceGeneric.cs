/*
 * Exposes stored devices as generic objects for the request-context object model: it answers
 * single and batch reads, lists device ids under a parent, updates device settings and runs two
 * named query functions. Every read path goes through a Device query and then
 * ConvertToGenericObject2, which flattens a Device into named properties plus RecordingServer and
 * Hardware relations. The entity name requested picks a DeviceTypeSearch filter through
 * ResolveDeviceTypeSearchFromEntityName, and the parent entity name picks which Device query
 * scopes the ids. Updates read the same property names that the conversion writes, so an object
 * read here can be edited and sent back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The EntityName attributes list the entity names this handler serves, and the FunctionHandler
    /// attributes list the two function names that Execute dispatches on.
    /// </summary>
    [EntityName("Device")]
    [EntityName("RecordingDevice")]
    [EntityName("CameraDevice")]
    [EntityName("OutputDevice")]
    [EntityName("MicrophoneDevice")]
    [EntityName("MetadataDevice")]
    [EntityName("SpeakerDevice")]
    [EntityName("InputDevice")]
    [EntityName("OutputDevice")]

    [FunctionHandler("QueryOtherRecordingServersWithMedia")]
    [FunctionHandler("QueryOtherDevicesWithMediaOnRecorder")]
    class DeviceGeneric : IGenericObjectSupport2, IGenericFunction
    {
        /// <summary>
        /// Ignores entityName, propertiesToLoad and clientVersion and always returns the full
        /// property set; the result is null when the lookup yields null or the device type is
        /// Unknown.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(Device.QueryDeviceById(requestContext, id));
        }

        /// <summary>
        /// The output has one entry per device returned by QueryDevicesByIds, in the same order,
        /// and an entry is null wherever ConvertToGenericObject2 returns null.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(Device.QueryDevicesByIds(requestContext, ids));
        }

        /// <summary>
        /// The entity name chooses the type filter and the parent chooses the scope; for example,
        /// entityName "CameraDevice" with parent "Hardware" and parentId "h1" queries camera ids
        /// with hardwareId "h1".
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId,
            string[] propertiesToLoad, int clientVersion)
        {
            // Resolved before any branch, so an unsupported or null entityName throws even when
            // the parent name would not be recognised.
            DeviceTypeSearch deviceSearch = ResolveDeviceTypeSearchFromEntityName(entityName);

            // Management-server scope passes null for both ids, so only the type filter narrows
            // the result.
            if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
            {
                string hardwareId = null;
                string recordingServerId = null;
                return Device.QueryDeviceIdsGeneric(requestContext, hardwareId, recordingServerId, deviceSearch);
            }
            else if (String.Equals(parentEntityName, "RecordingServer", StringComparison.Ordinal))
            {
                string hardwareId = null;
                string recordingServerId = parentId;
                return Device.QueryDeviceIdsGeneric(requestContext, recordingServerId, hardwareId, deviceSearch);
            }
            else if (String.Equals(parentEntityName, "Hardware", StringComparison.Ordinal))
            {
                string recordingServerId = null;
                string hardwareId = parentId;
                return Device.QueryDeviceIdsGeneric(requestContext, recordingServerId, hardwareId, deviceSearch);
            }
            else if (String.Equals(parentEntityName, "CameraDeviceGroup", StringComparison.Ordinal) ||
                     String.Equals(parentEntityName, "MicrophoneDeviceGroup", StringComparison.Ordinal) ||
                     String.Equals(parentEntityName, "SpeakerDeviceGroup", StringComparison.Ordinal) ||
                     String.Equals(parentEntityName, "InputDeviceGroup", StringComparison.Ordinal) ||
                     String.Equals(parentEntityName, "OutputDeviceGroup", StringComparison.Ordinal) ||
                     String.Equals(parentEntityName, "MetadataDeviceGroup", StringComparison.Ordinal))
            {
                // Each of the six group kinds only selects this branch; the type filter still
                // comes from entityName, not from the group kind.
                return Device.QueryDeviceIdsByDeviceGroup(requestContext, parentId, deviceSearch);
            }
            else if (String.Equals(parentEntityName, "RecordingStorage", StringComparison.Ordinal))
            {
                // Storage scope uses the parent id as the recording storage id together with the
                // same type filter.
                return Device.QueryDeviceIdsByRecordingStorage(requestContext, parentId, deviceSearch);
            }

            // An unrecognised parent entity name gives null rather than an empty array, so callers
            // must handle null.
            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Devices cannot be created through this handler; every call throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validates the entity name, reads each known property by name and passes them all to
        /// Device.UpdateDevice, then converts the returned device so the caller gets the stored
        /// state.
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            try
            {
                // Only the exception matters here; the resolved device type is discarded.
                DeviceTypeUtilities.ResolveDeviceTypeFromDeviceEntityName(genericObject.EntityName); // Will validate that the device is supported
            }
            catch (ArgumentException)
            {
                // A bare throw passes the ArgumentException on with its original stack trace.
                throw;
            }

            // The success flags are ignored, so a missing property reaches UpdateDevice as
            // whatever value TryGetProperty assigns on failure.
            string deviceId;
            genericObject.Properties.TryGetProperty("Id", out deviceId);
            string name;
            genericObject.Properties.TryGetProperty("Name", out name);
            string description;
            genericObject.Properties.TryGetProperty("Description", out description);
            bool? enabled;
            genericObject.Properties.TryGetProperty("Enabled", out enabled);
            bool? recordingEnabled;
            genericObject.Properties.TryGetProperty("RecordingEnabled", out recordingEnabled);
            string recordingStorageId;
            genericObject.Properties.TryGetProperty("RecordingStorageId", out recordingStorageId);
            double? recordingFramerate;
            genericObject.Properties.TryGetProperty("RecordingFramerate", out recordingFramerate);
            bool? prebufferEnabled;
            genericObject.Properties.TryGetProperty("PrebufferEnabled", out prebufferEnabled);
            bool? prebufferRAM;
            // The wire name differs from the variable: "PrebufferInMemory" feeds prebufferRAM,
            // just as "EdgeStoragePlaybackEnabled" feeds edgeStoragePlayback.
            genericObject.Properties.TryGetProperty("PrebufferInMemory", out prebufferRAM);
            int? prebufferSeconds;
            genericObject.Properties.TryGetProperty("PrebufferSeconds", out prebufferSeconds);
            bool? edgeStorageEnabled;
            genericObject.Properties.TryGetProperty("EdgeStorageEnabled", out edgeStorageEnabled);
            bool? edgeStoragePlayback;
            genericObject.Properties.TryGetProperty("EdgeStoragePlaybackEnabled", out edgeStoragePlayback);
            bool? recordKeyframesOnly;
            genericObject.Properties.TryGetProperty("RecordKeyframesOnly", out recordKeyframesOnly);
            bool? manualTimeoutEnabled;
            genericObject.Properties.TryGetProperty("ManualRecordingTimeoutEnabled", out manualTimeoutEnabled);
            int? manualTimeoutMinutes;
            genericObject.Properties.TryGetProperty("ManualRecordingTimeoutMinutes", out manualTimeoutMinutes);
            bool? recordOnRelatedDevices;
            genericObject.Properties.TryGetProperty("RecordOnRelatedDevices", out recordOnRelatedDevices);
            string gisPoint;
            genericObject.Properties.TryGetProperty("GisPoint", out gisPoint);
            string shortName;
            genericObject.Properties.TryGetProperty("ShortName", out shortName);
            string shortcut;
            genericObject.Properties.TryGetProperty("Shortcut", out shortcut);
            int? icon;
            genericObject.Properties.TryGetProperty("Icon", out icon);
            double? coverageDirection;
            genericObject.Properties.TryGetProperty("CoverageDirection", out coverageDirection);
            double? coverageDepth;
            genericObject.Properties.TryGetProperty("CoverageDepth", out coverageDepth);
            double? coverageFieldOfView;
            genericObject.Properties.TryGetProperty("CoverageFieldOfView", out coverageFieldOfView);

            // UpdateDevice takes its arguments by position, with the prebuffer values before the
            // recording values and shortcut last after customProperties, so changing the list
            // means matching that order exactly.
            return ConvertToGenericObject2(Device.UpdateDevice(requestContext, deviceId, name, description, enabled, prebufferEnabled, prebufferRAM, prebufferSeconds, recordingEnabled, recordingFramerate, edgeStorageEnabled, edgeStoragePlayback, recordKeyframesOnly, manualTimeoutEnabled, manualTimeoutMinutes,recordOnRelatedDevices, gisPoint, shortName, icon, coverageDirection, coverageDepth, coverageFieldOfView, customProperties, shortcut));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Devices cannot be deleted through this handler; every call throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds the flat property list first and the relation list second; returns null for a
        /// null device or an Unknown type, so all the work above is dropped in that case.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(Device device)
        {
            if (device != null)
            {
                List<ObjectProperty2> properties = new List<ObjectProperty2>();
                properties.Add(new ObjectProperty2("Id", device.Id));
                properties.Add(new ObjectProperty2("Name", device.Name));
                properties.Add(new ObjectProperty2("Description", device.Description));
                properties.Add(new ObjectProperty2("CreatedDate", device.CreatedDate));
                properties.Add(new ObjectProperty2("LastModified", device.LastModified));
                // The type is sent as its enum name string, not its numeric value.
                properties.Add(new ObjectProperty2("DeviceType", device.DeviceType.ToString()));
                properties.Add(new ObjectProperty2("Enabled", device.Enabled));
                properties.Add(new ObjectProperty2("DeviceIndex", device.DeviceIndex));

                properties.Add(new ObjectProperty2("GisPoint", device.GisPoint));
                properties.Add(new ObjectProperty2("ShortName", device.ShortName));
                properties.Add(new ObjectProperty2("Icon", device.Icon));
                properties.Add(new ObjectProperty2("CoverageDirection", device.CoverageDirection));
                properties.Add(new ObjectProperty2("CoverageDepth", device.CoverageDepth));
                properties.Add(new ObjectProperty2("CoverageFieldOfView", device.CoverageFieldOfView));

                // Recording settings are added only for recording device types, so an object for
                // any other type has none of these keys at all.
                if (DeviceTypeUtilities.IsRecordingDevice(device.DeviceType))
                {
                    properties.Add(new ObjectProperty2("RecordingEnabled", device.RecordingEnabled));
                    properties.Add(new ObjectProperty2("RecordingStorageId", device.RecordingStorageId));
                    properties.Add(new ObjectProperty2("RecordingFramerate", device.RecordingFramerate));
                    properties.Add(new ObjectProperty2("PrebufferEnabled", device.PrebufferEnabled));
                    properties.Add(new ObjectProperty2("PrebufferInMemory", device.PrebufferInMemory));
                    properties.Add(new ObjectProperty2("PrebufferSeconds", device.PrebufferSeconds));
                    properties.Add(new ObjectProperty2("EdgeStorageEnabled", device.EdgeStorageEnabled));
                    properties.Add(new ObjectProperty2("EdgeStoragePlaybackEnabled", device.EdgeStoragePlayback));
                    properties.Add(new ObjectProperty2("RecordKeyframesOnly", device.RecordKeyframesOnly));
                    properties.Add(new ObjectProperty2("ManualRecordingTimeoutEnabled", device.ManualTimeoutEnabled));
                    properties.Add(new ObjectProperty2("ManualRecordingTimeoutMinutes", device.ManualTimeoutMinutes));
                    properties.Add(new ObjectProperty2("RecordOnRelatedDevices", device.RecordOnRelatedDevices));
                }

                // The hardware and recording server ids appear both as plain properties and,
                // below, as relations to the Hardware and RecordingServer entities.
                properties.Add(new ObjectProperty2("HardwareId", device.HardwareId));
                properties.Add(new ObjectProperty2("RecordingServerId", device.RecordingServerId));

                List<RelationProperty> relationProperties = new List<RelationProperty>();
                relationProperties.Add(new RelationProperty("RecordingServer", device.RecordingServerId));
                relationProperties.Add(new RelationProperty("Hardware", device.HardwareId));

                // Without a known type no entity name can be resolved, so an Unknown device yields
                // null.
                if (device.DeviceType != DeviceType.Unknown)
                {
                    // The entity name of the result follows the device's actual type, not the name
                    // the caller asked with, so a "Device" query can return a "CameraDevice"
                    // object.
                    string entityName = DeviceTypeUtilities.ResolveDeviceEntityNameFromDeviceType(device.DeviceType);
                    return new GenericObject2(device.Id, entityName, properties.ToArray(), relationProperties.ToArray());
                }
            }

            return null;
        }

        /// <summary>
        /// Converts each device in order; null results are kept so positions line up with the input
        /// array.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2(Device[] devices)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            foreach (Device device in devices)
            {
                genericObjects.Add(ConvertToGenericObject2(device));
            }
            return genericObjects.ToArray();
        }

        /// <summary>
        /// Exact, case-sensitive match of eight names; for example "CameraDevice" gives Camera
        /// while "cameraDevice" throws ArgumentException, and null throws ArgumentNullException.
        /// </summary>
        internal static DeviceTypeSearch ResolveDeviceTypeSearchFromEntityName(string entityName)
        {
            if (entityName == null) throw new ArgumentNullException(nameof(entityName));

            // "Device" searches every type, while "RecordingDevice" is narrower and uses its own
            // RecordingDevice filter.
            if (string.Equals(entityName, "Device", StringComparison.Ordinal))
                return DeviceTypeSearch.All;
            if (string.Equals(entityName, "RecordingDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.RecordingDevice;
            if (string.Equals(entityName, "CameraDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Camera;
            if (string.Equals(entityName, "MicrophoneDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Microphone;
            if (string.Equals(entityName, "MetadataDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Metadata;
            if (string.Equals(entityName, "SpeakerDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Speaker;
            if (string.Equals(entityName, "InputDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Input;
            if (string.Equals(entityName, "OutputDevice", StringComparison.Ordinal))
                return DeviceTypeSearch.Output;

            // The message includes the rejected name so the failing request can be identified.
            throw new ArgumentException("The entityName '" + entityName + "' is not supported", "entityName");
        }
        #region IGenericFunction Members

        /// <summary>
        /// Dispatches on the exact function name; any other name throws the VMO60311 exception,
        /// with a null name shown as "&lt;Null&gt;".
        /// </summary>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "QueryOtherRecordingServersWithMedia":
                    return QueryOtherRecordingServersWithMedia(requestContext, parameters);
                case "QueryOtherDevicesWithMediaOnRecorder":
                    return QueryOtherDevicesWithMediaOnRecorder(requestContext, parameters);
                default:
                    throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
            }
        }

        private static GenericObject2[] QueryOtherRecordingServersWithMedia(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            // Only the first parameter's "Id" property is read, and it is taken as the device id.
            string deviceId = GenericObjectHelper2.GetProperty<string>(parameters.FirstOrDefault().Properties, "Id");
            // Each returned id is wrapped as an object holding only the id, with no entity name,
            // no properties and no relations.
            return Device.QueryOtherRecordingServersWithMedia(requestContext, deviceId).Select(
               id => new GenericObject2(id, null, Array.Empty<ObjectProperty2>(), null)).ToArray();
        }

        private static GenericObject2[] QueryOtherDevicesWithMediaOnRecorder(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            // Only the first parameter is used; any further parameters are ignored.
            GenericObject2 parameter = parameters.FirstOrDefault();
            // Both the parameter and its property collection are checked before reading "Id",
            // which here names a recording server.
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");
            string recordingServerId = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "Id");

            // The returned ids are wrapped the same bare way as in
            // QueryOtherRecordingServersWithMedia.
            return Device.QueryOtherDevicesWithMediaOnRecorder(requestContext, recordingServerId).Select(
                           id => new GenericObject2(id, null, Array.Empty<ObjectProperty2>(), null)).ToArray();
        }
        #endregion IGenericFunction Members
    }
}
