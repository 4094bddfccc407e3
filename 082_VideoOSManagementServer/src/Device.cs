using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Management.Server.BackgroundEventProcessing;
using VideoOS.Management.Server.LPR;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.SQL;
using VideoOS.Utilities;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Data holder for one device, plus static entry points that look devices up, filter them by
    /// the caller's permissions and save changes to them.
    /// </summary>
    internal sealed class Device
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime LastModified { get; set; }
        public DeviceType DeviceType { get; set; }
        public string SettingsXml { get; set; }
        public bool Enabled { get; set; }
        public int DeviceIndex { get; set; }
        public string RecordingStorageId { get; set; }
        public bool RecordingEnabled { get; set; }
        public double RecordingFramerate { get; set; }
        public bool PrebufferEnabled { get; set; }
        public bool PrebufferInMemory { get; set; }
        public int PrebufferSeconds { get; set; }
        public bool EdgeStorageEnabled { get; set; }
        public bool EdgeStoragePlayback { get; set; }
        public bool RecordKeyframesOnly { get; set; }
        public bool ManualTimeoutEnabled { get; set; }
        public int ManualTimeoutMinutes { get; set; }
        public bool RecordOnRelatedDevices { get; set; }
        public CustomProperty[] CustomProperties { get; set; }
        public string HardwareId { get; set; }
        public string RecordingServerId { get; set; }
        public string GisPoint { get; set; }
        public string ShortName { get; set; }
        public int Icon { get; set; }
        public double CoverageDirection { get; set; }
        public double CoverageDepth { get; set; }
        public double CoverageFieldOfView { get; set;  }
        public string Shortcut { get; set; }
        public bool MulticastEnabled { get; set; }
        public int PtzManualSessionTimeout { get; set; }
        public int PtzReservedSessionTimeout { get; set; }
        public int PtzExtendedManualSessionTimeout { get; set; }
        public bool PtzEnabled { get; set; }

        public bool FailoverLiveOnly { get; set; }
        public bool DisableOnFailover { get; set; }

        /// <summary>
        /// Builds a new DeviceSettingUtilities from the current SettingsXml on every read, so it
        /// always reflects the latest SettingsXml. Keep it in a local when reading several settings
        /// in a row.
        /// </summary>
        public DeviceSettingUtilities SettingUtilities => new DeviceSettingUtilities(SettingsXml);

        /// <summary>
        /// Retrieves specified Device
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The Device Id of the record to retrieve.</param>
        /// <returns>A Device record</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If <paramref name="id"/> is missing.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If <paramref name="id"/> is itself invalid.</exception>
        public static Device QueryDeviceById(IGeminiRequestContext requestContext, string id)
        {
            // The id is passed by ref, so the rest of the method uses whatever value the check
            // leaves in it.
            Validation.CheckObjectId(ref id, "id");

            Device device = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                device = deviceComponent.QueryDeviceById(id);
            }

            // A device the caller may not read is reported exactly like a missing one: both give
            // null.
            if (device != null)
            {
                // The security namespace depends on the device type, so the device has to be
                // loaded before read access can be checked.
                Guid deviceSecurityNamespaceId = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;

                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, deviceSecurityNamespaceId, SecurityApplications.GENERIC_READ, id))
                {
                    device = null;
                }
            }

            return device;
        }

        /// <summary>
        /// Checks if a device exists
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The Device Id of the record to analyse.</param>
        /// <returns>True if device exists and Generic read permission is allowed</returns>
        /// <exception cref="ArgumentMissingException">If <paramref name="id"/> is missing.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If <paramref name="id"/> is itself invalid.</exception>
        /// <exception cref="DatabaseConnectionException">Database connection was lost and could not be re-established.</exception>
        /// <exception cref="SecurityException">If the call is not granted GENERIC_READ permission to this device.</exception>
        public static bool DeviceExists(IGeminiRequestContext requestContext, string id)
        {
            Validation.CheckObjectId(ref id, "id");

            Guid deviceSecurityNamespaceId;
            try
            {
                // Only the security namespace is looked up first, so permission is settled before
                // the full record is loaded. An unknown id returns false here without any
                // permission check.
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, id);
            }
            catch (UnknownDeviceException)
            {
                // device doesn't exist so no need to check permission
                return false;
            }

            // Denied read access returns false instead of throwing, so callers cannot tell a
            // hidden device from a missing one.
            if(!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, deviceSecurityNamespaceId, SecurityApplications.GENERIC_READ, id))
            {
                // device found and permission was requested: permission denied
                return false;
            }

            // device found and permission was requested: permission allowed

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                // The record is still loaded after the namespace lookup, and only a non-null
                // result counts as existing.
                var device = deviceComponent.QueryDeviceById(id);
                return device != null;
            }
        }

        /// <summary>
        /// Retrieves specified Device
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The Ids of the records to retrieve.</param>
        /// <returns>An array of Device records</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If <paramref name="ids"/> is missing.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If an object id is itself invalid.</exception>
        public static Device[] QueryDevicesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            Validation.CheckObjectIdArray(ids, "ids");

            Device[] devices = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                devices = deviceComponent.QueryDevicesByIds(ids);
            }

            // Devices without GENERIC_READ are dropped without error. The result can be shorter
            // than ids, and its order follows what the component returned.
            return FilterDevices(requestContext, devices);
        }

                /// <summary>
        /// Retrieves specified Device
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The Ids of the records to retrieve.</param>
        /// <returns>An array of Device records</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If <paramref name="ids"/> is missing.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If an object id is itself invalid.</exception>
        public static Device[] QueryDevicesByIdsNoSecurity(IGeminiRequestContext requestContext, string[] ids)
        {
            // No permission filtering is done here: every device the component returns is handed
            // back, so callers must settle access themselves.
            Validation.CheckObjectIdArray(ids, "ids");

            Device[] devices = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                devices = deviceComponent.QueryDevicesByIds(ids);
            }

            return devices;
        }
        /// <summary>
        /// Retrieves devices for the specified recorder and hardware with the option of specifying only devices of a specific type.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recorderId">Smart client Id of the recording server the device will be retrieved from. Required.</param>
        /// <param name="hardwareId">Smart client Id of the hardware parent of device. Optional.</param>
        /// <param name="deviceTypeSearch">Specify the type of devices to retrieve.</param>
        /// <returns>Array of strings of device ids.</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If required argument not provided.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If argument value provided is itself invalid.</exception>
        public static string[] QueryDeviceIdsGeneric(IGeminiRequestContext requestContext, string recorderId, string hardwareId, DeviceTypeSearch deviceTypeSearch)
        {
            Validation.CheckObjectId(ref recorderId, "recorderId", true);
            Validation.CheckObjectId(ref hardwareId, "hardwareId", true);

            Device[] devices = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                string[] deviceIds = deviceComponent.QueryDeviceIdsGeneric(recorderId, hardwareId, deviceTypeSearch);
                // The component yields only ids. Full devices are loaded because the permission
                // filter needs each DeviceType to pick the security namespace, and the result is
                // projected back to ids afterwards.
                devices = deviceComponent.QueryDevicesByIds(deviceIds);
            }

            devices = FilterDevices(requestContext, devices);
            return (from f in devices select f.Id).ToArray();
        }

        /// <summary>
        /// Retrieves a list of device ids for a specific device group.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceGroupId">The id of a device group.</param>
        /// <param name="deviceTypeSearch">Specify the type of devices to retrieve.</param>
        /// <returns>Array of strings of device ids.</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If required argument not provided.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If argument value provided is itself invalid.</exception>
        public static string[] QueryDeviceIdsByDeviceGroup(IGeminiRequestContext requestContext, string deviceGroupId, DeviceTypeSearch deviceTypeSearch)
        {
            Validation.CheckObjectId(ref deviceGroupId, "deviceGroupId", true);

            Device[] devices = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                string[] deviceIds = deviceComponent.QueryDevicesIdsByGroup(deviceGroupId, deviceTypeSearch);
                devices = deviceComponent.QueryDevicesByIds(deviceIds);
            }

            devices = FilterDevices(requestContext, devices);
            return (from f in devices select f.Id).ToArray();
        }

        /// <summary>
        /// Unlike the id-based queries, the result is not passed through FilterDevices. The
        /// caller's role ids go to the id query instead, together with the paging values maxResults
        /// and startIndex.
        /// </summary>
        public static Device[] QueryDevicesByFilter(IGeminiRequestContext requestContext, string deviceGroupId, DeviceTypeSearch deviceTypeSearch, string filter, int maxResults, int startIndex, bool checkDevicesEnabled)
        {
            Validation.CheckObjectId(ref deviceGroupId, "deviceGroupId", true);

            Device[] devices = null;

            // Get the identity of the user that is making the request. It includes
            // the list of roles that the user is in.
            VideoOS.Management.Common.Identity userObject = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded);

            // Extract the ids of all of the Roles in which the user is a member.
            // This is used to determine which devices in this group are visible to the user.
            string[] userRolesIds = userObject.MemberOfRoles.Select(f => f.ToString()).ToArray();

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                // Query the ids of the devices
                string[] deviceIds = deviceComponent.QueryDeviceIdsByFilter(userRolesIds, deviceGroupId, deviceTypeSearch, filter, maxResults, startIndex, checkDevicesEnabled);

                // Query the information about the devices
                devices = deviceComponent.QueryDevicesByIdsSorted(deviceIds);
            }

            return devices;
        }

        /// <summary>
        /// As in QueryDevicesByFilter, visibility rests on the role ids handed to the id query, and
        /// no FilterDevices pass follows.
        /// </summary>
        public static Device[] QueryDevicesByTypeAndFilter(IGeminiRequestContext requestContext, DeviceTypeSearch deviceTypeSearch, string filter, bool checkDevicesEnabled)
        {
            Device[] devices = null;

            // Get the identity of the user that is making the request. It includes
            // the list of roles that the user is in.
            VideoOS.Management.Common.Identity userObject = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded);

            // Extract the ids of all of the Roles in which the user is a member.
            // This is used to determine which devices are visible to the user.
            string[] userRolesIds = userObject.MemberOfRoles.Select(f => f.ToString()).ToArray();

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                // Query the ids of the devices
                string[] deviceIds = deviceComponent.QueryDeviceIdsByTypeAndFilter(userRolesIds, deviceTypeSearch, filter, checkDevicesEnabled);

                // Query the information about the devices
                devices = deviceComponent.QueryDevicesByIdsSorted(deviceIds);
            }

            return devices;
        }

        /// <summary>
        /// Retrieves device information for appropriate devices.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceNameContains">Phrase the returned devices names should contain. Case insensitive. Can be set to empty or null to ignore the search parameter.</param>
        /// <param name="hardwareAddressContains">Phrase the returned devices hardware addresses contain. Case insensitive. Can be set to empty or null to ignore the search parameter.</param>
        /// <param name="deviceTypes">Device types to limit our returned values. Can be empty or null to ignore the search parameter. If all devices (or all device types) should be included, no reason to pass any value here.</param>
        /// <param name="deviceIdEquals">Device Id the retrieved devices must match. Can be set to empty or null to ignore the search parameter.</param>
        /// <param name="hardwareIdEquals">Hardware Id the retrieved devices must match. Can be set to empty or null to ignore the search parameter. Setting this to non-empty value should be returning data only for input or output devices.</param>
        /// <returns>List of DeviceBasicInfoContract objects containing basic information of specified devices.</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        public static DeviceBasicInfoContract[] QueryDevicesInfoBySearch(IGeminiRequestContext requestContext, string deviceNameContains, string deviceShortNameContains, string deviceDescriptionContains, string hardwareAddressContains, string[] deviceTypes, string deviceIdEquals, string hardwareIdEquals, bool includeDisabledDevices)
        {
            // Null search terms become empty strings, which the parameter docs treat as "ignore
            // this criterion", so the component never receives null here.
            deviceNameContains = deviceNameContains ?? string.Empty;
            deviceShortNameContains = deviceShortNameContains ?? string.Empty;
            deviceDescriptionContains = deviceDescriptionContains ?? string.Empty;
            hardwareAddressContains = hardwareAddressContains ?? string.Empty;
            deviceIdEquals = deviceIdEquals ?? string.Empty;
            hardwareIdEquals = hardwareIdEquals ?? string.Empty;
            // Names differing only in case collapse to one, and the pseudo-type All is removed.
            // Example: { "x", "X", "all" } becomes { "x" }, and { "All" } alone becomes empty,
            // which means no type restriction.
            deviceTypes = (deviceTypes ?? Array.Empty<string>())
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(s => !string.Equals(s, "All", StringComparison.OrdinalIgnoreCase))
                .ToArray();

            DeviceBasicInfoContract[] deviceBasicInfoContracts;
            foreach (var deviceType in deviceTypes)
            {
                // Every remaining name must pass the enum check before Enum.Parse runs on it
                // below, so an unknown name fails with a validation error rather than a parse
                // error.
                Validation.CheckEnumValue<DeviceType>(deviceType, "deviceTypes");
            }

            // This Select is lazy: the names are parsed again each time it is enumerated,
            // including once per dictionary key in the check below and again inside the component
            // query.
            var validatedDeviceTypes = deviceTypes.Select(t => (DeviceType)Enum.Parse(typeof(DeviceType), t));
            // Naming every known type filters nothing, so the list is emptied and the query runs
            // without a type condition. Example: if the dictionary holds three types and all three
            // are passed, the component receives an empty sequence.
            if (DeviceTypeInformation.DeviceTypeDictionary.All(t => validatedDeviceTypes.Contains(t.Key)))
            {
                // if all device types included, we don't need to list them in the query
                validatedDeviceTypes = Enumerable.Empty<DeviceType>();
            }

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                string[] deviceIds = deviceComponent.QueryDeviceIdsBySearch(deviceNameContains, deviceShortNameContains, deviceDescriptionContains, hardwareAddressContains, validatedDeviceTypes, deviceIdEquals,
                                                                            hardwareIdEquals, includeDisabledDevices);
                deviceBasicInfoContracts = deviceComponent.QueryDeviceInfoByIds(deviceIds);
            }

            // The basic-info contracts go through the same GENERIC_READ filter as full devices.
            deviceBasicInfoContracts = FilterDevices(requestContext, deviceBasicInfoContracts);
            return deviceBasicInfoContracts;
        }

        /// <summary>
        /// Retrieves a list of device ids for a specific recording storage.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingStorageId">The id of a recording storage.</param>
        /// <param name="deviceTypeSearch">Specify the type of devices to retrieve.</param>
        /// <returns>Array of strings of device ids.</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If required argument not provided.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If argument value provided is itself invalid.</exception>
        public static string[] QueryDeviceIdsByRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId, DeviceTypeSearch deviceTypeSearch)
        {
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", true);

            Device[] devices = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                string[] deviceIds = deviceComponent.QueryDevicesIdsByRecordingStorage(recordingStorageId, deviceTypeSearch);
                devices = deviceComponent.QueryDevicesByIds(deviceIds);
            }

            devices = FilterDevices(requestContext, devices);
            return (from f in devices select f.Id).ToArray();
        }

        /// <summary>
        /// Validation helper method for the update device method. Checks to see if a device exists and whether the client 
        /// has permission to update the device.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The Device Id of the record to update.</param>
        /// <param name="name">Name of the device (Optional)</param>
        /// <param name="description">User entered description (Optional)</param>
        /// <param name="prebufferEnabled">Enable prebuffering (Optional)</param>
        /// <param name="prebufferInMemory">True: prebuffering in memory, False: prebuffering in database (Optional)</param>
        /// <param name="prebufferSeconds">Prebuffering amount in seconds (Optional)</param>
        /// <param name="recordingEnabled">Enable recording (Optional)</param>
        /// <param name="recordingFramerate">Recording Frame rate (Optional)</param>
        /// <param name="edgeStorageEnabled">Enable edge storage (Optional)</param>
        /// <param name="edgeStoragePlaybackEnabled">Enable edge storage playback (Optional)</param>
        /// <param name="recordKeyframesOnly">Only record key frames (Optional)</param>
        /// <param name="manualTimeoutEnabled">Enable manual recording timeout (Optional)</param>
        /// <param name="manualTimeoutMinutes">Manual recording timeout in minutes (Optional)</param>
        /// <param name="recordOnRelatedDevices">Record on related devices (Optional)</param>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If Id or Name is missing.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If an argument has a value that is invalid.</exception>
        public static void UpdateDeviceValidation(IGeminiRequestContext requestContext, string id, string name, string description,
            bool? enabled, bool? recordingEnabled, bool? prebufferEnabled, bool? prebufferInMemory, int? prebufferSeconds,
            double? recordingFramerate, bool? edgeStorageEnabled, bool? edgeStoragePlaybackEnabled, bool? recordKeyframesOnly,
            bool? manualTimeoutEnabled, int? manualTimeoutMinutes, bool? recordOnRelatedDevices,
            string gisPoint, string shortName, int? icon, double? coverageDirection, double? coverageDepth, double? coverageFieldOfView, string shortcut)
        {

            // Every value check runs before the device is looked up, so malformed input is
            // reported even for an unknown id.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref id, "Id");
            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            Validation.CheckBooleanValue(enabled, "Enabled", true);
            Validation.CheckBooleanValue(recordingEnabled, "RecordingEnabled", true);
            Validation.CheckBooleanValue(prebufferEnabled, "PrebufferEnabled", true);
            Validation.CheckBooleanValue(prebufferInMemory, "PrebufferInMemory", true);
            Validation.CheckIsPositive(prebufferSeconds, "PrebufferSeconds", true);
            
            Validation.CheckBooleanValue(edgeStorageEnabled, "EdgeStorageEnabled", true);
            Validation.CheckBooleanValue(edgeStoragePlaybackEnabled, "EdgeStoragePlaybackEnabled", true);
            Validation.CheckBooleanValue(recordKeyframesOnly, "RecordKeyframesOnly", true);
            Validation.CheckBooleanValue(recordOnRelatedDevices, "RecordOnRelatedDevices", true);
            Validation.CheckRecordingFramerate(recordingFramerate, "RecordingFramerate", true);
            Validation.CheckBooleanValue(manualTimeoutEnabled, "ManualRecordingTimeoutEnabled", true);
            Validation.CheckIsPositive(manualTimeoutMinutes, "ManualRecordingTimeoutMinutes", true);
            Validation.CheckIsWKTPoint(gisPoint, "GisPoint", requestContext, true);
            Validation.CheckShortName(shortName, "ShortName", true);
            // Icon must lie in 0..int.MaxValue, so any negative value is rejected.
            Validation.ValidateInt32(icon, "Icon", 0, int.MaxValue, true);
            // CoverageDirection is bounded to -1.0..1.0 and CoverageFieldOfView (below) to
            // 0.0..1.0. A direction of -2 or a field of view of 1.5 is rejected.
            Validation.ValidateDouble(coverageDirection, "CoverageDirection", -1.0, 1.0, true);
            // The upper bound here is 1,000,000,000.
            Validation.ValidateDouble(coverageDepth, "CoverageDepth", 0.0, 1000000000, true);
            Validation.ValidateDouble(coverageFieldOfView, "CoverageFieldOfView", 0.0, 1.0, true);
            Validation.CheckShortcut(shortcut, "Shortcut", true);

            Guid deviceSecurityNamespaceId;

            // Unknown devices and lost database connections propagate unchanged. UpdateDevice
            // turns the first into DeviceUpdateException.
            try
            {
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, id);
            }
            catch (UnknownDeviceException)
            {
                throw;
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            // Write access, not read, is required. This check comes last, so it runs only for a
            // device whose namespace was found.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, deviceSecurityNamespaceId, SecurityApplications.GENERIC_WRITE, id);
        }

        /// <summary>
        /// Updates the device with the specified id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The Device Id of the record to update.</param>
        /// <param name="name">Name of the device (Optional)</param>
        /// <param name="description">User entered description (Optional)</param>
        /// <param name="prebufferEnabled">Enable prebuffering (Optional)</param>
        /// <param name="prebufferInMemory">True: prebuffering in memory, False: prebuffering in database (Optional)</param>
        /// <param name="prebufferSeconds">Prebuffering amount in seconds (Optional)</param>
        /// <param name="recordingEnabled">Enable recording (Optional)</param>
        /// <param name="recordingFramerate">Recording Frame rate (Optional)</param>
        /// <param name="edgeStorageEnabled">Enable edge storage (Optional)</param>
        /// <param name="edgeStoragePlaybackEnabled">Enable edge storage playback (Optional)</param>
        /// <param name="recordKeyframesOnly">Only record key frames (Optional)</param>
        /// <param name="manualTimeoutEnabled">Enable manual recording timeout (Optional)</param>
        /// <param name="manualTimeoutMinutes">Manual recording timeout in minutes (Optional)</param>
        /// <param name="recordOnRelatedDevices">Record on related devices (Optional)</param>
        /// <returns>The updated device record</returns>
        /// <exception cref="T:VideoOS.Management.Common.ValidationException">If <paramref name="requestContext"/> is invalid.</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentMissingException">If Id or Name is missing.</exception>
        /// <exception cref="T:VideoOS.Management.Common.DeviceUpdateException">If the device is not found</exception>
        /// <exception cref="T:VideoOS.Management.Common.ArgumentOutOfRangeException">If an argument has a value that is invalid.</exception>
        public static Device UpdateDevice(IGeminiRequestContext requestContext, string id, string name = null, string description = null,
            bool? enabled = null, bool? prebufferEnabled = null, bool? prebufferInMemory = null, int? prebufferSeconds = null, bool? recordingEnabled = null,
            double? recordingFramerate = null, bool? edgeStorageEnabled = null, bool? edgeStoragePlaybackEnabled = null, bool? recordKeyframesOnly = null,
            bool? manualTimeoutEnabled = null, int? manualTimeoutMinutes = null, bool? recordOnRelatedDevices = null,
            string gisPoint = null, string shortName = null, int? icon = null, double? coverageDirection = null, double? coverageDepth = null, double? coverageFieldOfView = null, CustomProperty[] customProperties = null, string shortcut = null, 
            bool? multicastEnabled = null, int? ptzManualSessionTimeout = null, int? ptzReservedSessionTimeout = null, int? ptzExtendedManualSessionTimeout = null, bool? failoverLiveOnly = null,
            bool? failoverDisabled = null)
        {
            Device device;

            try
            {
                // The parameter order differs between the two signatures: here recordingEnabled
                // follows enabled, while in UpdateDevice it follows prebufferSeconds. Keep
                // positions aligned when adding parameters.
                UpdateDeviceValidation(requestContext, id, name, description, enabled, recordingEnabled, prebufferEnabled, prebufferInMemory, prebufferSeconds, recordingFramerate,
                                       edgeStorageEnabled, edgeStoragePlaybackEnabled, recordKeyframesOnly, manualTimeoutEnabled, manualTimeoutMinutes, recordOnRelatedDevices, gisPoint, shortName, icon, coverageDirection, coverageDepth, coverageFieldOfView, shortcut);
            }
            catch (UnknownDeviceException)
            {
                // An unknown id reaches callers as DeviceUpdateException. Other failures from
                // validation, including a denied write permission, pass through unchanged.
                throw new DeviceUpdateException(); // translate
            }

            // One session id ties the stored change to the log entry written below, together with
            // the user account and remote address.
            var updateSessionId = Guid.NewGuid();

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                // Invalid XML characters are stripped only after validation, so the stored name or
                // description can be shorter than the validated one.
                deviceComponent.UpdateDevice(id, Character.RemoveInvalidXmlChars(name), Character.RemoveInvalidXmlChars(description), enabled, prebufferEnabled, prebufferInMemory, prebufferSeconds,
                                             recordingEnabled, recordingFramerate, edgeStorageEnabled, edgeStoragePlaybackEnabled, recordKeyframesOnly, manualTimeoutEnabled, manualTimeoutMinutes, recordOnRelatedDevices,
                                             gisPoint, shortName, icon, coverageDirection, coverageDepth, coverageFieldOfView, customProperties, shortcut,
                                             updateSessionId, multicastEnabled, ptzManualSessionTimeout, ptzReservedSessionTimeout, ptzExtendedManualSessionTimeout, failoverLiveOnly, failoverDisabled);

                // Re-read after the update so the caller gets the stored values. This is null if
                // the device cannot be read back.
                device = deviceComponent.QueryDeviceById(id);
            }

            // Other components are notified before the session is logged, and whether or not the
            // device was read back.
            Integration.TryNotifyServerAsync();

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(updateSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            // The configuration-changed event needs the device type, id and name, so it is raised
            // only when the re-read returned a device.
            if (device != null)
            {
                DeviceTypeRelation deviceTypeRelation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == device.DeviceType);

                Integration.FireConfigurationChanged(requestContext, deviceTypeRelation.ItemType, device.Id, EventAction.Updated, device.Name);
            }

            return device;
        }

        public static string[] QueryOtherRecordingServersWithMedia(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId");

            Guid deviceSecurityNamespaceId;

            try
            {
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                // Here an unknown device becomes DeviceNotFoundException, not the
                // DeviceUpdateException used by UpdateDevice.
                throw new DeviceNotFoundException();
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            // Listing other recording servers that hold this device's media requires write access
            // on the device, not read.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, deviceSecurityNamespaceId, SecurityApplications.GENERIC_WRITE, deviceId);

            string[] recordingServerIds;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                recordingServerIds = deviceComponent.QueryOtherRecordingServersWithMedia(deviceId);
            }

            // The returned server ids are then filtered by read access on each recording server.
            return FilterRecordingServerIds(requestContext, recordingServerIds);
        }

        public static string[] QueryOtherDevicesWithMediaOnRecorder(IGeminiRequestContext requestContext, string recordingServerId)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId");

            // Read access on the recording server is checked before any device on it is queried.
            // The devices found are then filtered one by one.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, 
                SecurityApplications.GENERIC_READ, recordingServerId);

            Device[] queried;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                string[] deviceIds = deviceComponent.QueryOtherDevicesWithMediaOnRecorder(recordingServerId);
                queried = deviceComponent.QueryDevicesByIds(deviceIds);
            }

            queried = FilterDevices(requestContext, queried);

            return queried.Select(f => f.Id).ToArray();
        }

        private static Device[] FilterDevices(IGeminiRequestContext requestContext, Device[] devices)
        {
            // Component queries must return an array, which may be empty. An empty array gives an
            // empty result, while null is rejected here.
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            return FilterDeviceObjects(requestContext, devices.Select(d => (d, d.Id, d.DeviceType)));
        }

        private static DeviceBasicInfoContract[] FilterDevices(IGeminiRequestContext requestContext, DeviceBasicInfoContract[] devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            return FilterDeviceObjects(requestContext, devices.Select(d => (d, d.Id, d.DeviceType)));
        }

        /// <summary>
        /// Checks GENERIC_READ on every item in parallel and returns only the items that pass, in
        /// input order.
        /// </summary>
        private static T[] FilterDeviceObjects<T>(IGeminiRequestContext requestContext, IEnumerable<(T obj, string id, DeviceType deviceType)> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            (T obj, string id, DeviceType deviceType)[] queriedDevices = devices.ToArray();

            // The input was materialised once above, so the parallel checks and the final filter
            // see the same items and the lazy projection runs only once. HashSet is not
            // thread-safe, which is why every Add below happens under the lock.
            HashSet<string> invalidIds = new HashSet<string>(queriedDevices.Length, StringComparer.Ordinal);
            ISecurityManagerService securityService = requestContext.GetSecurityManagerService();
            Parallel.ForEach(queriedDevices, device =>
            {
                Guid deviceType = DeviceTypeInformation.DeviceTypeDictionary[device.deviceType].SecurityNamespace;

                try
                {
                    if (!securityService.HasObjectPermission(requestContext, deviceType,
                                                             SecurityApplications.GENERIC_READ, device.id))
                    {
                        lock (invalidIds)
                        {
                            invalidIds.Add(device.id);
                        }
                    }
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    // An item whose security object does not exist is treated as unreadable and
                    // dropped, instead of failing the whole query.
                    lock (invalidIds)
                    {
                        invalidIds.Add(device.id);
                    }
                }
            });

            // This filter runs sequentially after all checks finish, so output order matches input
            // order whatever order the parallel checks completed in. Exclusion is by id with
            // ordinal comparison: if the same id appears twice, both entries are kept or both are
            // dropped.
            return queriedDevices
                .Where(d => !invalidIds.Contains(d.id)).Select(d => d.obj).ToArray();
        }

        private static string[] FilterRecordingServerIds(IGeminiRequestContext requestContext, IEnumerable<string> recordingServerIds)
        {
            // Each id serves both as the item and as its security object id.
            return SecurityFilterUtilities.FilterItems(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                SecurityApplications.GENERIC_READ, recordingServerIds.Select(r => (r, r))).ToArray();
        }
    }
}
