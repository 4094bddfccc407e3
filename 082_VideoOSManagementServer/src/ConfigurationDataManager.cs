/*
 * Collects small static query entry points for configuration data, each placed on the data class
 * it returns. Every method follows one pattern: create a purpose-specific data component from the
 * caller's request context, make a single call on it, and dispose the component when the using
 * block ends. Each query therefore works with a fresh component, and no state is shared between
 * calls. The data classes themselves are plain property bags that these components fill and
 * return. The request context passed in is the only thing the components are created from, so
 * results depend on the caller it represents.
 */
using System;
using System.Collections.Generic;
using static VideoOS.Common.Integration.Data;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary> 
    /// ConfigurationDataManager is a simple interface toward DataProcessor when methods does not
    /// fit into the generic pattern.
    /// </summary>
    public sealed class ConfigurationDataManager
    {
        /// <summary>
        /// Opens a configuration data component for this one read and returns the client settings
        /// XML exactly as the component produces it, with no parsing here.
        /// </summary>
        internal static string GetSmartClientSettingsXml(IGeminiRequestContext requestContext)
        {
            // The component is disposed as soon as the return value has been produced, and also if
            // the call throws.
            using (var component = requestContext.CreateConfigurationDataComponent())
            {
                return component.GetClientSettingsXml();
            }
        }

        /// <summary>
        /// Returns a single IdNameDescription for the home site, passing through unchanged whatever
        /// the component gives back.
        /// </summary>
        internal static IdNameDescription FindHomeSiteInfo(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateConfigurationDataComponent())
            {
                return component.FindHomeSiteInfo();
            }
        }

        /// <summary>
        /// Returns the array built by the component; this method adds no filtering or ordering of
        /// its own.
        /// </summary>
        internal static AudioMessageIdNameDescription[] FindAudioMessages(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateConfigurationDataComponent())
            {
                return component.FindAudioMessages();
            }
        }

        /// <summary>
        /// A yes/no answer from the configuration data component, returned directly.
        /// </summary>
        internal static bool FindPrivacyMaskUsed(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateConfigurationDataComponent())
            {
                return component.FindPrivacyMaskUsed();
            }
        }
    }

    /// <summary>
    /// Contains data about the simple Device object
    /// </summary>
    public sealed class DeviceData
    {
        /// <summary>
        /// Gets or sets the Identifier.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the Hardware Identifier.
        /// </summary>
        public Guid HardwareId { get; set; }
        /// <summary>
        /// Gets or sets the Device Type.
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the Streams.
        /// </summary>
        public string Streams { get; set; }
        /// <summary>
        /// Gets or sets the Shortcut.
        /// </summary>
        public string Shortcut { get; set; }
        /// <summary>
        /// Gets or sets the Settings.
        /// </summary>
        public string Settings { get; set; }
        /// <summary>
        /// Gets or sets the Presets.
        /// </summary>
        public string Presets { get; set; }
        /// <summary>
        /// Gets or sets the MulticastEnabled.
        /// </summary>
        public bool MulticastEnabled { get; set; }
        /// <summary>
        /// Gets or sets the DeviceIndex.
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Gets or sets the EdgestoragePlaybackEnabled.
        /// </summary>
        public bool EdgestoragePlaybackEnabled { get; set; }
        /// <summary>
        /// Gets or sets the ManualTimeoutEnabled.
        /// </summary>
        public bool ManualTimeoutEnabled { get; set; }
        /// <summary>
        /// Gets or sets the ManualTimeoutMinutes.
        /// </summary>
        public int ManualTimeoutMinutes { get; set; }
        /// <summary>
        /// Gets or sets the GisPoint.
        /// </summary>
        public string GisPoint { get; set; }
        /// <summary>
        /// Gets or sets the ShortName.
        /// </summary>
        public string ShortName { get; set; }
        /// <summary>
        /// Gets or sets the Icon.
        /// </summary>
        public int Icon { get; set; }
        /// <summary>
        /// Gets or sets the CoverageDirection.
        /// </summary>
        public double CoverageDirection { get; set; }
        /// <summary>
        /// Gets or sets the CoverageDepth.
        /// </summary>
        public double CoverageDepth { get; set; }
        /// <summary>
        /// Gets or sets the CoverageFieldOfView.
        /// </summary>
        public double CoverageFieldOfView { get; set; }

        /// <summary>
        /// Query and filter the collection of DeviceData for a given RecoderAdmin.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id of the recorder admin.</param>
        internal static IEnumerable<DeviceData> QueryEnabledDevicesByRecorderAdmin(IGeminiRequestContext requestContext, Guid id)
        {
            // A device data component is created for this call only and released when the block
            // exits, whether the query succeeds or throws.
            using (var component = requestContext.CreateDeviceDataComponent())
            {
                // The recorder admin id is passed to the component unchanged; this method adds no
                // filtering of its own.
                return component.QueryEnabledDevicesByRecorderAdmin(id);
            }
        }

        /// <summary>
        /// Gets a dictionary of all role devices for all the given roles including device member of its parent group (recursively) returning 
        /// a dictionary with the key as devicegroupId and the value all devicedata in that group (not recursive).
        /// If not cameras are member of the group the device group id is not added to the dictionary.
        /// </summary>
        internal static Dictionary<Guid, IEnumerable<DeviceData>> QueryEnabledDevicesByRoleId(IGeminiRequestContext requestContext, string[] roleIds)
        {
            // Uses its own device data component, separate from the one used by the other
            // DeviceData queries.
            using (var component = requestContext.CreateDeviceDataComponent())
            {
                // The role id array is passed through as is, and the dictionary returned by the
                // component is handed back to the caller directly.
                return component.QueryEnabledDevicesByRoleId(roleIds);
            }
        }

        /// <summary>
        /// Gets all device ids that belong to a Hardware 
        /// </summary>
        internal static IEnumerable<Guid> QueryDeviceIdsByHardware(IGeminiRequestContext requestContext, Guid id)
        {
            // Same open-call-dispose pattern, keyed by a hardware id instead of a recorder admin
            // id.
            using (var component = requestContext.CreateDeviceDataComponent())
            {
                // Returns only the Guid of each device, not DeviceData objects, so callers that
                // need names or settings must query again.
                return component.QueryDeviceIdsByHardware(id);
            }
        }


    }

    /// <summary>
    /// Contains data about the simple DeviceDisabled object
    /// </summary>
    public sealed class DeviceDisabledData
    {
        /// <summary>
        /// Gets or sets the RecorderId.
        /// </summary>
        public Guid RecorderId { get; set; }
        /// <summary>
        /// Gets or sets the HardwareId.
        /// </summary>
        public Guid HardwareId { get; set; }
        /// <summary>
        /// Gets or sets the DeviceId.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the DeviceType.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Gets or sets the DeviceName.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Query and filter the collection of DeviceDisables for accessible devices.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<DeviceDisabledData> QueryDisabledDevicesAdmin(IGeminiRequestContext requestContext)
        {
            // Uses the disabled-device component rather than the device data component, so its
            // results come back as DeviceDisabledData records.
            using (var component = requestContext.CreateDeviceDisabledDataComponent())
            {
                // Takes no filter argument; the request context is the only input to the query.
                return component.QueryDisabledDevices();
            }
        }

    }

    /// <summary>
    /// Contains data about the simple DeviceGroup object
    /// </summary>
    public sealed class DeviceGroupData
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the ParentDeviceGroupId.
        /// </summary>
        public Guid ParentDeviceGroupId { get; set; }
        /// <summary>
        /// Gets or sets the DeviceType.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets a collection containing information on all DeviceGroups.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<DeviceGroupData> QueryDeviceGroupsAll(IGeminiRequestContext requestContext)
        {
            // A device group data component is opened for this single query and disposed
            // afterwards.
            using (var component = requestContext.CreateDeviceGroupDataComponent())
            {
                // Each returned record carries a ParentDeviceGroupId, so the group hierarchy is
                // expressed by links between flat records rather than by nesting.
                return component.QueryDeviceGroupsAll();
            }
        }

        /// <summary>
        /// Returns a dictionary from one Guid to a sequence of Guids, taken from the component's
        /// all-members query with no device type filter.
        /// </summary>
        internal static Dictionary<Guid, IEnumerable<Guid>> QueryDeviceGroupMembers(IGeminiRequestContext requestContext)
        {
            using (var component = requestContext.CreateDeviceGroupDataComponent())
            {
                // The method name drops the All suffix of the component call it wraps; the
                // component's dictionary is returned as is.
                return component.QueryDeviceGroupMembersAll();
            }
        }

        /// <summary>
        /// Filtered by device type; unlike the method above, the member collections are HashSet
        /// values, so no key holds the same member id twice.
        /// </summary>
        internal static Dictionary<Guid, HashSet<Guid>> QueryDeviceGroupMembersNonAdmin(IGeminiRequestContext requestContext, DeviceType deviceType)
        {
            using (var component = requestContext.CreateDeviceGroupDataComponent())
            {
                // Calls the component's non-admin variant; the choice between this and the ForType
                // variant below is left to the caller.
                return component.QueryDeviceGroupMembersAllNonAdmin(deviceType);
            }
        }

        /// <summary>
        /// Same shape as the non-admin variant, but routed to the component's ForType query.
        /// </summary>
        internal static Dictionary<Guid, HashSet<Guid>> QueryDeviceGroupMembersForType(IGeminiRequestContext requestContext, DeviceType deviceType)
        {
            using (var component = requestContext.CreateDeviceGroupDataComponent())
            {
                // The deviceType argument is passed through unchanged.
                return component.QueryDeviceGroupMembersAllForType(deviceType);
            }
        }
    }

    /// <summary>
    /// Contains data about the simple DeviceLink object
    /// </summary>
    public sealed class DeviceLinkData
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public Guid IdDevice { get; set; }
        /// <summary>
        /// Gets or sets the IdDeviceLink.
        /// </summary>
        public Guid IdDeviceLink { get; set; }
        /// <summary>
        /// Gets or sets the Priority.
        /// </summary>
        public int Priority { get; set; }
        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Query and filter the collection of DeviceLinks for accessible devices.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<DeviceLinkData> QueryDeviceLinks(IGeminiRequestContext requestContext)
        {
            // Opens a device link data component for one query and disposes it afterwards.
            using (var component = requestContext.CreateDeviceLinkDataComponent())
            {
                // Returns DeviceLinkData records as produced by the component; each pairs a device
                // id with a linked device id and a priority.
                return component.QueryDeviceLinks();
            }
        }

    }

    /// <summary>
    /// Contains data about the simple DeviceTrack object
    /// </summary>
    public sealed class DeviceTrackData
    {
        /// <summary>
        /// Gets or sets the DeviceId.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the TrackId.
        /// </summary>
        public Guid TrackId { get; set; }
        /// <summary>
        /// Gets or sets the DefaultPlayback.
        /// </summary>
        public bool DefaultPlayback { get; set; }
        /// <summary>
        /// Gets or sets the MergeEdge.
        /// </summary>
        public bool MergeEdge { get; set; }
        /// <summary>
        /// Gets or sets the IsPrimary.
        /// </summary>
        public bool IsPrimary { get; set; }
        /// <summary>
        /// Gets or sets the IsEdge.
        /// </summary>
        public bool IsEdge { get; set; }

        /// <summary>
        /// Query and filter the collection of DeviceTracks for accessible devices.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceIds">The array of Ids of the devices the tracks belong to</param>
        internal static Dictionary<Guid, IEnumerable<DeviceTrackData>> QueryDeviceTracksByDeviceIds(IGeminiRequestContext requestContext, Guid[] deviceIds)
        {
            // Uses a device track data component that lives only for this call.
            using (var component = requestContext.CreateDeviceTrackDataComponent())
            {
                // Returns a dictionary from a Guid key to the tracks for that key; the deviceIds
                // array is passed to the component unchanged.
                return component.QueryDeviceTracksByDeviceIds(deviceIds);
            }
        }

    }

    /// <summary>
    /// Contains data about the simple EventType object
    /// </summary>
    public sealed class EventTypeData
    {
        /// <summary>
        /// Gets or sets the Identifier.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets the Description, which is always empty.
        /// </summary>
        public string Description { get { return string.Empty; } }
        /// <summary>
        /// Gets or sets the GeneratorType.
        /// </summary>
        public string GeneratorType { get; set; }
        /// <summary>
        /// Gets or sets the GeneratorSubType.
        /// </summary>
        public string GeneratorSubType { get; set; }
        /// <summary>
        /// Gets or sets the BuiltIn flag.
        /// </summary>
        public bool BuiltIn { get; set; }

        /// <summary>
        /// Query and filter the collection of EventTypes.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<EventTypeData> QueryEventTypes(IGeminiRequestContext requestContext)
        {
            // Event type records returned here always have an empty Description, because that
            // property has no setter and returns string.Empty.
            using (var component = requestContext.CreateEventTypeDataComponent())
            {
                // The component's result is returned without further filtering in this method.
                return component.QueryEventTypes();
            }
        }
    }

    /// <summary>
    /// Contains data about the simple HardwareModified object
    /// </summary>
    public class HardwareModifiedData
    {
        /// <summary>
        /// Gets or sets the HardwareId.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        public DateTime LastModified { get; set; }
    }


    /// <summary>
    /// Contains data about the simple ExternalPlugins object
    /// </summary>
    public sealed class ExternalPluginsData
    {
        /// <summary>
        /// Gets or sets the PluginId.
        /// </summary>
        public Guid PluginId { get; set; }
        /// <summary>
        /// Gets or sets the Data.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Gets a collection containing information on all ExternalServerPlugins.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<ExternalPluginsData> QueryExternalServerPlugins(IGeminiRequestContext requestContext)
        {
            // Each plugin query opens its own external plugins component and disposes it when
            // done, so the three plugin methods share nothing.
            using (var component = requestContext.CreateExternalPluginsDataComponent())
            {
                // Returns server plugin records, each a plugin id paired with its data string.
                return component.QueryExternalServerPlugins();
            }
        }

        /// <summary>
        /// Gets a collection containing all clientsettings of type ExternalSmartClientPlugin.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        internal static IEnumerable<ExternalPluginsData> QueryExternalSmartClientPlugins(IGeminiRequestContext requestContext)
        {
            // Same component type as the server plugin query, created afresh for this call.
            using (var component = requestContext.CreateExternalPluginsDataComponent())
            {
                // Returns smart client plugin records in the same PluginId-plus-Data shape as the
                // server plugins.
                return component.QueryExternalSmartClientPlugins();
            }
        }

        /// <summary>
        /// Gets the external smart client plugin with the given id.
        /// </summary>
        internal static ExternalPluginsData QueryExternalSmartClientPlugin(IGeminiRequestContext requestContext, Guid pluginId)
        {
            // Looks up a single smart client plugin by id through a fresh external plugins
            // component.
            using (var component = requestContext.CreateExternalPluginsDataComponent())
            {
                // Returns one record rather than a collection; the pluginId is passed through
                // unchanged.
                return component.QueryExternalSmartClientPlugin(pluginId);
            }
        }
    }
}
