using System.Collections.Generic;

using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.Security;
using VideoOS.WebService.Common.DataCollectorService;
using VideoOS.WebService.Common.DataCollectorService.Providers;

namespace VideoOS.Management.Server
{
    internal interface IDeviceComponent : System.IDisposable
    {
        /// <summary>
        /// Takes one string id. Whether an unknown id yields null or an exception is left to the
        /// implementation, so callers should handle both.
        /// </summary>
        Device QueryDeviceById(string deviceId);
        /// <summary>
        /// Accepts any enumerable of ids. A lazy sequence is enumerated by the implementation, so
        /// side effects inside it run at query time. The order of the result is not promised here;
        /// use QueryDevicesByIdsSorted when name order matters.
        /// </summary>
        Device[] QueryDevicesByIds(IEnumerable<string> ids);
        /// <summary>
        /// Query for device names given the ids. If the device config doesn't exist, it won't be included in returned map
        /// </summary>
        /// <param name="ids">ids to fetch names for</param>
        /// <returns>A map of id to device name that are found</returns>
        Dictionary<string, string> QueryDeviceNamesByIds(IEnumerable<string> ids);

        /// <summary>
        /// Query devices by ids and sorted by device name
        /// </summary>
        /// <param name="ids">id list</param>
        /// <returns>devices sorted by name</returns>
        Device[] QueryDevicesByIdsSorted(IEnumerable<string> ids);

        /// <summary>
        /// Query device info by ids
        /// </summary>
        /// <param name="ids">the ids of the device</param>
        /// <returns>information about the devices</returns>
        DeviceBasicInfoContract[] QueryDeviceInfoByIds(IEnumerable<string> ids);

        /// <summary>
        /// Query ids of devices based on properties
        /// </summary>
        /// <param name="recorderId">the recorder id, like "tcp://ServerName:89/ID"</param>
        /// <param name="hardwareId">the hardware id, like "HardwareGuid1"</param>
        /// <param name="deviceTypeSearch">The device type search.</param>
        /// <returns>The device ids fulfilling the search criterias.</returns>
        string[] QueryDeviceIdsGeneric(string recorderId, string hardwareId, DeviceTypeSearch deviceTypeSearch);

        /// <summary>
        /// Query device ids by recorder where the device has recorded data
        /// </summary>
        /// <param name="recorderId">the recorder id, like "tcp://ServerName:89/ID"</param>
        /// <returns>Array of device ids</returns>
        string[] QueryDeviceIdsWithMediaOnRecorder(string recorderId);

        /// <summary>
        /// Query devices by group
        /// </summary>
        /// <param name="deviceGroupId">device group Id</param>
        /// <param name="deviceType">device type</param>
        /// <returns>the ids of devices in the group</returns>
        string[] QueryDevicesIdsByGroup(string deviceGroupId, DeviceTypeSearch deviceType);


        /// <summary>
        /// Query device ids by device group with all filter criterias. 
        /// View which Query*DeviceIds* calls are used in MSC calls in 
        /// CSubController.RetrieveDevices and CCsController.InitCars.
        /// </summary>
        /// <param name="roleIds">the role the logged in client user has on basic users (null for system request context (all devices))</param>
        /// <param name="deviceGroupId">the device group to search</param>
        /// <param name="deviceType">the deviceType to filter upon</param>
        /// <param name="filter">the text to filter upon</param>
        /// <param name="maxResults">the maximum number of results to return</param>
        /// <param name="startIndex">the number where to start</param>
        /// <param name="checkHardwareEnabled">the evaluation method of hardware status; true - enabled = true, false (default) - enabled != false</param>
        /// <returns>the ids of devices</returns>
        string[] QueryDeviceIdsByFilter(string[] roleIds, string deviceGroupId, DeviceTypeSearch deviceType, string filter, int maxResults, int startIndex, bool checkHardwareEnabled);


        /// <summary>
        /// Query device ids by type and filter text.
        /// Returns devices of type DeviceTypeSearch where the filter show up in one of the properties: Name, ShortName or Description
        /// "(f*) or (cam*)" -> shows all devices with word starting with "f" or a word "cam". Compare with QueryHardwareIdsByFilter
        /// </summary>
        /// <param name="roleIds">the role the logged in client user has on basic users (null for system request context (all devices))</param>
        /// <param name="searchDeviceType">the device type to show</param>
        /// <param name="filter">the filter text</param>
        /// <param name="checkDevicesEnabled">the evaluation method of hardware status; true - enabled = true, false (default) - enabled != false</param>
        /// <returns>the ids of devices fulfilling the search criterias</returns>
        string[] QueryDeviceIdsByTypeAndFilter(string[] roleIds, DeviceTypeSearch searchDeviceType, string filter, bool checkDevicesEnabled);

        /// <summary>
        /// Query device ids based on the search parameters.
        /// </summary>
        /// <param name="deviceNameContains">search parameter</param>
        /// <param name="deviceShortNameContains">search parameter</param>
        /// <param name="deviceDescriptionContains">search parameter</param>
        /// <param name="hardwareAddressContains">search parameter</param>
        /// <param name="deviceTypes">types of devices to include</param>
        /// <param name="deviceIdEquals">specified device if specified</param>
        /// <param name="hardwareIdEquals">specified hardware if specified</param>
        /// <param name="includeDisabledDevices">should disabled devices be included</param>
        /// <returns>the device ids</returns>
        string[] QueryDeviceIdsBySearch(
            string deviceNameContains,
            string deviceShortNameContains,
            string deviceDescriptionContains,
            string hardwareAddressContains,
            IEnumerable<DeviceType> deviceTypes,
            string deviceIdEquals,
            string hardwareIdEquals,
            bool includeDisabledDevices);

        #region Device methods

        /// <summary>
        /// Query device ids including device on a certain recording storage (plain view SQL - fast)
        /// </summary>
        /// <param name="recordingStorageId">the recording storage id</param>
        /// <param name="deviceType">the deviceType to filter upon</param>
        /// <returns>the list of device ids</returns>
        string[] QueryDevicesIdsByRecordingStorage(string recordingStorageId, DeviceTypeSearch deviceType);

        /// <summary>
        /// Update device.
        /// </summary>
        /// <param name="id">The id of the device.</param>
        /// <param name="name">The name to update.</param>
        /// <param name="description">The description to update.</param>
        /// <param name="enabled">The enabled flag to update.</param>
        /// <param name="prebufferEnabled">The prebuffer enabled flag to update.</param>
        /// <param name="prebufferInMemory">The prebuffer in memory flag to update.</param>
        /// <param name="prebufferSeconds">The prebuffer seconds to update.</param>
        /// <param name="recordingEnabled">The recording enabled flag to update.</param>
        /// <param name="recordingFramerate">The recording framerate to update.</param>
        /// <param name="edgeStorageEnabled">Flag indicating if edge storage is enabled</param>
        /// <param name="edgeStoragePlaybackEnabled">Flag indicating if edge storage playback is enabled</param>
        /// <param name="recordKeyframesOnly">The recording keyframes only flag to update.</param>
        /// <param name="manualTimeoutEnabled">The manual timeout enabled flag to update.</param>
        /// <param name="manualTimeoutMinutes">The manual timeout minutes to update.</param>
        /// <param name="recordOnRelatedDevices">The record on related devices flag to update.</param>
        /// <param name="gisPoint">The GIS point to update.</param>
        /// <param name="shortName">The short name to update.</param>
        /// <param name="icon">The icon to update.</param>
        /// <param name="coverageDirection">The coverage direction to update.</param>
        /// <param name="coverageDepth">The coverage depth to update.</param>
        /// <param name="coverageFieldOfView">The coveragwe field of view to update.</param>
        /// <param name="customProperties">The custom properties to update.</param>
        /// <param name="shortcut">The keyboard shortcut to update.</param>
        /// <param name="sessionId">Session Id token.</param>
        /// <param name="multicastEnabled">The multicast enabled flag to update.</param>
        /// <param name="ptzManualSessionTimeout">The ptz manual session timeout to update.</param>
        /// <param name="ptzReservedSessionTimeout">The ptz reserved session timeout to update.</param>
        /// <param name="ptzExtendedManualSessionTimeout">The ptz extended manual session timeout to update.</param>
        /// <param name="failoverLiveOnly">The failover live only flag to update</param>
        /// <param name="failoverDisabled">The failover disabled flag to update</param>
        void UpdateDevice(
            string id,
            string name,
            string description,
            bool? enabled,
            bool? prebufferEnabled,
            bool? prebufferInMemory,
            int? prebufferSeconds,
            bool? recordingEnabled,
            double? recordingFramerate,
            bool? edgeStorageEnabled,
            bool? edgeStoragePlaybackEnabled,
            bool? recordKeyframesOnly,
            bool? manualTimeoutEnabled,
            int? manualTimeoutMinutes,
            bool? recordOnRelatedDevices,
            string gisPoint,
            string shortName,
            int? icon,
            double? coverageDirection,
            double? coverageDepth,
            double? coverageFieldOfView,
            CustomProperty[] customProperties,
            string shortcut,
            System.Guid sessionId,
            bool? multicastEnabled,
            int? ptzManualSessionTimeout,
            int? ptzReservedSessionTimeout,
            int? ptzExtendedManualSessionTimeout,
            bool? failoverLiveOnly,
            bool? failoverDisabled);

        /// <summary>
        /// Query device PTZ presets xml.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <returns>The device PTZ presets.</returns>
        DevicePtzPresets QueryPtzPresets(string deviceId);

        /// <summary>
        /// Update device PTZ presets.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <param name="lastModified">Last modified UTC time.</param>
        /// <param name="presetsXml">PTZ presets xml.</param>
        /// <param name="sessionId">Session Id token.</param>
        /// <param name="presetId">The preset id.</param>
        /// <param name="createPreset">Indicates if a new preset should be created.</param>
        void UpdatePtzPresets(string deviceId, System.DateTime lastModified, string presetsXml, System.Guid sessionId, string presetId, bool createPreset);

        /// <summary>
        /// Delete PTZ preset.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <param name="presetId">The preset id.</param>
        /// <param name="sessionId">Session Id token.</param>
        /// <returns>Information about action performed.</returns>
        string DeletePtzPreset(string deviceId, string presetId, System.Guid sessionId);

        /// <summary>
        /// Update PTZ presets order.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <param name="presetIds">The preset ids in sorted order.</param>
        /// <param name="sessionId">Session Id token.</param>
        void UpdatePtzPresetsOrder(string deviceId, string[] presetIds, System.Guid sessionId);

        /// <summary>
        /// Query device streams.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <returns>Device streams contract.</returns>
        DeviceStreamsContract QueryDeviceStreams(string deviceId);

        /// <summary>
        /// Creates a device track contract.
        /// </summary>
        /// <param name="deviceTrackContract">The device track contract</param>
        void CreateDeviceTrack(DeviceTrackContract deviceTrackContract);

        /// <summary>
        /// Update device streams.
        /// </summary>
        /// <param name="deviceStreamsContract">Device streams information contract.</param>
        /// <param name="sessionId">Session Id token.</param>
        void UpdateStreams(DeviceStreamsContract deviceStreamsContract, System.Guid sessionId);

        /// <summary>
        /// Query device events.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <returns>Device events.</returns>
        DeviceEvents QueryDeviceEvents(string deviceId);

        /// <summary>
        /// Update device events.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <param name="lastModified">Last modified UTC time.</param>
        /// <param name="eventsXml">Xml containing device events.</param>
        /// <param name="sessionId">Session Id token.</param>
        void UpdateEvents(string deviceId, System.DateTime lastModified, string eventsXml, System.Guid sessionId);

        /// <summary>
        /// Query patrolling profiles using device preset.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="presetId">Preset id to query for.</param>
        /// <returns>The patrolling profiles the device preset is being used in.</returns>
        DevicePatrollingProfile[] QueryPatrollingProfilesByPreset(string deviceId, string presetId);

        /// <summary>
        /// Query recording servers with other devices containing media
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <returns>The recording servers containing media</returns>
        string[] QueryOtherRecordingServersWithMedia(string deviceId);

        /// <summary>
        /// Query device ids by recorder where the device has recorded data.
        /// The deviceId is excluded
        /// </summary>
        /// <param name="recorderId">the recorder id, like "tcp://ServerName:89/ID"</param>
        /// <returns>Array of device ids</returns>
        string[] QueryOtherDevicesWithMediaOnRecorder(string recorderId);

        /// <summary>
        /// Query device motion detection.
        /// </summary>
        /// <param name="deviceId">The device id to query for.</param>
        /// <returns>Device motion detection data contract.</returns>
        DeviceMotionDetectionDataContract QueryDeviceMotionDetection(string deviceId);

        /// <summary>
        /// Query device motion detections.
        /// </summary>
        /// <param name="deviceIds">Array of device ids to query for.</param>
        /// <returns>Device motion detection data contract, Empty array if input array or sql query result is empty.</returns>
        DeviceMotionDetectionDataContract[] QueryDeviceMotionDetections(string[] deviceIds);

        /// <summary>
        /// Update device motion detection settings.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="lastModified">Last modified UTC time.</param>
        /// <param name="motionDetectionXml">Motion detection config xml.</param>
        /// <param name="enabled">Should motion detection be enabled .</param>
        /// <param name="sessionId">Session id.</param>
        void UpdateDeviceMotionDetection(string deviceId, System.DateTime lastModified, string motionDetectionXml, bool enabled, System.Guid sessionId);

        /// <summary>
        /// Query device privacy mask settings.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <returns>Privacy mask data if found; null otherwise.</returns>
        DevicePrivacyMaskDataContract QueryDevicePrivacyMask(string deviceId);

        /// <summary>
        /// Update device privacy mask settings.
        /// </summary>
        /// <param name="deviceId">Device id.</param>
        /// <param name="privacyMaskXml">Privacy mask xml.</param>
        /// <param name="enabled">Should privacy mask be enabled .</param>
        /// <param name="sessionId">Session id.</param>
        void UpdateDevicePrivacyMask(string deviceId, string privacyMaskXml, bool? enabled, System.Guid sessionId);
        
        /// <summary>
        /// Takes a list of devices, where enabled = 1 even though the hardware for the device is disabled.
        /// This is due to an old bug in Hardware.Update, that was fixed in 2019 R2, but which might still corrupt existing data.
        /// So once in a while we correct this.
        /// </summary>
        /// <param name="deviceList">Set of IDs for devices needed to be updated</param>
        List<string> FilterOnEnabledDevices(HashSet<System.Guid> deviceList);

        #endregion // Device methods

        /// <summary>
        /// Query if point is a valid format for GIS.
        /// </summary>
        /// <param name="gisPoint"></param>
        /// <returns></returns>
        bool QueryValidPoint(string gisPoint);
    }
}
